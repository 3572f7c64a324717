/*
 * Destroys this particle effect's object once its start lifetime has passed.
 */
using UnityEngine;

public class Effects : MonoBehaviour {

    public float duration;

    void Start () {
        duration = gameObject.GetComponent<ParticleSystem>().startLifetime;
        Destroy(gameObject, duration);
    }
}
