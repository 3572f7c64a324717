/*
 * Moves the camera rig: during play it eases toward a point offset from the player, and otherwise
 * it drifts diagonally at a fixed speed.
 */
using UnityEngine;

public class CameraCarrier : MonoBehaviour {

    GameManager gameManager;
    Transform playerTransform;
    Vector3 tempPos;
    float tempConstant;

    Transform cameraTransform;

	void Start () {
        playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        cameraTransform = gameObject.transform;
    }
	
	void Update () {
        if (gameManager.isGame)
        {
            // The lerp factor uses unscaled time, so the camera keeps following even when
            // Time.timeScale is changed. At 60 fps about 4% of the remaining gap closes each frame
            // (2.4 / 60).
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(playerTransform.position.x + 0.8f, 0, playerTransform.position.z - 0.8f), Time.unscaledDeltaTime * 2.4f);
        }
        else
        {
            cameraTransform.position = cameraTransform.position + new Vector3(-1f, 0, 1f) * Time.deltaTime;
        }
    }
}
