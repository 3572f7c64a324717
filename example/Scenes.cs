/*
 * Builds every scene and prefab of the game in code and gives the builders to Engine, keyed by
 * scene name or by Resources path, so nothing is created until a scene is loaded or a path is
 * first loaded. Scene builders run inside Engine.LoadNow and prefab builders inside Engine.Load,
 * both while Engine's building counter is above zero, and Engine wakes the new objects only once
 * that counter is back to zero. A prefab's result is cached and made an asset, so later loads of
 * its path return that same object to clone. The scene builders share the small helpers at the
 * end, bind each Button to a manager's method and end by adding the fader through Fader.
 */
using System;
using System.Collections.Generic;
using CompleteProject;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Unity's part: builds each scene and prefab of ../shared/SCENES.md in code, with blank placeholder
/// art, and registers them with the engine stand-in so that SceneManager.LoadScene and Resources.Load
/// reach them. Fields are set right after AddComponent; the engine wakes the objects afterwards.
/// </summary>
public static class Scenes
{
	// The gem and the scene fader have no Resources path in the game; these two are the host's own.
	const string GemPath = "Example/Gem";
	const string FaderPath = "Example/SceneFader";

	/// <summary>
	/// Only the builders are stored here: a scene's builder is called on each load of that scene,
	/// and a prefab's builder is called once, on the first Resources.Load of its path.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Splash", Splash);
		Engine.RegisterScene("Main", MainMenu);
		Engine.RegisterScene("Game", Game);
		// Character cells are numbered 100 to 120 (first 100, count 21), the same numbers as the
		// Player_100 to Player_120 prefabs below, and Tile cells 200 to 208 (count 9) match
		// Tile_200 to Tile_208. In both shops each cell's price is set to 100. The back selector
		// turns the manager that Shop creates into the MainButton's listener.
		Engine.RegisterScene("Character", () => Shop<CharacterManager>("Character", 100, 21,
			m => m.MainButtonClick, (go, i) => { var c = go.AddComponent<CharacterCell>(); c.index = i; c.price = 100; }));
		Engine.RegisterScene("Tile", () => Shop<TileManager>("Tile", 200, 9,
			m => m.MainButtonClick, (go, i) => { var c = go.AddComponent<TileCell>(); c.index = i; c.price = 100; }));

		// The name is declared inside the loop body, so each lambda captures its own value rather
		// than the last one.
		for (int i = 100; i <= 120; i++)
		{
			string name = "Player_" + i;
			Engine.RegisterPrefab("Prefabs/Players/" + name, () => Player(name));
		}
		// Each tile number also gets its break effect, registered at once under
		// Prefabs/Effects/TileBreakEffect_200 and so on.
		for (int i = 200; i <= 208; i++)
		{
			string name = "Tile_" + i;
			Engine.RegisterPrefab("Prefabs/Tiles/" + name, () => Tile(name, "Tile"));
			BreakEffect("TileBreakEffect_" + i);
		}
		Engine.RegisterPrefab("Prefabs/Tiles/Seashell", () => Tile("Seashell", "Seashell"));
		// The jellyfish is an ordinary tile prefab tagged Jellyfish, with a JellyMove component
		// added.
		Engine.RegisterPrefab("Prefabs/Tiles/Jellyfish", () =>
		{
			GameObject jelly = Tile("Jellyfish", "Jellyfish");
			jelly.AddComponent<JellyMove>();
			return jelly;
		});
		BreakEffect("SeashellBreakEffect");
		BreakEffect("JellyfishBreakEffect");
		// A gem is a half-size trigger box with an Item of type Gem, and every prefab built by
		// Tile keeps it as its itemPrefab.
		Engine.RegisterPrefab(GemPath, () =>
		{
			GameObject gem = Obj("GemItem");
			Box(gem, Vector3.zero, Vector3.one * 0.5f, true);
			gem.AddComponent<Item>().type = "Gem";
			return gem;
		});
		Engine.RegisterPrefab("Prefabs/Tiles/Flag", () =>
		{
			GameObject flag = Obj("Flag");
			Box(flag, Vector3.zero, Vector3.one * 0.5f, true);
			flag.AddComponent<Flag>();
			return flag;
		});
		Engine.RegisterPrefab("Prefabs/Items/PlusOne", () =>
		{
			GameObject plusOne = Particles(Obj("PlusOne"));
			plusOne.AddComponent<PlusOne>();
			return plusOne;
		});
		// Four enemies: Enemy_0 to Enemy_3.
		for (int i = 0; i <= 3; i++)
		{
			string name = "Enemy_" + i;
			Engine.RegisterPrefab("Prefabs/Enemies/" + name, () => Enemy(name));
		}
		foreach (string name in new[] { "Blood", "Drown" })
		{
			Engine.RegisterPrefab("Prefabs/Effects/" + name, () =>
			{
				GameObject effect = Look(Particles(Obj(name)), Vector3.one);
				effect.AddComponent<Effects>();
				return effect;
			});
		}
		Engine.RegisterPrefab("Prefabs/Effects/NewRecord", () =>
		{
			GameObject record = Obj("NewRecord");
			record.AddComponent<NewRecord>();
			return record;
		});
		// The loop variable is copied because a for loop has one variable for all iterations.
		// Without the copy, every lambda would run after the loop had ended, see i as 7 and build
		// Background_7 with index 7.
		for (int i = 0; i <= 6; i++)
		{
			int index = i;
			Engine.RegisterPrefab("Prefabs/Backgrounds/Background_" + i, () => Background(index));
		}
		// The fader is tagged SceneFader because SimpleSceneFader.ChangeSceneWithFade looks it up
		// by that tag and loads the scene at once when it finds none.
		Engine.RegisterPrefab(FaderPath, () =>
		{
			GameObject fader = Obj("SceneFader", null, "SceneFader");
			fader.AddComponent<SimpleSceneFader>();
			return fader;
		});
	}

	// ---- scenes ----

	static void Splash()
	{
		Obj("Initializer").AddComponent<Initializer>();
		// Both splash groups start hidden through Group.
		Group(Obj("SplashImage"));
		Group(Obj("Warning"));

		GameObject bgm = Obj("GlobalBGMManager");
		AudioSource music = bgm.AddComponent<AudioSource>();
		GlobalBGMManager bgmManager = bgm.AddComponent<GlobalBGMManager>();
		bgmManager.audioSource = music;
		// The same clip object becomes both the manager's gameBGM and the AudioSource's clip.
		bgmManager.gameBGM = music.clip = Clip("GameBGM");

		GameObject sfx = Obj("GlobalSFXManager");
		GlobalSFXManager sfxManager = sfx.AddComponent<GlobalSFXManager>();
		sfxManager.audioSource = sfx.AddComponent<AudioSource>();
		sfxManager.ingameButtonClick = Clip("ButtonClick");
		sfxManager.ingame2JumpButtonClick = Clip("2JumpButtonClick");
		sfxManager.ingameParalyze = Clip("Paralyze");
		sfxManager.ingameBreakingBox = Clip("BreakingBox");
		sfxManager.ingameHighscore = Clip("Highscore");
		sfxManager.ingameGem = Clip("Gem");
		sfxManager.ingameDiving = Clip("Diving");
		sfxManager.ingameDeath = Clip("Death");

		Obj("Admob").AddComponent<Admob>();
		Fader();
	}

	static void MainMenu()
	{
		World();
		GameObject ui = Obj("UI");
		GameObject logo = Obj("Logo", ui);
		logo.AddComponent<Image>();
		logo.AddComponent<Logo>();
		string[] names = { "StartButton", "CharacterButton", "TileButton", "SettingButton", "RankButton",
			"AchievementButton", "InfoButton", "NoAdsButton" };
		var buttons = new Dictionary<string, Button>();
		foreach (string name in names) buttons[name] = Btn(name, ui);
		// The label's object is named Text, so Program.State prints it as NoAdsButton=No Ads.
		Txt("Text", buttons["NoAdsButton"].gameObject, "No Ads");
		GameObject setting = Obj("SettingBackground", ui);
		setting.AddComponent<RectTransform>().sizeDelta = new Vector2(400f, 0f);
		setting.AddComponent<SettingBackground>();
		// The BGM and SFX buttons sit inside this hidden group, and each gets an Image besides its
		// Button.
		GameObject settingButtons = Group(Obj("SettingButtons", ui));
		foreach (string name in new[] { "BGMButton", "SFXButton" })
		{
			buttons[name] = Btn(name, settingButtons);
			buttons[name].gameObject.AddComponent<Image>();
		}
		Obj("TileCaution", ui).AddComponent<Image>();
		Obj("CharacterCaution", ui).AddComponent<Image>();
		// InfoUIs is both a fading group and a Button that calls InfoClick. It starts inactive, so
		// Program.FindButton cannot reach it until something activates it.
		GameObject info = Group(Obj("InfoUIs", ui));
		buttons["InfoUIs"] = info.AddComponent<Button>();
		info.SetActive(false);

		MainUIController main = Obj("MainUIController").AddComponent<MainUIController>();
		// Placeholder sprites, told apart only by their names.
		main.BGMYes = new Sprite { name = "BGMYes" };
		main.BGMNo = new Sprite { name = "BGMNo" };
		main.SFXYes = new Sprite { name = "SFXYes" };
		main.SFXNo = new Sprite { name = "SFXNo" };
		Purchaser purchaser = Obj("Purchaser").AddComponent<Purchaser>();
		Fader();

		// The listeners are bound only after the controller and the purchaser exist. NoAdsButton
		// gets two, so one click reaches both main.NoAdsButtonClick and
		// purchaser.BuyNonConsumable.
		buttons["StartButton"].onClick.AddListener(main.StartButtonClick);
		buttons["CharacterButton"].onClick.AddListener(main.CharacterChangeButtonClick);
		buttons["TileButton"].onClick.AddListener(main.TileChangeButtonClick);
		buttons["SettingButton"].onClick.AddListener(main.SettingButtonClick);
		buttons["RankButton"].onClick.AddListener(main.RankButtonClick);
		buttons["AchievementButton"].onClick.AddListener(main.AchieveMentButton);
		buttons["InfoButton"].onClick.AddListener(main.InfoButtonClick);
		buttons["NoAdsButton"].onClick.AddListener(main.NoAdsButtonClick);
		buttons["NoAdsButton"].onClick.AddListener(purchaser.BuyNonConsumable);
		buttons["InfoUIs"].onClick.AddListener(main.InfoClick);
		buttons["BGMButton"].onClick.AddListener(main.BGMButtonClick);
		buttons["SFXButton"].onClick.AddListener(main.SFXButtonClick);
	}

	static void Game()
	{
		// World returns the GameManager so that every button below can be bound to its methods.
		GameManager gm = World();
		Obj("Sleep");
		Obj("FPSDisplay").AddComponent<FPSDisplay>();

		GameObject gameUI = Obj("GameUI");
		// The ScoreBoard object is also tagged ScoreBoard.
		Txt("ScoreBoard", gameUI, "0").gameObject.tag = "ScoreBoard";
		Txt("Gem", gameUI, "0");
		Btn("PauseButton", gameUI, gm.PauseButtonClick);
		GameObject navigator = Obj("Navigator", gameUI);
		navigator.AddComponent<Navigator>();
		Obj("RightSide", navigator);
		Obj("LeftSide", navigator);

		GameObject pause = Obj("PauseUI");
		Btn("PlayButton", pause, gm.PlayButtonClick);
		// PauseUI and the game-over pop-ups each have a MainButton. Program.FindButton returns the
		// first active match in creation order, which is this one whenever PauseUI is active.
		Btn("MainButton", pause, gm.MainButtonClick);

		GameObject cont = Obj("ContinueUI");
		Btn("ContinueYesButton", cont, gm.ContinueYesButtonClick);
		Btn("ContinueNoButton", cont, gm.ContinueNoButtonClick);

		Txt("CountDownText", Obj("CountDown"), "3");

		// The pop-ups sit in a hidden group under GameoverUI.
		GameObject popUps = Group(Obj("PopUpUIs", Obj("GameoverUI")));
		Txt("PopUpScore", popUps, "0");
		Txt("PopUpHighScore", popUps, "High Score 0");
		Txt("TotalGem", popUps, "0");
		Btn("RetryButton", popUps, gm.RetryButtonClick);
		Btn("MainButton", popUps, gm.MainButtonClick);
		Button ads = Btn("AdsButton", popUps, gm.AdsButtonClick);
		ads.gameObject.AddComponent<Image>();
		// The ads button carries an Image, an AdButtonCooltime and a child Text named Cooltime
		// that starts as Gem +50.
		ads.gameObject.AddComponent<AdButtonCooltime>();
		Txt("Cooltime", ads.gameObject, "Gem +50");
		Obj("AdCaution", ads.gameObject).AddComponent<Image>();
		Obj("RatingCaution", Btn("RatingButton", popUps, gm.RatingButtonClick).gameObject);
		Btn("RankButton", popUps, gm.RankButtonClick);
		Obj("TileCaution", Btn("TileButton", popUps, gm.TileChangeButtonClick).gameObject).AddComponent<Image>();
		Obj("CharacterCaution", Btn("CharacterButton", popUps, gm.CharacterChangeButtonClick).gameObject).AddComponent<Image>();
		Fader();
	}

	/// <summary>The Character and Tile shops: a manager, the gems, a way back and the cells, each
	/// cell's Text starting as its price.</summary>
	static void Shop<TManager>(string kind, int first, int count, Func<TManager, UnityAction> back,
		Action<GameObject, int> addCell) where TManager : MonoBehaviour, new()
	{
		// TManager needs both constraints because AddComponent requires a Component with a
		// parameterless constructor.
		TManager manager = Obj(kind + "Manager").AddComponent<TManager>();
		Txt("Gem", null, "0");
		Btn("MainButton", null, back(manager));
		// Cells run from first to first + count - 1, so for the Character shop they are
		// CharacterCell100 to CharacterCell120.
		for (int i = first; i < first + count; i++)
		{
			GameObject cell = Obj(kind + "Cell" + i);
			cell.AddComponent<Button>();
			// addCell runs right after the Button is added, so the cell's CharacterCell or
			// TileCell, with its index and price, is in place before the Text child is built.
			addCell(cell, i);
			// The Text child starts as 100 in both shops, and Program.State lists it under the
			// cell's name, as in CharacterCell100=100. Tag and Lock hang under it, and Black
			// starts inactive.
			GameObject text = Txt("Text", cell, "100").gameObject;
			Obj("Tag", text);
			Obj("Lock", text);
			Obj("Black", cell).SetActive(false);
		}
		Fader();
	}

	/// <summary>What Main and Game share: the camera, the path's holders, the sea and the
	/// GameManager.</summary>
	static GameManager World()
	{
		GameObject cameraCarrier = Obj("CameraCarrier");
		cameraCarrier.AddComponent<CameraCarrier>();
		// Looks down the path from behind at a point halfway between the carrier and where the player
		// stands in Game (CameraCarrier follows it from (+0.8, 0, -0.8)), so the player is near
		// mid-screen in both scenes. The size makes the shark fall off the bottom (and boost) about 11
		// tiles behind the player, before the 30-tile pool wraps around to tiles it has not eaten.
		GameObject mainCamera = Obj("Main Camera", cameraCarrier, "MainCamera");
		// With this offset the camera sits at local (9.6, 10.375, -9.6) in the carrier and looks
		// along (-1, -1, 1), back at the local point (-0.4, 0.375, 0.4).
		Vector3 offset = new Vector3(10f, 10f, -10f);
		mainCamera.transform.localPosition = new Vector3(-0.4f, 0.375f, 0.4f) + offset;
		mainCamera.transform.localRotation = Quaternion.LookRotation(-offset, Vector3.up);
		Camera camera = mainCamera.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 4f;

		// TilesList is a child of the ObjManager object, which is tagged ObjManager.
		Obj("TilesList", Obj("ObjManager", null, "ObjManager"));
		Obj("PlayerCarrier").transform.position = new Vector3(0f, 0.4f, 0f);
		Obj("GameBackground").AddComponent<GameBackground>();
		// The GameManager's object is tagged GameController.
		return Obj("GameManager", null, "GameController").AddComponent<GameManager>();
	}

	static void Fader()
	{
		// Resources.Load builds the fader prefab for the first scene that asks and returns the
		// cached asset afterwards, so every scene's SSF_Add gets the same prefab.
		Obj("SSF_Add").AddComponent<SSF_Add>().SSFPrefab = (GameObject)Resources.Load(FaderPath);
	}

	// ---- prefabs ----

	static GameObject Player(string name)
	{
		// Players are tagged Player, have a half-unit solid box and start at y 0.75, above the
		// PlayerCarrier's 0.4.
		GameObject player = Look(Obj(name, null, "Player"), Vector3.one * 0.5f);
		Box(player, Vector3.zero, Vector3.one * 0.5f, false);
		player.transform.position = new Vector3(0f, 0.75f, 0f);
		player.AddComponent<Rigidbody>();
		player.AddComponent<iTweenPath>().pathName = "Path_Player";
		player.AddComponent<Player>();
		return player;
	}

	static GameObject Tile(string name, string tag)
	{
		// The tag doubles as the Tile's typeOfTile, so Tile_200 and the other numbered tiles are
		// typed Tile, while Seashell and Jellyfish are typed by their own names.
		GameObject tile = Look(Obj(name, null, tag), Vector3.one);
		Box(tile, Vector3.zero, Vector3.one, false);
		Tile info = tile.AddComponent<Tile>();
		info.typeOfTile = tag;
		// Loading the gem here runs inside another prefab builder. Engine's building is a counter,
		// not a flag, so this nested load does not end the outer build early.
		info.itemPrefab = (GameObject)Resources.Load(GemPath);
		return tile;
	}

	static GameObject Enemy(string name)
	{
		GameObject enemy = Obj(name, null, "Enemy");
		Box(enemy, Vector3.zero, Vector3.one * 0.8f, false);
		// Enemies start at (3, 0.6, -3) with a kinematic body that has gravity turned off.
		enemy.transform.position = new Vector3(3f, 0.6f, -3f);
		Rigidbody body = enemy.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.isKinematic = true;
		enemy.AddComponent<Enemy>();
		return enemy;
	}

	static void BreakEffect(string name)
	{
		Engine.RegisterPrefab("Prefabs/Effects/" + name, () =>
		{
			GameObject effect = Particles(Obj(name));
			effect.AddComponent<TileBreakEffects>();
			return effect;
		});
	}

	/// <summary>A 20 x 20 sea whose top is at y -1: a trigger box over it for the player to leave,
	/// a solid box for the water, and one decoration just under the tiles' level.</summary>
	static GameObject Background(int index)
	{
		// The sea's renderer is 20 x 0 x 20 at y -1. The trigger box, centred 2 above it and 4
		// tall, spans world y -1 to 3, and the solid box spans y -2 to -1.
		GameObject sea = Look(Obj("Background_" + index, null, "Background"), new Vector3(20f, 0f, 20f));
		sea.transform.position = new Vector3(0f, -1f, 0f);
		sea.AddComponent<Background>().index = index;
		Box(sea, new Vector3(0f, 2f, 0f), new Vector3(20f, 4f, 20f), true);
		Box(sea, new Vector3(0f, -0.5f, 0f), new Vector3(20f, 1f, 20f), false);

		GameObject decoration = Look(Obj("Decoration", sea), Vector3.one);
		Box(decoration, Vector3.zero, Vector3.one, true);
		// At local (-4, 0.5, 4) under the sea, the decoration's centre is at world (-4, -0.5, 4).
		// It has its own trigger box and a kinematic body.
		decoration.transform.localPosition = new Vector3(-4f, 0.5f, 4f);
		Rigidbody body = decoration.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.isKinematic = true;
		decoration.AddComponent<BackgroundObj>();
		return sea;
	}

	// ---- small builders ----

	static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		// The GameObject constructor registers the object with Engine at once, so it appears in
		// Engine.Objects as soon as it exists. A null tag leaves the default, Untagged.
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.SetParent(parent.transform);
		return go;
	}

	static Button Btn(string name, GameObject parent, UnityAction onClick = null)
	{
		Button button = Obj(name, parent).AddComponent<Button>();
		// onClick is optional because MainMenu binds its buttons later, once the controller
		// exists.
		if (onClick != null) button.onClick.AddListener(onClick);
		return button;
	}

	static Text Txt(string name, GameObject parent, string value)
	{
		Text text = Obj(name, parent).AddComponent<Text>();
		text.text = value;
		return text;
	}

	/// <summary>A hidden group (alpha 0, not interactable) that UIGroupControll fades.</summary>
	static GameObject Group(GameObject go)
	{
		CanvasGroup group = go.AddComponent<CanvasGroup>();
		group.alpha = 0f;
		group.interactable = false;
		go.AddComponent<UIGroupControll>();
		return go;
	}

	static void Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
	}

	static GameObject Look(GameObject go, Vector3 boundsSize)
	{
		Renderer renderer = go.AddComponent<Renderer>();
		// Each renderer gets a new Material of its own, so no two objects share one.
		renderer.sharedMaterial = new Material();
		renderer.boundsSize = boundsSize;
		return go;
	}

	static GameObject Particles(GameObject go)
	{
		// Particle objects get a startLifetime of half a second.
		go.AddComponent<ParticleSystem>().startLifetime = 0.5f;
		return go;
	}

	static AudioClip Clip(string name)
	{
		// AudioClips are empty placeholders, named after the sound they stand for.
		return new AudioClip { name = name };
	}
}
