/*
 * Scrolls this plane's texture over time and, when the player leaves its trigger, asks
 * GameBackground to place the next plane. isMaking allows one such request per activation and is
 * cleared in OnEnable when the plane is recycled.
 */
using UnityEngine;

public class Background : MonoBehaviour {

    GameBackground gameBackground;

    public float speed_x;
    public float speed_z;
    Material objMaterial;               // 현재 BG_Plane의 material
    Transform backgroundTransform;

    public int index;
    bool isMaking;

    void Awake()
    {
        gameBackground = GameObject.Find("GameBackground").GetComponent<GameBackground>();
        objMaterial = gameObject.GetComponent<Renderer>().sharedMaterial;
        backgroundTransform = gameObject.transform;

        isMaking = false;
    }

    void FixedUpdate()
    {
        // The offset is the elapsed time multiplied by the speed, so the texture moves speed units
        // per second. Because this writes sharedMaterial, every renderer using that material
        // scrolls with it.
        float offset_x = Time.time * speed_x;
        float offset_z = Time.time * speed_z;
        objMaterial.mainTextureOffset = new Vector2(offset_x, offset_z);
    }

    private void OnEnable()
    {
        isMaking = false;
    }

    private void OnTriggerExit(Collider otherObj)
    {
        if (otherObj.CompareTag("Player") && !isMaking)
        {
            isMaking = true;
            gameBackground.MakeNextBackground();
        }
    }
}
