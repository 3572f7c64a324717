/*
 * Plays the app through xUnit tests as a user would, using Play helpers to click buttons, tap,
 * press back and advance the engine clock, then checking scene names, UI state, values saved
 * through EncryptedPlayerPrefs and text written to Console. Restart reopens the app on the current
 * save so a test can check what survives a reopen. Log captures console output around an action,
 * and Over drives a started game to its game-over screen. All tests share one engine and one prefs
 * file, so each begins with Play.Start or Play.StartGame, which reset both. The last tests check
 * shop and store rules beyond the numbered jobs.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using CompleteProject;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu, shops, store, ads and the game's pause and game-over screens (jobs 1, 3-7,
/// 17-25), then the shops' and the store's rules.</summary>
public class MenuTests
{
	/// <summary>
	/// Reads through the same EncryptedPlayerPrefs the app writes with, so assertions compare
	/// against the stored values.
	/// </summary>
	static int Saved(string key) { return EncryptedPlayerPrefs.GetInt(key); }

	/// <summary>Starts the app again on the same save, as a player reopening it.</summary>
	static void Restart(float seconds = 1f)
	{
		// Unlike Play.Start, no DeleteAll follows the reset, so the reopened app reads the save
		// written so far.
		Engine.Reset();
		Scenes.Register();
		SceneManager.LoadScene("Splash");
		// The default of one second matches Play.Start's run; Job01 passes 0.15 to stop while the
		// splash is still showing.
		Engine.Run(seconds);
	}

	/// <summary>What the stand-ins logged (they only log) while the action ran.</summary>
	static string Log(Action act)
	{
		// The old writer is kept so the finally block restores it even when the action throws a
		// failed assertion; otherwise later tests would keep writing into this StringWriter.
		TextWriter old = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { act(); }
		finally { Console.SetOut(old); }
		// Callers search or count matches in everything written during the action.
		return log.ToString();
	}

	/// <summary>In a running game: hops the opening right, right, left, left, then off the path,
	/// and waits for the game over.</summary>
	static void Over()
	{
		GameManager gm = Play.Get<GameManager>("GameManager");
		Play.Tap(true); Play.Tap(true); Play.Tap(false); Play.Tap(false);
		Vector3 p = Play.Get<Transform>("PlayerCarrier").position;
		// Looks for a tile one unit ahead in z at the player's x, with 0.1 tolerance on each axis.
		bool tileAhead = gm.currentTilesList.Exists(t => Math.Abs(t.transform.position.x - p.x) < 0.1f
			&& Math.Abs(t.transform.position.z - p.z - 1f) < 0.1f);
		// The side of the fifth hop is picked from that check: left when a tile lies ahead, right
		// when none does.
		Play.Tap(!tileAhead);
		// Waits 1.5 s before asserting the game-over UI is active.
		Play.Wait(1.5f);
		Assert.True(Play.Active("GameoverUI"));
	}

	/// <summary>
	/// Transform.Find returns null for a missing child, so CellText throws if the cell has no
	/// "Text" child.
	/// </summary>
	static Transform Cell(string name, string child) { return Play.Get<Transform>(name).Find(child); }

	static string CellText(string name) { return Cell(name, "Text").GetComponent<Text>().text; }

	[Fact]
	public void Job01_First_start()
	{
		// The save starts empty, so the values below are the first-run defaults.
		Play.Start();
		Assert.Equal("Main", Play.Scene);
		foreach (var (key, value) in new[] { ("CurrentGem", 100), ("HighScore", 0), ("Tutorial", 1), ("CurrentCharacterIndex", 100),
			("CurrentTileIndex", 200), ("PlayBGM", 1), ("PlaySFX", 1), ("AD", 1) })
			Assert.Equal(value, Saved(key));
		// Only the starting items 100 and 200 are owned; 101, 127, 201 and 227 sample the ends of
		// each locked range.
		foreach (var (index, owned) in new[] { (100, "YES"), (200, "YES"), (101, "NO"), (127, "NO"), (201, "NO"), (227, "NO") })
			Assert.Equal(owned, EncryptedPlayerPrefs.GetString("isActivated" + index));
		int now = (int)(DateTime.Now - new DateTime(2016, 1, 1)).TotalSeconds;
		// LastTime must sit 900 s before now, give or take 5; with now at 10000 the range is 9095
		// to 9105.
		Assert.InRange(Saved("LastTime"), now - 905, now - 895);
		Assert.Contains("GameBGM", Play.Get<AudioSource>("GlobalBGMManager").played);
		// Changing the gems before reopening lets the final asserts show that the reopen keeps the
		// save instead of writing the defaults again.
		EncryptedPlayerPrefs.SetInt("CurrentGem", 150);
		Restart(0.15f);
		Assert.True(Play.Get<CanvasGroup>("SplashImage").alpha >= 1f);
		// Timing: 0.15 s in, the splash is opaque; at 0.45 s it has faded and the warning shows,
		// still in Splash; at 1.0 s Main is active.
		Play.Wait(0.3f);
		Assert.True(Play.Get<CanvasGroup>("SplashImage").alpha <= 0f);
		Assert.True(Play.Get<CanvasGroup>("Warning").alpha >= 1f);
		Assert.Equal("Splash", Play.Scene);
		Play.Wait(0.55f);
		Assert.Equal("Main", Play.Scene);
		Assert.Equal(150, Saved("CurrentGem"));
		Assert.Equal(1, Saved("Tutorial"));
	}

	[Fact]
	public void Job03_Settings_panel()
	{
		Play.Start();
		RectTransform panel = Play.Get<RectTransform>("SettingBackground");
		CanvasGroup buttons = Play.Get<CanvasGroup>("SettingButtons");
		Assert.Equal(0f, panel.sizeDelta.y);
		Play.Click("SettingButton");
		Assert.Equal(580f, panel.sizeDelta.y);
		Assert.True(buttons.alpha >= 1f && buttons.interactable);
		Play.Click("SettingButton");
		Assert.Equal(0f, panel.sizeDelta.y);
		Assert.True(buttons.alpha <= 0f && !buttons.interactable);
		// a fade-out called while the fade-in still runs takes over
		UIGroupControll group = Play.Get<UIGroupControll>("SettingButtons");
		// FadeIn gets one frame to start before FadeOut is called, and the half-second wait must
		// end faded out.
		group.FadeIn();
		Engine.Frame();
		group.FadeOut();
		Play.Wait(0.5f);
		Assert.True(buttons.alpha <= 0f && !buttons.interactable);
	}

	[Fact]
	public void Job04_Music_and_sound_switches()
	{
		Play.Start();
		Play.Click("SettingButton"); Play.Click("BGMButton"); Play.Click("SFXButton");
		Assert.True(Play.Get<AudioSource>("GlobalBGMManager").mute && Play.Get<AudioSource>("GlobalSFXManager").mute);
		Assert.Equal("BGMNo", Play.Get<Image>("BGMButton").sprite.name);
		Assert.Equal("SFXNo", Play.Get<Image>("SFXButton").sprite.name);
		// After the reopen, mute state and sprites come from the saved switches, and the empty
		// played list shows no music started while muted.
		Restart();
		AudioSource music = Play.Get<AudioSource>("GlobalBGMManager"), sound = Play.Get<AudioSource>("GlobalSFXManager");
		Assert.True(music.mute && sound.mute);
		Assert.Empty(music.played);
		Assert.Equal("BGMNo", Play.Get<Image>("BGMButton").sprite.name);
		Assert.Equal("SFXNo", Play.Get<Image>("SFXButton").sprite.name);
		Play.Click("SettingButton"); Play.Click("BGMButton"); Play.Click("SFXButton");
		Assert.False(music.mute || sound.mute);
		Assert.Equal("BGMYes", Play.Get<Image>("BGMButton").sprite.name);
		Assert.Equal("SFXYes", Play.Get<Image>("SFXButton").sprite.name);
		// Switching both back on saves 1 again.
		Assert.Equal(1, Saved("PlayBGM"));
		Assert.Equal(1, Saved("PlaySFX"));
	}

	[Fact]
	public void Job05_Info_overlay()
	{
		Play.Start();
		Assert.False(Play.Active("InfoUIs"));
		Play.Click("InfoButton");
		CanvasGroup info = Play.Get<CanvasGroup>("InfoUIs");
		Assert.True(info.alpha >= 1f);
		Play.Click("InfoUIs");
		Assert.False(Play.Active("InfoUIs"));
		// Hiding also returns alpha to 0.
		Assert.Equal(0f, info.alpha);
	}

	[Fact]
	public void Job06_Menu_navigation()
	{
		Play.Start();
		// Unlocks flag these at game over only after minutes of play.
		EncryptedPlayerPrefs.SetInt("isNewCharacter", 1);
		EncryptedPlayerPrefs.SetInt("isNewTile", 1);
		Play.Click("CharacterButton");
		// The flag clears on the click itself, before the scene change ends.
		Assert.Equal(0, Saved("isNewCharacter"));
		Play.Wait(1f);
		Assert.Equal("Character", Play.Scene);
		Play.Click("MainButton"); Play.Wait(1f);
		// Visiting one shop clears only its own caution; the tile caution stays until the tile
		// shop is opened.
		Assert.False(Play.Get<Image>("CharacterCaution").enabled);
		Assert.True(Play.Get<Image>("TileCaution").enabled);
		Play.Click("TileButton"); Play.Wait(1f);
		Assert.Equal("Tile", Play.Scene);
		Play.Click("MainButton"); Play.Wait(1f);
		Assert.False(Play.Get<Image>("TileCaution").enabled);
		Play.Click("StartButton"); Play.Wait(1f);
		Assert.Equal("Game", Play.Scene);
		Play.Click("PauseButton"); Play.Click("MainButton"); Play.Wait(1f);
		// Leaving a game through the pause menu has not counted a play yet; the count reads 1 only
		// after the back key on Main quits the app.
		Assert.Equal(0, Saved("GamePlayCount"));
		Play.Back();
		Assert.True(Engine.Quit);
		Assert.Equal(1, Saved("GamePlayCount"));
	}

	[Fact]
	public void Job07_Play_Games()
	{
		string log = Log(() =>
		{
			Play.Start();
			Play.Click("RankButton"); Play.Click("AchievementButton");
			Play.Click("StartButton"); Play.Wait(1f);
			Over();
			Play.Click("RankButton");
		});
		Assert.Contains("Social.localUser.Authenticate()", log);
		// The leaderboard opens twice: once from the menu and once from the game-over screen.
		Assert.Equal(2, Regex.Matches(log, @"Social\.ShowLeaderboardUI\(\)").Count);
		Assert.Contains("Social.ShowAchievementsUI()", log);
		// The reported score is 4, the score Over's run reaches.
		Assert.Contains("Social.ReportScore(4, LEADERBOARD_ID_PLACEHOLDER)", log);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job17_Pause_and_leave()
	{
		Play.StartGame();
		Play.Click("PauseButton");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Active("PauseUI"));
		Play.Click("PlayButton");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Play.Active("PauseUI"));
		// The back key toggles the pause: the first press pauses with timeScale 0, the second
		// resumes.
		Play.Back();
		Assert.True(Play.Active("PauseUI") && Time.timeScale == 0f);
		Play.Back();
		Assert.False(Play.Active("PauseUI"));
		Play.Click("PauseButton"); Play.Click("MainButton"); Play.Wait(1f);
		Assert.Equal("Main", Play.Scene);
		// A null button stands for the back key; each entry leaves game over by a different route
		// and expects its scene.
		foreach (var (button, scene) in new[] { ("RetryButton", "Game"), ("TileButton", "Tile"), ("CharacterButton", "Character"), (null, "Main") })
		{
			Play.StartGame();
			Over();
			if (button == null) Play.Back(); else Play.Click(button);
			Assert.True(Play.Active("GameoverUI"));   // the fade comes first
			Play.Wait(1f);
			Assert.Equal(scene, Play.Scene);
			Assert.False(Play.Active("GameoverUI"));
			// Leaving game over always restores normal time.
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void Job18_Free_gems()
	{
		Play.StartGame();
		Over();
		Assert.Equal("Gem +50", Play.Text("Cooltime"));
		Assert.True(Play.Get<Image>("AdCaution").enabled);
		int gems = Saved("CurrentGem");
		Play.Click("AdsButton");
		Assert.Equal(gems + 50, Saved("CurrentGem"));
		// After the reward the label shows a cooldown of 14 or 15 minutes with two-digit seconds.
		Assert.Matches("^1[45]:[0-5][0-9]$", Play.Text("Cooltime"));
		// The red channel drops to 0.3, checked to 3 decimal places.
		Assert.Equal(0.3f, Play.Get<Image>("AdsButton").color.r, 3);
		Play.Click("AdsButton");
		// A click during the cooldown adds no gems.
		Assert.Equal(gems + 50, Saved("CurrentGem"));
	}

	[Fact]
	public void Job19_Rating()
	{
		Play.StartGame();
		EncryptedPlayerPrefs.SetInt("TotalScoreSum", 1001);   // past 1000 takes many runs
		Over();
		Assert.True(Play.Active("RatingCaution"));
		string log = Log(() => Play.Click("RatingButton"));
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.seagame", log);
		// The prompt hides after the click and does not show again on the next run.
		Assert.False(Play.Active("RatingCaution"));
		Play.Click("RetryButton"); Play.Wait(1f);
		Over();
		Assert.False(Play.Active("RatingCaution"));
	}

	/// <summary>Buys cells first+1..first+4 with exactly their 400 gems, selects the last, leaves
	/// by the back key and comes back; returns the log of the buys.</summary>
	static string BuyFour(string kind, int first)
	{
		Play.Start();
		EncryptedPlayerPrefs.SetInt("CurrentGem", 400);   // earning 400 gems takes minutes
		Play.Click(kind + "Button"); Play.Wait(1f);
		Assert.Equal("400", Play.Text("Gem"));
		// Four cells at 100 gems each use up the 400 exactly, so both the label and the save read
		// 0.
		string log = Log(() => { for (int i = 1; i <= 4; i++) Play.Click(kind + "Cell" + (first + i)); });
		Assert.Equal("0", Play.Text("Gem"));
		Assert.Equal(0, Saved("CurrentGem"));
		Play.Click(kind + "Cell" + (first + 4));
		Play.Back(); Play.Wait(1f);
		Assert.Equal("Main", Play.Scene);
		Play.Click(kind + "Button"); Play.Wait(1f);
		// The selection survives leaving through the back key.
		Assert.Equal("SELECTED", CellText(kind + "Cell" + (first + 4)));
		// Clicking the already selected cell starts the game.
		Play.Click(kind + "Cell" + (first + 4)); Play.Wait(1f);
		Assert.Equal("Game", Play.Scene);
		Assert.Empty(Debug.errors);
		return log;
	}

	[Fact]
	public void Job20_Character_shop()
	{
		string log = BuyFour("Character", 100);
		// The achievement report must appear within the buys, since only their log is checked.
		Assert.Contains("ReportProgress(ACHIEVEMENT_ID_PLACEHOLDER_5, 100)", log);
		// The game spawns the player object of the selected cell 104.
		Assert.Equal("Player_104", GameObject.FindGameObjectWithTag("Player").name);
	}

	[Fact]
	public void Job21_Tile_shop()
	{
		string log = BuyFour("Tile", 200);
		Assert.Contains("ReportProgress(ACHIEVEMENT_ID_PLACEHOLDER_GET_OVER_5_TILES, 100)", log);
		GameManager gm = Play.Get<GameManager>("GameManager");
		// The selected tile 204 is used for the tiles and their break effects.
		Assert.Equal("Tile_204", gm.currentTilesList[1].name);
		Assert.Equal("TileBreakEffect_204", gm.tileBreakEffectPool[0].name);
	}

	[Fact]
	public void Job22_No_ads_purchase()
	{
		Play.Start();
		// A paid purchase lets the no-ads product succeed; 100 starting gems plus 4000 gives the
		// 4100 asserted.
		UnityPurchasing.paid = true;
		string log = Log(() => Play.Click("NoAdsButton"));
		Assert.Equal(0, Saved("AD"));
		Assert.Equal(4100, Saved("CurrentGem"));
		Assert.Equal("Thank You!", Cell("NoAdsButton", "Text").GetComponent<Text>().text);
		Assert.Contains("BannerView(YOUR_BANNER_AD_UNIT_ID).Destroy()", log);
		Assert.Empty(Debug.errors);
	}

	[Fact]
	public void Job23_Banner_ad()
	{
		Assert.Contains("BannerView(YOUR_BANNER_AD_UNIT_ID).Show()", Log(() => Play.Start()));
		EncryptedPlayerPrefs.SetInt("AD", 0);   // as after the no-ads purchase
		// With AD at 0 the reopened app creates no banner at all.
		Assert.DoesNotContain("BannerView", Log(() => Restart()));
	}

	[Fact]
	public void Job24_FPS_counter()
	{
		Play.StartGame();
		Play.Wait(2f);
		// At 60 fps a frame takes 1000/60 ≈ 16.7 ms; the class accepts either decimal separator.
		Assert.Matches(@"^16[.,]7 ms \(60 fps\)$", GUI.lastLabel);
	}

	[Fact]
	public void Job25_Scene_fader()
	{
		Play.Start();
		foreach (var (button, scene) in new[] { ("CharacterButton", "Character"), ("MainButton", "Main"), ("TileButton", "Tile"),
			("MainButton", "Main"), ("StartButton", "Game") })
		{
			string before = Play.Scene;
			Play.Click(button);
			// Right after the click the scene is unchanged while the fade runs; half a second
			// later it has switched.
			Assert.Equal(before, Play.Scene);
			Play.Wait(0.5f);
			Assert.Equal(scene, Play.Scene);
			// Exactly one fader object may exist after each change.
			Assert.Single(Engine.Objects, go => go.tag == "SceneFader");
		}
	}

	[Theory]
	[InlineData("Character", 100)]
	[InlineData("Tile", 200)]
	public void Shops_buy_short_and_select(string kind, int first)
	{
		Play.Start();
		// 199 gems buy one 100-gem cell and leave 99, one short of the next.
		EncryptedPlayerPrefs.SetInt("CurrentGem", 199);
		Play.Click(kind + "Button"); Play.Wait(1f);
		string owned = kind + "Cell" + (first + 1), locked = kind + "Cell" + (first + 2), old = kind + "Cell" + first;
		Play.Click(owned);
		Assert.Equal("99", Play.Text("Gem"));
		Assert.Equal(99, Saved("CurrentGem"));
		Assert.Equal("YES", EncryptedPlayerPrefs.GetString("isActivated" + (first + 1)));
		// An owned, unselected cell shows no text and keeps its black cover.
		Assert.True(CellText(owned) == "" && Cell(owned, "Black").gameObject.activeSelf);
		Play.Click(locked);   // 99 is short of 100
		Assert.Equal("99", Play.Text("Gem"));
		Assert.Equal("NO", EncryptedPlayerPrefs.GetString("isActivated" + (first + 2)));
		// A locked cell shows its price.
		Assert.Equal("100", CellText(locked));
		Play.Click(owned);
		Assert.True(CellText(owned) == "SELECTED" && !Cell(owned, "Black").gameObject.activeSelf);
		// Selecting moves the mark: the starting cell turns back to owned and unselected.
		Assert.True(CellText(old) == "" && Cell(old, "Black").gameObject.activeSelf);
		Assert.Equal(first + 1, Saved("Current" + kind + "Index"));
		// Selecting a cell in the shop stays in the shop scene, unlike clicking an already
		// selected cell in BuyFour.
		Assert.Equal(kind, Play.Scene);
	}

	[Fact]
	public void Store_unpaid_changes_nothing()
	{
		Play.Start();
		Purchaser store = Play.Get<Purchaser>("Purchaser");
		string log = Log(() =>
		{
			Play.Click("NoAdsButton");
			store.BuyConsumable();
			store.BuySubscription();
			UnityPurchasing.paid = true;   // the sample products, even paid, touch nothing
			store.BuyConsumable();
			store.BuySubscription();
			store.RestorePurchases();
		});
		// Across the six calls exactly three failures and two passes are logged, and none may
		// grant the no-ads effects checked below.
		Assert.Equal(3, Regex.Matches(log, "OnPurchaseFailed").Count);
		Assert.Equal(2, Regex.Matches(log, "ProcessPurchase: PASS").Count);
		Assert.DoesNotContain("BannerView(YOUR_BANNER_AD_UNIT_ID).Destroy()", log);
		Assert.Equal(1, Saved("AD"));
		Assert.Equal(100, Saved("CurrentGem"));
		Assert.Equal("No Ads", Cell("NoAdsButton", "Text").GetComponent<Text>().text);
		Assert.Empty(Debug.errors);
	}
}
