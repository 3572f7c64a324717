/*
 * Moves the player along a short three-point arc on a carrier object and reacts to what it lands
 * on. MovePlayer builds the arc from the start-to-target offset and ignores calls while isMoving
 * is set. Landing on a tile, jellyfish or seashell clears that flag and calls
 * GameManager.AfterLanding; jellyfish and seashell also set a flag that changes the next move.
 * Touching background or an enemy spawns an effect, hides the player and calls GameOver after one
 * second.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class Player : MonoBehaviour 
{
	GameManager gameManager;
	GameObject playerCarrierObj;
	Transform playerTransform;
	Transform playerCarrierTransform;

	GameObject bloodEffectPrefab;
	GameObject drownEffectPrefab;

	GlobalSFXManager sfxManager;

	int effectIndex;
	iTweenPath path;

	public string deathBy;
	public Vector3 originLocalPos;

	public bool isParalyzed;
	public bool isSeashell;
	public bool isMoving;

	void Awake()
	{
		path = gameObject.GetComponent<iTweenPath> ();

		bloodEffectPrefab = (GameObject)Resources.Load ("Prefabs/Effects/" + "Blood");
		drownEffectPrefab = (GameObject)Resources.Load ("Prefabs/Effects/" + "Drown");

		sfxManager = GameObject.Find ("GlobalSFXManager").GetComponent<GlobalSFXManager> ();

		playerTransform = gameObject.transform;
		playerCarrierObj = GameObject.Find ("PlayerCarrier");
		playerCarrierTransform = playerCarrierObj.transform;
	}

	void Start()
	{
		gameManager = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameManager>();

		// Because the player is parented to the carrier, tweens move the carrier and the player
		// follows. originLocalPos is captured after this, so it is relative to the carrier.
		playerTransform.parent = playerCarrierTransform;

		isMoving = false;
		deathBy = null;
		isParalyzed = false;
		isSeashell = false;

		originLocalPos = playerTransform.localPosition;

		effectIndex = GameObject.Find ("GameBackground").GetComponent<GameBackground>().index;

		// Tints the drown effect by background index. Setting sharedMaterial changes the material
		// asset itself, so every renderer using it takes the colour. Indices outside 0 to 6 leave
		// the colour unchanged.
		switch (effectIndex) 
		{
		case 0:
			drownEffectPrefab.GetComponent<Renderer> ().sharedMaterial.color = new Color (6f / 255f, 186f / 255f, 227f / 255f);
			break;
		case 1:
			drownEffectPrefab.GetComponent<Renderer> ().sharedMaterial.color = new Color (11f / 255f, 228f / 255f, 234f / 255f);
			break;
		case 2:
			drownEffectPrefab.GetComponent<Renderer> ().sharedMaterial.color = new Color (91f / 255f, 191f / 255f, 255f / 255f);
			break;
		case 3:
			drownEffectPrefab.GetComponent<Renderer> ().sharedMaterial.color = new Color (6f / 255f, 180f / 255f, 188f / 255f);
			break;
		case 4:
			drownEffectPrefab.GetComponent<Renderer> ().sharedMaterial.color = new Color (37f / 255f, 151f / 255f, 225f / 255f);
			break;
		case 5:
			drownEffectPrefab.GetComponent<Renderer> ().sharedMaterial.color = new Color (235f / 255f, 184f / 255f, 255f / 255f);
			break;
		case 6:
			drownEffectPrefab.GetComponent<Renderer> ().sharedMaterial.color = new Color (236f / 255f, 200f / 255f, 255f / 255f);
			break;
		}
	}

	public void MovePlayer(Vector3 originPos, Vector3 nextPos)
	{
		if (isMoving == false) 
		{
			// A paralyzed player spends this call shaking in place instead of moving. The flag is
			// then cleared, so the next call moves normally.
			if (isParalyzed == true) 
			{
				isParalyzed = false;
				iTween.ShakeScale (playerCarrierObj, iTween.Hash ("amount", new Vector3 (1.5f, 0f, 1.5f), "time", 0.055f));
			} 

			else 
			{
				if (isSeashell == true) 
				{
					isMoving = true;
					isSeashell = false;
					path.nodes [0] = playerCarrierTransform.position;
					// The midpoint sits halfway along the offset and 1.0 up, higher than the
					// normal 0.4. For example, a carrier at (5,0,3) moving from (0,0,0) to (2,0,0)
					// gives the nodes (5,0,3), (6,1,3) and (7,0,3).
					path.nodes [1] = path.nodes [0] + new Vector3 ((nextPos.x - originPos.x) * 0.5f, 1.0f, (nextPos.z - originPos.z) * 0.5f);
					path.nodes [2] = path.nodes [0] + new Vector3 ((nextPos.x - originPos.x), 0, (nextPos.z - originPos.z));
					// Turning toward the landing node before the tween starts points the player
					// along the jump.
					playerCarrierTransform.LookAt (path.nodes [2]);
					iTween.MoveTo (playerCarrierObj, iTween.Hash ("path", iTweenPath.GetPath ("Path_Player"), "easeType", iTween.EaseType.easeOutCubic, "time", 0.08f));
					System.GC.Collect ();
				} 
				else 
				{
					isMoving = true;
					path.nodes [0] = playerCarrierTransform.position;
					path.nodes [1] = path.nodes [0] + new Vector3 ((nextPos.x - originPos.x) * 0.5f, 0.4f, (nextPos.z - originPos.z) * 0.5f);
					path.nodes [2] = path.nodes [0] + new Vector3 ((nextPos.x - originPos.x), 0, (nextPos.z - originPos.z));
					playerCarrierTransform.LookAt (path.nodes [2]);
					// The normal hop takes 0.062 s, against 0.08 s for the seashell jump.
					iTween.MoveTo (playerCarrierObj, iTween.Hash ("path", iTweenPath.GetPath ("Path_Player"), "easeType", iTween.EaseType.easeOutCubic, "time", 0.062f));
				}
			}
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if(col.collider.CompareTag("Background")) 
		{
			// deathBy is null only on the first fatal contact, so the effect and the delayed
			// GameOver fire once. The sound, the achievement report and the hiding run on every
			// such contact.
			if (deathBy == null) 
			{
				Instantiate (drownEffectPrefab, gameObject.transform.position, drownEffectPrefab.transform.rotation);
				Invoke ("GameOver", 1.0f);
			}
			deathBy = "Drown";
			sfxManager.PlayDiving();

			// Reports the achievement at 100 percent; the callback ignores the result.
			PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_DROWNING_ID", 100.0, (bool success) => {});
			gameObject.GetComponent<Renderer> ().enabled = false;
		}

		else if (col.collider.CompareTag ("Tile")) 
		{
			// Clearing isMoving is what lets the next MovePlayer call run. AfterLanding receives
			// true only for seashell landings.
			isMoving = false;
			gameManager.AfterLanding (false);
		} 

		else if (col.collider.CompareTag ("Enemy")) 
		{
			if (deathBy == null) 
			{
				Instantiate (bloodEffectPrefab, gameObject.transform.position, bloodEffectPrefab.transform.rotation);
				Invoke ("GameOver", 1.0f);
			}
			deathBy = "Shark";
			sfxManager.PlayDeath ();

			PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_DEATH_ID", 100.0, (bool success) => {});
			gameObject.GetComponent<Renderer> ().enabled = false;
		}

		else if (col.collider.CompareTag ("Jellyfish")) 
		{
			isMoving = false;
			isParalyzed = true;
			gameManager.AfterLanding (false);
		}

		else if (col.collider.CompareTag ("Seashell")) 
		{
			isMoving = false;
			isSeashell = true;
			gameManager.AfterLanding (true);
		}
	}

	void GameOver()
	{
		gameManager.GameOver ();
	}
}
