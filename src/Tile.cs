/*
 * Handles a pooled platform tile. Awake creates a hidden item child 0.6 units above the tile, and
 * each activation shows that item with a 20% chance. When an object tagged Enemy hits the tile, it
 * leaves GameManager's currentTilesList, and the break effect with the same index from the pool
 * for its type is moved onto it. The tile is then parked at (index*2, 100, 0) and deactivated.
 * When the Player leaves contact, the tile's scale shakes with a size that depends on its type.
 */
using UnityEngine;

/// <summary>
/// 타일 오브젝트. 상어와 충돌하면 파괴.
/// </summary>
public class Tile : MonoBehaviour {

    GameManager gameManager;

    /// <summary>
    /// 타일 위에 생성되는 아이템.
    /// </summary>
    public GameObject itemPrefab;

    GameObject instance;
    GameObject instanceEffect;

    public int index;

    /// <summary>
    /// 타일 종류. 타일,조개껍데기,해파리 모양.
    /// </summary>
    public string typeOfTile;

    void Awake () {
        gameManager = GameObject.FindGameObjectWithTag ("GameController").GetComponent <GameManager> ();
        // The item is parented to the tile, so it moves and is reused along with the tile.
        instance = Instantiate (itemPrefab, gameObject.transform.position + new Vector3 (0,0.6f,0), itemPrefab.transform.rotation);
        instance.transform.parent = gameObject.transform;
        instance.SetActive (false);
    }

    /// <summary>
    /// 활성화될 때 랜덤하게 아이템 표시.
    /// </summary>
    public void OnEnable () {
        // The roll is skipped for index 0, outside a game, or when isNextSeashell is set. In those
        // cases the flag is cleared and the item keeps the visibility it had before.
        if (index != 0 && gameManager.isGame && !gameManager.isNextSeashell) {
            // Random.Range on floats returns a value from 0 to 1, so values below 0.2 show the
            // item about one time in five.
            float random = Random.Range (0f,1f);
            if (random < 0.2f) {
                instance.SetActive (true);
            }
            else 
                instance.SetActive (false);
        }
        else 
            gameManager.isNextSeashell = false;
    }

    void OnCollisionEnter (Collision col) {

        // 상어와 충돌하면 파괴.
        if (col.collider.CompareTag ("Enemy")) {

            // typeOfTile must exactly equal "Tile", "Seashell" or "Jellyfish". Any other value
            // ignores the hit.
            if (typeOfTile == "Tile") {

                // 타일 파괴되면 현재 타일 리스트에서 제거.
                gameManager.currentTilesList.Remove (gameObject);

                // 이펙트 이동
                instanceEffect = gameManager.tileBreakEffectPool [index];
                instanceEffect.SetActive (true);
                instanceEffect.transform.position = gameObject.transform.position;

                // 타일 이동.
                gameObject.transform.position = new Vector3 (index * 2, 100f, 0);
                gameObject.SetActive (false);
            }

            else if (typeOfTile == "Seashell") {
                gameManager.currentTilesList.Remove (gameObject);
 
                instanceEffect = gameManager.seashellBreakEffectPool [index];
                instanceEffect.SetActive (true);
                instanceEffect.transform.position = gameObject.transform.position;

                gameObject.transform.position = new Vector3 (index * 2, 100f, 0);
                gameObject.SetActive (false);
            }

            else if (typeOfTile == "Jellyfish") {
                gameManager.currentTilesList.Remove (gameObject);
 
                instanceEffect = gameManager.jellyfishBreakEffectPool [index];
                instanceEffect.SetActive (true);
                instanceEffect.transform.position = gameObject.transform.position;

                gameObject.transform.position = new Vector3 (index * 2, 100f, 0);
                gameObject.SetActive (false);
            }


        }
    }

    //플레이어와 충돌하면 진동 효과.
    void OnCollisionExit (Collision col) {
        if (col.collider.CompareTag ("Player")) {

            if (typeOfTile == "Tile") {
                // Seashells shake harder and longer (0.7 for 0.5 s) than tiles and jellyfish (0.2
                // for 0.1 s).
                iTween.ShakeScale(gameObject, iTween.Hash("amount", Vector3.down*0.2f, "time", 0.1f));
            }
            else if (typeOfTile == "Seashell") {
                iTween.ShakeScale(gameObject, iTween.Hash("amount", Vector3.down*0.7f, "time", 0.5f));
            }
            else if (typeOfTile == "Jellyfish") {
                iTween.ShakeScale(gameObject, iTween.Hash("amount", Vector3.down*0.2f, "time", 0.1f));
            }
        }
    }
}
