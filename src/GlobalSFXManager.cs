/*
 * Holds one persistent sound-effect source that plays fixed clips as one-shots, each at its own
 * volume, and mirrors its mute state into the PlaySFX pref. Callers find it by object name and
 * call the Play methods. Muting the source silences every one-shot, because they all share this
 * source.
 */
using UnityEngine;

public class GlobalSFXManager : MonoBehaviour
{	
	public AudioSource audioSource;	
	public AudioClip ingameButtonClick;	
	public AudioClip ingame2JumpButtonClick;	
	public AudioClip ingameParalyze;	
	public AudioClip ingameBreakingBox;	
	public AudioClip ingameHighscore;	
	public AudioClip ingameGem;	
	public AudioClip ingameDiving;	
	public AudioClip ingameDeath;	

	public int playSFX;
	void Awake()
	{
		// Awake runs before this object's Start, so the keys are in place when PlaySFX is read.
		EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1","KEY_PLACEHOLDER_2","KEY_PLACEHOLDER_3","KEY_PLACEHOLDER_4","KEY_PLACEHOLDER_5" };	
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		playSFX = EncryptedPlayerPrefs.GetInt("PlaySFX");
		if (playSFX == 0)
		{
			audioSource.mute = true;
		}
		else if (playSFX == 1)
		{
			audioSource.mute = false;
		}
	}

	public void PlayButtonSFX()
	{
		// The second argument scales volume relative to the source, so 0.4 plays the click at 40
		// percent of the source volume.
		audioSource.PlayOneShot (ingameButtonClick, 0.4f);
	}

	public void Play2JumpSFX()
	{
		audioSource.PlayOneShot (ingame2JumpButtonClick, 0.8f);
	}

	public void PlayParalyzeSFX()
	{
		audioSource.PlayOneShot (ingameParalyze, 0.2f);
	}

	public void PlayBreakingBox()
	{
		audioSource.PlayOneShot (ingameBreakingBox, 0.15f);
	}

	public void PlayHighscore()
	{
		audioSource.PlayOneShot (ingameHighscore, 0.5f);
	}

	public void PlayGem()
	{
		audioSource.PlayOneShot (ingameGem, 1.0f);
	}

	public void PlayDiving()
	{
		audioSource.PlayOneShot (ingameDiving, 1.0f);
	}

	public void PlayDeath()
	{
		audioSource.PlayOneShot (ingameDeath, 0.15f);
	}

	public void SFXChangeMute()
	{
		audioSource.mute = !audioSource.mute;

		if (audioSource.mute)
		{
			EncryptedPlayerPrefs.SetInt ("PlaySFX", 0);
		}
		else if (!audioSource.mute)
		{
			EncryptedPlayerPrefs.SetInt ("PlaySFX", 1);
		}
	}
}
