// Replacement for the SimpleSceneFader asset-store script: the fader prefab's component, which fades over unscaled time and then loads the scene.
using UnityEngine;
using UnityEngine.SceneManagement;

public class SimpleSceneFader : MonoBehaviour
{
	public float alpha;      // 0 clear, 1 fully faded out
	string scene;            // the scene to load when the fade ends; null when not fading
	float seconds;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>Fades the tagged fader ("SceneFader") over that many unscaled seconds, then loads the
	/// scene; a later call restarts the fade towards its own scene. Without a fader, loads at once.</summary>
	public static void ChangeSceneWithFade(string scene, float seconds)
	{
		GameObject go = GameObject.FindGameObjectWithTag("SceneFader");
		SimpleSceneFader fader = go != null ? go.GetComponent<SimpleSceneFader>() : null;
		if (fader == null)
		{
			SceneManager.LoadScene(scene);
			return;
		}
		fader.scene = scene;
		fader.seconds = seconds;
		fader.alpha = 0f;
	}

	void Update()
	{
		if (scene == null) return;
		alpha = seconds > 0f ? System.Math.Min(alpha + Time.unscaledDeltaTime / seconds, 1f) : 1f;
		if (alpha < 1f) return;
		string next = scene;
		scene = null;
		alpha = 0f;
		SceneManager.LoadScene(next);
	}
}
