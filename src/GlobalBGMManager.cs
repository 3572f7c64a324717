/*
 * Keeps one background-music source alive across scene loads, restores its mute state and two
 * counters from encrypted prefs on start, writes the counters back on quit, and starts Google Play
 * Games sign-in. Each mute toggle is saved at once as PlayBGM 0 or 1.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GlobalBGMManager : MonoBehaviour
{
	public AudioSource audioSource;			
	public AudioClip gameBGM;	
	
	public int playBGM;
	public int gamePlayCount;
	public int lastTime;

	void Awake()
	{
		// The key array is assigned before any prefs call, because the Get calls in Start and the
		// later Set calls all go through it.
		EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1","KEY_PLACEHOLDER_2","KEY_PLACEHOLDER_3","KEY_PLACEHOLDER_4","KEY_PLACEHOLDER_5" };	
		DontDestroyOnLoad (gameObject);
	}

	void Start()
	{
		lastTime = EncryptedPlayerPrefs.GetInt("LastTime");
		gamePlayCount = EncryptedPlayerPrefs.GetInt("GamePlayCount");

		audioSource.loop = true;

		playBGM = EncryptedPlayerPrefs.GetInt("PlayBGM");

		// A stored value other than 0 or 1 leaves the source's existing mute setting unchanged.
		if (playBGM == 0)
		{
			audioSource.mute = true;
		}
		else if (playBGM == 1)
		{
			audioSource.mute = false;
		}

		GPGSInitialize ();
		GPGSLogin ();
	}

	public void BGMChangeMute()
	{
		audioSource.mute = !audioSource.mute;
		if (audioSource.mute) 
		{
			EncryptedPlayerPrefs.SetInt ("PlayBGM", 0);
		}
		else if (!audioSource.mute)
		{
			EncryptedPlayerPrefs.SetInt ("PlayBGM", 1);
		}
	}

	public void PlayMusic()
	{
		audioSource.Play ();
	}

	void OnApplicationQuit()
	{
		EncryptedPlayerPrefs.SetInt ("GamePlayCount", gamePlayCount);
		EncryptedPlayerPrefs.SetInt ("LastTime", lastTime); 

	}

	void GPGSInitialize ()
	{
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
	}

	void GPGSLogin ()
	{
		Social.localUser.Authenticate((bool success) => {
		});
	}
}
