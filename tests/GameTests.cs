using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 2, 8-16 and 26 of JOBS.md (the demo and a run), then the rules they rest on: the
/// path, the continue, the unlocks, the revive, the tutorial and the shark.</summary>
public class GameTests : IDisposable
{
	readonly TextWriter console = Console.Out;

	public void Dispose() { Console.SetOut(console); }

	// ---- helpers ----

	/// <summary>Starts a game with the tutorial done and the given saved values.</summary>
	static GameManager Free(int seed, params (string key, int value)[] saved)
	{
		Play.Start(seed);
		EncryptedPlayerPrefs.SetInt("Tutorial", 0);
		foreach (var s in saved) EncryptedPlayerPrefs.SetInt(s.key, s.value);
		Play.Click("StartButton");
		Play.Wait(1f);
		return Play.Get<GameManager>("GameManager");
	}

	static Vector3 Car() { return GameObject.Find("PlayerCarrier").transform.position; }

	static Player Pl() { return GameObject.FindGameObjectWithTag("Player").GetComponent<Player>(); }

	static Enemy Shark() { return GameObject.FindGameObjectWithTag("Enemy").GetComponent<Enemy>(); }

	static List<string> Sfx() { return Play.Get<AudioSource>("GlobalSFXManager").played; }

	static GameObject Gem(GameObject tile) { return tile.transform.Find("GemItem").gameObject; }

	/// <summary>A tile's place along the path: each step (+z or -x) adds 1 to z - x.</summary>
	static int Step(GameObject tile) { Vector3 p = tile.transform.position; return (int)Math.Round(p.z - p.x); }

	/// <summary>Taps n times the way the path goes on from the player's tile (the other way when
	/// off), first pausing while the shark lags over 10 tiles behind, so the 30-tile pool never
	/// lays an uneaten tile again.</summary>
	static void Hop(GameManager g, int n, bool off = false)
	{
		for (; n > 0; n--)
		{
			for (int w = 0; w < 40 && g.currentTilesList.Count > 26; w++) Play.Wait(0.1f);
			List<GameObject> t = g.currentTilesList;
			Vector3 p = Car();
			int i = t.FindLastIndex(o => Math.Abs(o.transform.position.x - p.x) + Math.Abs(o.transform.position.z - p.z) < 0.1f);
			Play.Tap(t[i + 1].transform.position.z > p.z + 0.5f != off);
		}
	}

	static bool HopUntil(GameManager g, Func<bool> done, int max)
	{
		for (; max > 0 && !done(); max--) Hop(g, 1);
		return done();
	}

	/// <summary>The path as r (+z) and l (-x) steps, ? where it breaks.</summary>
	static string Path(GameManager g)
	{
		var t = g.currentTilesList.Select(o => o.transform.position).ToList();
		return string.Concat(t.Zip(t.Skip(1), (a, b) => b - a == Vector3.forward ? 'r' : b - a == Vector3.left ? 'l' : '?'));
	}

	/// <summary>How far a value swings over some seconds of frames.</summary>
	static float Swing(Func<float> f, float seconds)
	{
		float lo = f(), hi = lo;
		for (int i = 0; i < seconds * 60; i++) { Engine.Frame(); lo = Math.Min(lo, f()); hi = Math.Max(hi, f()); }
		return hi - lo;
	}

	static StringWriter Log() { var w = new StringWriter(); Console.SetOut(w); return w; }

	static int Count(StringWriter log, string s) { return log.ToString().Split(s).Length - 1; }

	// ---- jobs ----

	[Fact]
	public void Job02_Menu_demo()
	{
		Play.Start(1);
		GameManager g = Play.Get<GameManager>("GameManager");
		Transform cam = GameObject.Find("CameraCarrier").transform;
		Vector3 from = cam.position;
		Play.Wait(12f);
		Assert.False(g.isGame);
		// six rounds of right, right, left, left, and one right, on a path laid two and two
		Assert.Equal("(-12.00, 0.40, 13.00)", Car().ToString());
		Assert.DoesNotMatch("rrr|lll|rlr|lrl|[?]", Path(g));
		Assert.True(g.enemyEatNum > 10);
		Assert.Equal(30, Engine.Objects.Count(o => o.GetComponent<Tile>() != null));
		Assert.Contains(g.tileBreakEffectPool, e => e.GetComponent<ParticleSystem>().clears > 0);
		Assert.Equal((from + new Vector3(-12f, 0f, 12f)).ToString(), cam.position.ToString());
		// the player left the first sea, so the next one lies beside it; the decorations under tiles are hidden
		Assert.Contains(Engine.Objects, o => o.GetComponent<Background>() && o.activeInHierarchy && o.transform.position == new Vector3(-10f, -1f, 10f));
		var deco = Engine.Objects.Where(o => o.GetComponent<BackgroundObj>() && o.activeInHierarchy).ToList();
		Assert.Equal(2, deco.Count);
		Assert.All(deco, o => Assert.False(o.GetComponent<Renderer>().enabled));
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job08_Tutorial()
	{
		GameManager g = Play.StartGame();
		Assert.Equal(1, g.tutorial);
		Assert.True(Play.Active("RightSide") && !Play.Active("LeftSide"));
		Play.Tap(true); Play.Tap(true);
		Assert.True(Play.Active("LeftSide") && !Play.Active("RightSide"));
		Play.Tap(false); Play.Tap(false);
		Assert.Equal(0, g.tutorial);
		Assert.False(Play.Active("RightSide") || Play.Active("LeftSide"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Tutorial"));
		Assert.Equal("4", Play.Text("ScoreBoard"));
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job09_Hopping_and_score()
	{
		GameManager g = Free(1);
		Vector3 p = Car();
		int tiles = g.currentTilesList.Count;
		Play.Tap(true);
		Assert.Equal((p + Vector3.forward).ToString(), Car().ToString());
		Assert.Equal("1", Play.Text("ScoreBoard"));
		Assert.Equal(tiles + 1, g.currentTilesList.Count);
		Play.Tap(true);
		// a right tap during the left hop is ignored
		Engine.Touch(new Vector2(Screen.width * 0.25f, Screen.height * 0.5f));
		Play.Wait(0.05f);
		Engine.Touch(new Vector2(Screen.width * 0.75f, Screen.height * 0.5f));
		Play.Wait(0.25f);
		Assert.Equal((p + new Vector3(-1f, 0f, 2f)).ToString(), Car().ToString());
		Assert.Equal("3", Play.Text("ScoreBoard"));
		Assert.Equal(tiles + 3, g.currentTilesList.Count);
		Assert.DoesNotContain('?', Path(g));
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job10_Gems()
	{
		GameManager g = Free(1);
		Assert.True(HopUntil(g, () => g.currentAddGem > 0, 30));
		Assert.Equal("1", Play.Text("Gem"));
		Assert.Contains("Gem", Sfx());
		Assert.Contains(Engine.Objects, o => o.GetComponent<PlusOne>());
		// about one tile in five
		int gems = g.currentTilesList.Count(t => Gem(t).activeSelf);
		Assert.InRange(gems, 1, 8);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job11_Seashell_and_jellyfish()
	{
		GameManager g = Free(3);
		Player pl = Pl();
		int last = 0;
		for (int i = 0; i < 70 && !pl.isSeashell; i++) { last = Step(g.currentTilesList.Last()); Hop(g, 1); }
		// landing on a seashell (after 35 tiles or more) lays two tiles, and the next hop is double
		Assert.Equal(last + 2, Step(g.currentTilesList.Last()));
		Vector3 p = Car();
		Assert.True(p.z - p.x > 35);
		int score = g.currentScore;
		Hop(g, 1);
		Assert.Equal(2f, Vector3.Distance(p, Car()));
		Assert.Equal(score + 1, g.currentScore);
		Assert.True(HopUntil(g, () => pl.isParalyzed, 100));
		p = Car();
		Assert.True(p.z - p.x > 100);
		Hop(g, 1);
		Assert.Equal(p, Car());
		Assert.False(pl.isParalyzed);
		Assert.Contains("Paralyze", Sfx());
		Hop(g, 1);
		Assert.NotEqual(p, Car());
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job12_Shark()
	{
		GameManager g = Free(1);
		Enemy e = Shark();
		Hop(g, 3);
		Assert.True(e.isSleep && Play.Active("Sleep"));
		Hop(g, 1);
		Assert.False(e.isSleep || Play.Active("Sleep"));
		// off the bottom of the screen it boosts; pushed back here, as in play that takes a 15-tile lead
		e.transform.position += new Vector3(12f, 0f, -12f);
		Play.Wait(0.05f);
		Assert.Equal(1, e.isBoost);
		GameObject oldest = g.currentTilesList[0];
		for (int i = 0; i < 300 && g.enemyEatNum == 0; i++) Engine.Frame();
		Assert.Equal(0, e.isBoost);
		Assert.False(oldest.activeSelf || g.currentTilesList.Contains(oldest));
		Assert.Contains(g.tileBreakEffectPool, b => b.activeSelf && b.GetComponent<ParticleSystem>().isPlaying);
		Assert.Contains("BreakingBox", Sfx());
		for (int i = 0; i < 600 && Pl().deathBy == null; i++) Engine.Frame();
		Assert.Equal("Shark", Pl().deathBy);
		Assert.Contains(Engine.Objects, o => o.name == "Blood");
		Assert.Contains("Death", Sfx());
		Play.Wait(1.1f);
		Assert.True(Play.Active("GameoverUI"));
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job13_Drowning()
	{
		GameManager g = Free(1);
		int sea = Play.Get<GameBackground>("GameBackground").index;
		Hop(g, 1, true);
		Play.Wait(0.5f);
		Assert.Equal("Drown", Pl().deathBy);
		Assert.Contains("Diving", Sfx());
		// the splash takes the colour of the background's sea
		int[] rgb = { 6, 186, 227, 11, 228, 234, 91, 191, 255, 6, 180, 188, 37, 151, 225, 235, 184, 255, 236, 200, 255 };
		Color drown = Engine.Objects.First(o => o.name == "Drown").GetComponent<Renderer>().sharedMaterial.color;
		Assert.Equal(new Color(rgb[sea * 3] / 255f, rgb[sea * 3 + 1] / 255f, rgb[sea * 3 + 2] / 255f), drown);
		Assert.False(Play.Active("GameoverUI"));
		Play.Wait(1f);
		Assert.True(Play.Active("GameoverUI"));
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job14_High_score_flag()
	{
		GameManager g = Free(1, ("HighScore", 6));
		Transform flag = GameObject.Find("Flag").transform;
		Assert.Equal((g.currentTilesList[6].transform.position + Vector3.up).ToString(), flag.position.ToString());
		Hop(g, 5);
		Assert.True(flag.gameObject.activeSelf);
		Assert.DoesNotContain("Highscore", Sfx());
		Hop(g, 1);
		Assert.False(flag.gameObject.activeSelf);
		Assert.Contains(Engine.Objects, o => o.GetComponent<NewRecord>());
		Assert.Contains("Highscore", Sfx());
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job15_Game_over()
	{
		Play.Start(7);
		EncryptedPlayerPrefs.SetInt("TotalScoreSum", 998);
		EncryptedPlayerPrefs.SetInt("Tutorial", 0);
		// the seventh play (six games before it would take a minute)
		Play.Get<GlobalBGMManager>("GlobalBGMManager").gamePlayCount = 5;
		Play.Click("StartButton");
		Play.Wait(1f);
		GameManager g = Play.Get<GameManager>("GameManager");
		StringWriter log = Log();
		Hop(g, 3);
		Assert.Equal(2, g.currentAddGem); // two gems on the way with seed 7
		Hop(g, 1, true);
		Play.Wait(1.5f);
		Assert.Equal("3", Play.Text("PopUpScore"));
		Assert.Equal("High Score 3", Play.Text("PopUpHighScore"));
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("HighScore"));
		Assert.Equal(1001, EncryptedPlayerPrefs.GetInt("TotalScoreSum"));
		Assert.Equal(102, EncryptedPlayerPrefs.GetInt("CurrentGem"));
		Assert.Equal("102(+2)", Play.Text("TotalGem"));
		// a run below 4 replays the tutorial; past 1000 in total the rating prompt shows
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Tutorial"));
		Assert.True(Play.Active("RatingCaution"));
		Assert.Equal(1, Count(log, "Social.ReportScore(3,"));
		Assert.Equal(1, Count(log, "Analytics.CustomEvent(gameOver"));
		Assert.Equal(1, Count(log, "InterstitialAd(YOUR_INTERSTITIAL_AD_UNIT_ID).Show()"));
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job16_Continue()
	{
		GameManager g = Free(4, ("HighScore", 60));
		// a run past 50 takes a minute of hopping
		g.currentScore = 55;
		Hop(g, 1, true);
		Play.Wait(1.5f);
		Assert.True(Play.Active("ContinueUI"));
		Assert.Equal(0f, Time.timeScale);
		Play.Click("ContinueYesButton");
		Assert.False(Play.Active("ContinueUI"));
		Play.Wait(1f);
		Assert.Equal("3", Play.Text("CountDownText"));
		Play.Wait(2f);
		Assert.False(Play.Active("CountDown"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal((g.currentTilesList[5].transform.position + Vector3.up * 0.4f).ToString(), Car().ToString());
		int score = g.currentScore;
		Hop(g, 1);
		Assert.Equal(score + 1, g.currentScore);
		Assert.Null(Pl().deathBy);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job26_Looks()
	{
		Play.Start(1);
		GameManager g = Play.Get<GameManager>("GameManager");
		Transform logo = GameObject.Find("Logo").transform;
		Assert.True(Swing(() => logo.localScale.y, 1f) > 0.15f);
		// the demo shark's tile break effect goes back to its pool when its particles end
		for (int i = 0; i < 300 && !g.tileBreakEffectPool.Any(e => e.activeSelf); i++) Engine.Frame();
		GameObject effect = g.tileBreakEffectPool.First(e => e.activeSelf);
		Play.Wait(0.55f);
		Assert.False(effect.activeSelf);
		Assert.Equal(100f, effect.transform.position.y);
		EncryptedPlayerPrefs.SetInt("Tutorial", 0);
		Play.Click("StartButton");
		Play.Wait(1f);
		g = Play.Get<GameManager>("GameManager");
		// a jellyfish is laid only after 100 tiles (Job 11 goes there); a pooled one shows the pulse
		GameObject jelly = g.jellyfishObjPool[0];
		jelly.SetActive(true);
		Assert.True(Swing(() => jelly.transform.localScale.x, 0.5f) > 0.15f);
		GameObject gem = g.currentTilesList.Select(Gem).First(o => o.activeSelf);
		Assert.True(Swing(() => gem.transform.localRotation.y, 0.5f) > 0.02f);
		Transform tile = g.currentTilesList[0].transform;
		Engine.Touch(new Vector2(Screen.width * 0.75f, Screen.height * 0.5f));
		Assert.True(Swing(() => tile.localScale.y, 0.25f) > 0.05f);
		Assert.Equal(Vector3.one, tile.localScale);
		Hop(g, 1, true);
		Play.Wait(0.5f);
		Assert.Contains(Engine.Objects, o => o.name == "Drown");
		Play.Wait(0.5f);
		Assert.DoesNotContain(Engine.Objects, o => o.name == "Drown");
		Assert.Empty(Debug.errors);
	}

	// ---- rules ----

	[Fact]
	public void Path_stays_within_two_steps_and_seashells_stand_on_straights()
	{
		GameManager g = Free(3);
		// each tile as first laid, by its place along the path
		var laid = new Dictionary<int, (Vector3 at, string tag, bool gem)>();
		for (int h = 0; h < 60; h++)
		{
			Hop(g, 1);
			foreach (GameObject t in g.currentTilesList) laid.TryAdd(Step(t), (t.transform.position, t.tag, Gem(t).activeSelf));
			Assert.InRange(g.screenThreshold, -2f, 2f);
		}
		int turns = 0, free = 0, shells = 0;
		for (int i = 1; i + 2 < laid.Count; i++)
		{
			Vector3 a = laid[i - 1].at, b = laid[i].at, c = laid[i + 1].at;
			// the running sum of the steps (+0.5 along +z, -0.5 along -x) up to b
			float sum = (b.x + b.z) / 2f;
			Assert.InRange(sum, -2f, 2f);
			if (i > 3 && Math.Abs(sum) < 2f) { free++; if (c - b != b - a) turns++; }
			if (laid[i].tag != "Seashell") continue;
			shells++;
			Assert.Equal(c - b, laid[i + 2].at - c);
			Assert.False(laid[i + 1].gem);
		}
		Assert.InRange(turns / (float)free, 0.15f, 0.45f);
		Assert.True(shells >= 2);
	}

	// GameOver is called with currentScore set (a run past 50 takes a minute); the seed pins the
	// 50% roll: 0.44 with seed 4, 0.80 with seed 1.
	[Theory]
	[InlineData(4, 101, 71, true)]
	[InlineData(1, 101, 71, false)]
	[InlineData(4, 60, 50, false)]
	[InlineData(4, 101, 70, false)]
	[InlineData(4, 71, 71, false)]
	public void Continue_needs_the_roll_a_score_over_50_and_over_70_percent_of_the_high_score_below_it(int seed, int high, int score, bool offered)
	{
		GameManager g = Free(seed, ("HighScore", high));
		g.currentScore = score;
		g.GameOver();
		Assert.Equal(offered, Play.Active("ContinueUI"));
		Assert.Equal(!offered, Play.Active("GameoverUI"));
	}

	static GameManager Offer(params (string, int)[] saved)
	{
		GameManager g = Free(4, saved.Append(("HighScore", 101)).ToArray());
		g.currentScore = 71;
		g.GameOver();
		Assert.True(Play.Active("ContinueUI"));
		return g;
	}

	// with seed 4 the next roll passes too (0.45 after No, 0.01 after the revive)
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Continue_is_not_offered_after_No_or_a_revive(bool revive)
	{
		GameManager g = Offer();
		if (revive) { Play.Click("ContinueYesButton"); Play.Wait(3.5f); g.GameOver(); }
		else Play.Click("ContinueNoButton");
		Assert.False(Play.Active("ContinueUI"));
		Assert.True(Play.Active("GameoverUI"));
	}

	[Theory]
	[InlineData(1, ShowResult.Finished, true)]
	[InlineData(1, ShowResult.Skipped, false)]
	[InlineData(1, ShowResult.Failed, false)]
	[InlineData(0, ShowResult.Skipped, true)]
	public void Revive_needs_a_watched_video_while_ads_are_on(int ads, ShowResult video, bool revived)
	{
		Offer(("AD", ads));
		Advertisement.nextResult = video;
		Play.Click("ContinueYesButton");
		Assert.Equal(revived, Play.Active("CountDown"));
		Assert.Equal(!revived, Play.Active("ContinueUI"));
		Assert.Equal(video == ShowResult.Failed, Debug.errors.Contains("The ad failed to be shown."));
		// with ads off no video is shown, so the answer set for one stays unused
		if (ads == 0) Assert.Equal(video, Advertisement.nextResult);
	}

	[Fact]
	public void Unlocks_and_badges_come_once_at_high_and_total_score_thresholds()
	{
		GameManager g = Free(1, ("HighScore", 100), ("TotalScoreSum", 6001));
		StringWriter log = Log();
		Hop(g, 4);
		Hop(g, 1, true);
		Play.Wait(1.5f);
		// high score over 50 (not over 100), total over 2000 and 6000 (not 20000)
		foreach (int id in new[] { 101, 201, 202 }) Assert.Equal("YES", EncryptedPlayerPrefs.GetString("isActivated" + id));
		foreach (int id in new[] { 102, 203 }) Assert.Equal("NO", EncryptedPlayerPrefs.GetString("isActivated" + id));
		Assert.True(Play.Get<Image>("CharacterCaution").enabled && Play.Get<Image>("TileCaution").enabled);
		// the character shop clears its badge; the next game over unlocks and reports nothing again
		Play.Click("CharacterButton"); Play.Wait(1f);
		Play.Click("MainButton"); Play.Wait(1f);
		Play.Click("StartButton"); Play.Wait(1f);
		g = Play.Get<GameManager>("GameManager");
		Hop(g, 4);
		Hop(g, 1, true);
		Play.Wait(1.5f);
		Assert.False(Play.Get<Image>("CharacterCaution").enabled);
		Assert.True(Play.Get<Image>("TileCaution").enabled);
		foreach (int n in new[] { 1, 6, 7 }) Assert.Equal(1, Count(log, "ACHIEVEMENT_ID_PLACEHOLDER_" + n + ","));
		foreach (int n in new[] { 2, 8 }) Assert.Equal(0, Count(log, "ACHIEVEMENT_ID_PLACEHOLDER_" + n + ","));
	}

	[Fact]
	public void Tutorial_ignores_taps_on_the_wrong_side()
	{
		GameManager g = Play.StartGame();
		// steps 1-2 take only right taps, 3-4 only left: a wrong tap before each is ignored
		foreach (char c in "lrlrrlrl")
		{
			Vector3 p = Car();
			int step = g.tutorial;
			Play.Tap(c == 'r');
			Assert.Equal(c == 'r' == step < 3, Car() != p);
		}
		Assert.Equal("4", Play.Text("ScoreBoard"));
		Assert.Equal(0, g.tutorial);
	}

	[Fact]
	public void Shark_phase_caps_at_level_plus_one_and_levels_up_after_50_tiles()
	{
		GameManager g = Free(3);
		Hop(g, 4);
		Enemy e = Shark();
		float woke = Time.time;
		while (Time.time < woke + 10.5f) Hop(g, 1);
		Assert.Equal(1, e.phase);
		int before = 0;
		while (g.enemyLevel == 0 && Time.time < woke + 40f) { before = g.enemyEatNum; Hop(g, 1); }
		Assert.InRange(before, 45, 50);
		Enemy next = Shark();
		Assert.Equal("Enemy_1", next.name);
		Assert.Equal(e.speed + 0.75f, next.speed);
		Assert.False(next.isSleep);
		Assert.Equal(0, g.enemyEatNum);
		woke = Time.time;
		while (Time.time < woke + 10.5f) Hop(g, 1);
		Assert.Equal(2, next.phase);
		// level 3 is the last (reaching it takes 150 tiles)
		g.enemyLevel = 3;
		g.enemyEatNum = 50;
		for (int i = 0; i < 20 && g.enemyEatNum == 50; i++) Hop(g, 1);
		Assert.Equal(51, g.enemyEatNum);
		Assert.Equal(3, g.enemyLevel);
		Assert.Same(next, Shark());
	}
}
