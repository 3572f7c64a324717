/*
 * Plays the high-score sound as soon as it starts and destroys its own object two seconds later.
 */
using UnityEngine;

public class NewRecord : MonoBehaviour
{
	GlobalSFXManager sfxManager;

	void Start()
	{
		sfxManager = GameObject.Find ("GlobalSFXManager").GetComponent<GlobalSFXManager> ();
		sfxManager.PlayHighscore ();
		Invoke ("delete", 2.0f);
	}

	void delete()
	{
		Destroy (gameObject);
	}
}
