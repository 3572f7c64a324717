/*
 * Marks a record point: when the player touches it, it spawns the NewRecord effect at its position
 * and hides itself.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{
    GameObject effect;

	void Awake () {
        effect = (GameObject)Resources.Load("Prefabs/Effects/NewRecord");
	}

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            Instantiate(effect, gameObject.transform.position, effect.transform.rotation);
            gameObject.SetActive(false);
        }
    }
}
