/*
 * A collectible that spins forever. When the player touches it and it is a gem, it adds a gem,
 * plays the gem sound and spawns a PlusOne effect.
 */
using UnityEngine;

public class Item : MonoBehaviour 
{
	GameManager gameManager;
	GameObject plusOne;
	GlobalSFXManager sfxManager;
	public string type;

	void Awake()
	{
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		sfxManager = GameObject.Find ("GlobalSFXManager").GetComponent<GlobalSFXManager> ();
		plusOne = (GameObject)Resources.Load ("Prefabs/Items/" + "PlusOne");
		iTween.RotateBy (gameObject, iTween.Hash ("looptype", "loop", "y", 360, "speed",12f ));
	}

	void OnTriggerEnter(Collider Obj)
	{
		if (Obj.CompareTag ("Player"))
		{
			if (this.type == "Gem") 
			{
				gameManager.AddGem ();
				sfxManager.PlayGem ();
				Instantiate(plusOne, gameObject.transform.position, plusOne.transform.rotation);
			}
 		}
		// This sits outside the player check, so any trigger contact hides the item.
		gameObject.SetActive (false);
	}
}
