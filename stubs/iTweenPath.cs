// Replacement for the iTweenPath asset-store script: a named list of nodes that iTween.MoveTo follows.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	// Player writes nodes[0], [1] and [2] before each jump, so a path holds three nodes.
	public List<Vector3> nodes = new List<Vector3> { Vector3.zero, Vector3.zero, Vector3.zero };

	/// <summary>A copy of the current nodes of the live, enabled path of that name, or null.</summary>
	public static Vector3[] GetPath(string name)
	{
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy) continue;
			foreach (Component c in go.components)
				if (c is iTweenPath path && path && path.enabled && path.pathName == name) return path.nodes.ToArray();
		}
		return null;
	}
}
