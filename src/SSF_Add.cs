using UnityEngine;

public class SSF_Add : MonoBehaviour
{
	public GameObject	SSFPrefab;

	void Awake()
	{
		GameObject	sceneFader = GameObject.FindGameObjectWithTag("SceneFader");
		if( sceneFader == null )
		{
			Instantiate(SSFPrefab,new Vector3(0,0,0),Quaternion.identity);
		}
	}
}
