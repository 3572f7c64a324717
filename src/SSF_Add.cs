/*
 * Creates SSFPrefab at the origin on Awake unless an object tagged SceneFader already exists.
 */
using UnityEngine;

public class SSF_Add : MonoBehaviour
{
	public GameObject	SSFPrefab;

	void Awake()
	{
		GameObject	sceneFader = GameObject.FindGameObjectWithTag("SceneFader");
		if( sceneFader == null )
		{
			Instantiate(SSFPrefab,Vector3.zero,Quaternion.identity);
		}
	}
}
