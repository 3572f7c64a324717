/*
 * Hides this decoration when a tile, seashell or jellyfish enters its trigger, so it doesn't draw
 * over them. Re-enabling the object shows it again.
 */
using UnityEngine;

public class BackgroundObj : MonoBehaviour {

    Renderer bgObjRenderer;

    private void Awake()
    {
        bgObjRenderer = gameObject.GetComponent<Renderer>();
    }

    private void OnEnable()
    {
        bgObjRenderer.enabled = true;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Tile" || col.tag == "Seashell" || col.tag == "Jellyfish")
        {
            bgObjRenderer.enabled = false;
        }
    }
}
