/*
 * Hides the logo image instantly, fades it in over one second, and loops a scale tween from a
 * taller 1.2 height back to normal.
 */
using UnityEngine;
using UnityEngine.UI;

public class Logo : MonoBehaviour
{
	void Start () 
	{
		gameObject.GetComponent<Image> ().CrossFadeAlpha (0, 0, true);
		gameObject.GetComponent<Image> ().CrossFadeAlpha (1, 1, false);

		iTween.ScaleFrom (gameObject, iTween.Hash ("scale", new Vector3 (1.0f, 1.2f, 1.0f), "looptype", "loop", "time", 1.0f));
	}

	void Update () 
	{}
}
