/*
 * Plays its particle system whenever it is enabled and destroys its object after one particle
 * lifetime, read from startLifetime in Awake.
 */
using UnityEngine;

public class PlusOne : MonoBehaviour
{
	public float duration;
	public ParticleSystem particle;

	void Awake ()
	{
		particle = gameObject.GetComponent<ParticleSystem>();
		duration = particle.startLifetime;	
	}

	void OnEnable ()
	{
        particle.Play();
        Invoke("Return", duration);
	}

	void Return ()
	{
		Destroy (gameObject);
	}
}
