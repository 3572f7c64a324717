/*
 * Runs at startup. It seeds saved settings with defaults unless the stored marker equals 20000,
 * then finds the splash, warning and music objects. It then schedules a short fade sequence that
 * ends by starting the music and loading the Main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Initializer : MonoBehaviour
{
	int isInitialized;

	UIGroupControll splashImage;
	UIGroupControll warning;

	GlobalBGMManager globalBGMManager;

	void Awake()
	{
		EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1","KEY_PLACEHOLDER_2","KEY_PLACEHOLDER_3","KEY_PLACEHOLDER_4","KEY_PLACEHOLDER_5" };
		Application.targetFrameRate = 60;

		isInitialized = EncryptedPlayerPrefs.GetInt ("isInitialized");
		// The marker is written inside this block, so later launches skip the reset and keep saved
		// values.
		if (isInitialized != 20000) 
		{
			EncryptedPlayerPrefs.SetInt("CurrentGem", 100);
			EncryptedPlayerPrefs.SetInt ("HighScore", 0);
			EncryptedPlayerPrefs.SetInt ("Tutorial", 1);

			EncryptedPlayerPrefs.SetInt ("CurrentCharacterIndex", 100);
			EncryptedPlayerPrefs.SetInt ("CurrentTileIndex", 200);
			EncryptedPlayerPrefs.SetInt ("isInitialized", 20000);
			EncryptedPlayerPrefs.SetInt ("CharacterCellLength", 21);
			EncryptedPlayerPrefs.SetInt ("TileCellLength", 9);

			EncryptedPlayerPrefs.SetInt ("PlayBGM", 1);
			EncryptedPlayerPrefs.SetInt ("PlaySFX", 1);

			EncryptedPlayerPrefs.SetInt ("TotalScoreSum", 0);
			EncryptedPlayerPrefs.SetInt ("isRated", 0);

			EncryptedPlayerPrefs.SetInt ("isNewCharacter", 0);
			EncryptedPlayerPrefs.SetInt ("isNewTile", 0);
			EncryptedPlayerPrefs.SetInt ("AD", 1);

			EncryptedPlayerPrefs.SetInt ("GamePlayCount", 0);

			EncryptedPlayerPrefs.SetInt ("LoadAD", 0);
			System.DateTime now = System.DateTime.Now.ToLocalTime();
			System.TimeSpan gap = now - new System.DateTime(2016, 1, 1, 0, 0, 0, 0).ToLocalTime();
			int currentTime = (int)gap.TotalSeconds;
			// Stores a time 900 seconds before now, counted in seconds from a fixed reference. For
			// example, 1,000,000 elapsed seconds are saved as 999,100.
			currentTime = currentTime - 900;
			EncryptedPlayerPrefs.SetInt ("LastTime", currentTime); 

			// Indices 100 and 200 match the default CurrentCharacterIndex and CurrentTileIndex
			// above, and only these start marked YES.
			EncryptedPlayerPrefs.SetString ("isActivated" + 100, "YES");
			EncryptedPlayerPrefs.SetString ("isActivated" + 200, "YES");


			// i runs from 1 to 27, marking isActivated101 through isActivated127 as NO. The next
			// loop does the same for 201 through 227.
			for (int i=1; i<28; i++) {
				EncryptedPlayerPrefs.SetString ("isActivated" + (100 + i), "NO");
			}
			for (int i=1; i<28; i++) {
				EncryptedPlayerPrefs.SetString ("isActivated" + (200 + i), "NO");
			}

		}

		splashImage = GameObject.Find ("SplashImage").GetComponent<UIGroupControll> ();
		warning = GameObject.Find ("Warning").GetComponent<UIGroupControll> ();
		globalBGMManager = GameObject.Find ("GlobalBGMManager").GetComponent<GlobalBGMManager> ();
	}

	void Start ()
	{
		splashImage.FadeIn ();
		// Timeline from Start: the splash fades out at 0.2 s, the warning fades in at 0.3 s and
		// out at 0.5 s, and the scene loads at 0.6 s.
		Invoke ("SplashFadeout", 0.2f);
		Invoke ("WarningFadeIn", 0.3f);
		Invoke ("WarningFadeOut", 0.5f);
		Invoke ("LoadMainScene", 0.6f);
	}

	public void SplashFadeout()
	{
		splashImage.FadeOut ();
	}

	public void WarningFadeIn()
	{
		warning.FadeIn ();
	}

	public void WarningFadeOut()
	{
		warning.FadeOut ();
	}

	public void LoadMainScene()
	{
		globalBGMManager.PlayMusic ();
		SceneManager.LoadScene ("Main");
	}
}
