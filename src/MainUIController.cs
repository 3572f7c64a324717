/*
 * Drives the main menu. On load it restores the music and sound button sprites and the new-item
 * markers from saved prefs. Its click handlers switch scenes, toggle the settings panel, open
 * leaderboards and achievements, and show or hide the info panel. The music and sound toggles call
 * the global managers and flip the matching sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainUIController : MonoBehaviour 
{
	SettingBackground settingBackground;
	UIGroupControll settingButtons;
	UIGroupControll infoUIs;

	Image BGMButtonImg;
	Image SFXButtonImg;
	int BGMPlay;
	int SFXPlay;

	public Sprite BGMYes;
	public Sprite BGMNo;
	public Sprite SFXYes;
	public Sprite SFXNo;

	Image tileCaution;
	Image characterCaution;

	void Awake()
	{
		
		EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1","KEY_PLACEHOLDER_2","KEY_PLACEHOLDER_3","KEY_PLACEHOLDER_4","KEY_PLACEHOLDER_5" };
		// These are read in Awake so the sprites are set before the first frame. A value other
		// than 0 or 1 keeps whatever sprite the Image already has.
		BGMPlay = EncryptedPlayerPrefs.GetInt ("PlayBGM");
		SFXPlay = EncryptedPlayerPrefs.GetInt ("PlaySFX");

		settingBackground = GameObject.Find ("SettingBackground").GetComponent<SettingBackground> ();
		settingButtons = GameObject.Find ("SettingButtons").GetComponent<UIGroupControll> ();
		infoUIs = GameObject.Find ("UI").transform.FindChild("InfoUIs").GetComponent<UIGroupControll>();
		BGMButtonImg = GameObject.Find ("BGMButton").GetComponent<Image> ();
		SFXButtonImg = GameObject.Find ("SFXButton").GetComponent<Image> ();

		if (BGMPlay == 1) 
		{
			BGMButtonImg.sprite = BGMYes;
		}
		else if (BGMPlay == 0) 
		{
			BGMButtonImg.sprite = BGMNo;
		}

		if (SFXPlay == 1) 
		{
			SFXButtonImg.sprite = SFXYes;
		}
		else if (SFXPlay == 0) 
		{
			SFXButtonImg.sprite = SFXNo;
		}

		// Restores normal time, so anything timed in this scene runs at full speed whatever value
		// it held before.
		Time.timeScale = 1.0f;

		tileCaution = GameObject.Find ("TileCaution").GetComponent<Image> ();
		characterCaution = GameObject.Find ("CharacterCaution").GetComponent<Image> ();

		// Each caution marker stays visible only while its isNew flag is nonzero. The click
		// handlers below clear the flag when their screen is opened.
		if (EncryptedPlayerPrefs.GetInt ("isNewTile") == 0) 
		{
			tileCaution.enabled = false;
		}

		if (EncryptedPlayerPrefs.GetInt ("isNewCharacter") == 0) 
		{
			characterCaution.enabled = false;
		}
		
	}

	void Update()
	{
		// Unity maps the Android back key to Escape, so pressing back on the menu quits the app.
		if (Application.platform == RuntimePlatform.Android)
				{
						if (Input.GetKeyDown (KeyCode.Escape)) {
				
								Application.Quit ();
						}
				}

	}

	public void StartButtonClick()
	{
		SimpleSceneFader.ChangeSceneWithFade ("Game", 0.5f);
	}

	public void CharacterChangeButtonClick()
	{
		EncryptedPlayerPrefs.SetInt ("isNewCharacter", 0);
		SimpleSceneFader.ChangeSceneWithFade ("Character", 0.5f);
	}

	public void TileChangeButtonClick()
	{
		EncryptedPlayerPrefs.SetInt ("isNewTile", 0);
		SimpleSceneFader.ChangeSceneWithFade ("Tile", 0.5f);
	}

	public void SettingButtonClick()
	{
		// settingState sets the direction: 0 opens the panel and fades the buttons in, and 1
		// closes it and fades them out. Any other value does nothing.
		if(settingBackground.settingState == 0)
		{
			settingBackground.BackgroundActiveTrue ();
			settingButtons.FadeIn ();
		}
		else if (settingBackground.settingState == 1)
		{
			settingBackground.BackgroundActiveFalse ();
			settingButtons.FadeOut ();
		}
	}

	public void RankButtonClick()
	{
		Social.ShowLeaderboardUI();
	}

	public void BGMButtonClick()
	{
		GlobalBGMManager globalBGMManager = GameObject.Find ("GlobalBGMManager").GetComponent<GlobalBGMManager> ();
		globalBGMManager.BGMChangeMute ();

		// Swaps whichever of the two sprites is showing, mirroring the mute state that
		// BGMChangeMute just flipped.
		if (BGMButtonImg.sprite == BGMYes) 
		{
			BGMButtonImg.sprite = BGMNo;
		}
		else if (BGMButtonImg.sprite == BGMNo) 
		{
			BGMButtonImg.sprite = BGMYes;
		}
	}


	public void SFXButtonClick()
	{
		GlobalSFXManager globalSFXManager = GameObject.Find ("GlobalSFXManager").GetComponent<GlobalSFXManager> ();
		globalSFXManager.SFXChangeMute ();

		if (SFXButtonImg.sprite == SFXYes) 
		{
			SFXButtonImg.sprite = SFXNo;
		}
		else if (SFXButtonImg.sprite == SFXNo) 
		{
			SFXButtonImg.sprite = SFXYes;
		}
	}

	public void InfoButtonClick()
	{
		Debug.Log ("Info");
		infoUIs.gameObject.SetActive (true);
		infoUIs.FadeIn ();
	}

	public void NoAdsButtonClick()
	{
	}

	public void AchieveMentButton()
	{
		Social.ShowAchievementsUI ();
	}

	public void InfoClick()
	{
		// Alpha is zeroed as the panel is hidden, so the panel is transparent when InfoButtonClick
		// reactivates it.
		infoUIs.gameObject.GetComponent<CanvasGroup> ().alpha = 0;
		infoUIs.gameObject.SetActive (false);
	}
}
