/*
 * Shows the right or left tutorial hint each frame according to GameManager.tutorial. Steps 1 and
 * 2 show the right side, steps 3 and 4 show the left, and step 5 hides both and ends the tutorial.
 */
using UnityEngine;

public class Navigator : MonoBehaviour
{
	GameManager gameManager;
	GameObject rightSide;
	GameObject leftSide;

	void Awake()
	{
		EncryptedPlayerPrefs.keys = new string[] { "KEY_PLACEHOLDER_1","KEY_PLACEHOLDER_2","KEY_PLACEHOLDER_3","KEY_PLACEHOLDER_4","KEY_PLACEHOLDER_5" };
		rightSide = gameObject.transform.Find ("RightSide").gameObject;
		leftSide = gameObject.transform.Find ("LeftSide").gameObject;

		rightSide.SetActive (false);
		leftSide.SetActive (false);
	}

	void Start()
	{
		gameManager = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameManager>();
	}

	void Update()
	{
		// Step 0 leaves both hints as they are; because Awake hid them, nothing shows until a step
		// begins.
		switch (gameManager.tutorial)
		{
		case 0:
			break;
		case 1:
			rightSide.SetActive (true);
			leftSide.SetActive (false);
			break;
		case 2:
			rightSide.SetActive (true);
			leftSide.SetActive (false);
			break;
		case 3:
			rightSide.SetActive (false);
			leftSide.SetActive (true);
			break;
		case 4:
			rightSide.SetActive (false);
			leftSide.SetActive (true);
			break;
		case 5:
			rightSide.SetActive (false);
			leftSide.SetActive (false);
			// Writing 0 to both the field and the saved Tutorial pref means this case runs once,
			// and the switch then idles at case 0.
			gameManager.tutorial = 0;		
			EncryptedPlayerPrefs.SetInt ("Tutorial",0);
			break;
		}
	}
}
