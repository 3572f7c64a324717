/*
 * Pulses the object's scale between 1 and 1.2 forever, with each tween's oncomplete starting the
 * opposite one. ignoretimescale keeps it running regardless of Time.timeScale.
 */
using UnityEngine;

public class JellyMove : MonoBehaviour
{
	void Start()
	{
		GetBigger ();
	}

	void GetBigger()
	{
		iTween.ScaleTo (gameObject, iTween.Hash("speed",1f, "scale", new Vector3(1.2f, 1.2f, 1.2f), "oncomplete", "GetSmaller", "ignoretimescale", true, "easetype", iTween.EaseType.linear));
	}

	void GetSmaller()
	{
		iTween.ScaleTo (gameObject, iTween.Hash("speed",1f, "scale", new Vector3(1f, 1f, 1f), "oncomplete", "GetBigger", "ignoretimescale", true, "easetype", iTween.EaseType.linear));
	}
}
