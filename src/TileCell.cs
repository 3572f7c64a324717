/*
 * Runs one cell in the tile shop. The bought state is stored as the string "YES" under
 * "isActivated" plus the cell's index. Awake restores the bought look, and Start wires the button
 * to TileManager.TileCellClick. Selected and Activated change the cell's UI and save the result.
 * TileManager calls them by SendMessage to select a cell, buy it, or return a previously selected
 * cell to plain bought.
 */
using UnityEngine;

/// <summary>
/// 타일 구매 화면 타일 칸 오브젝트.
/// </summary>
public class TileCell : MonoBehaviour {

    TileManager tileManagerInfo;

    public int index;

    /// <summary>
    /// 가격.
    /// </summary>
    public int price;

    /// <summary>
    /// 구매됬는지 여부.
    /// </summary>
    public string isActivated;

    /// <summary>
    /// 타일이 선택됬는지 여부.
    /// </summary>
    public bool isSelected;

    void Awake () {
        // The keys are assigned before the GetString below, because Awake can run before any other
        // script sets them.
        EncryptedPlayerPrefs.keys = new string[] {
            "KEY_PLACEHOLDER_1",
            "KEY_PLACEHOLDER_2",
            "KEY_PLACEHOLDER_3",
            "KEY_PLACEHOLDER_4",
            "KEY_PLACEHOLDER_5"
        };

        // Only the exact value "YES" restores the bought look. TileManager can only buy a cell
        // whose value is "NO", so any other value matches none of its click branches.
        isActivated = EncryptedPlayerPrefs.GetString ("isActivated" + index);
        if (isActivated == "YES") {
            Activated ();
        }

        isSelected = false;
        
    }

    /// <summary>
    /// 구매 버튼.
    /// </summary>
    void Start () {
        tileManagerInfo = GameObject.Find ("TileManager").GetComponent <TileManager> ();

        // The listener passes this cell, so one TileManager method handles every cell.
        gameObject.GetComponent <UnityEngine.UI.Button> ().onClick.AddListener (
            delegate {
                tileManagerInfo.TileCellClick (gameObject.GetComponent <TileCell> ());
            });
    }

    /// <summary>
    /// 타일 선택.
    /// </summary>
    public void Selected () {
        UnityEngine.UI.Text text = gameObject.transform.Find ("Text").gameObject.GetComponent <UnityEngine.UI.Text>();
        GameObject black = gameObject.transform.Find ("Black").gameObject;
       
        isSelected = true;
        text.text = "SELECTED";
        text.alignment = TextAnchor.MiddleCenter;
        text.transform.Find ("Tag").gameObject.SetActive (false);
        black.SetActive (false);
       
        // Saving the index lets TileManager reselect this cell the next time the shop loads.
        EncryptedPlayerPrefs.SetInt ("CurrentTileIndex", index);
    }

    /// <summary>
    /// 타일 구매.
    /// </summary>
    public void Activated () {
        UnityEngine.UI.Text text = gameObject.transform.Find ("Text").gameObject.GetComponent <UnityEngine.UI.Text>();
        GameObject lockImage = gameObject.transform.Find ("Text").Find ("Lock").gameObject;
        GameObject black = gameObject.transform.Find ("Black").gameObject;

        // Also serves to deselect: it clears isSelected and shows the Black overlay that Selected
        // hides.
        isActivated = "YES";
        isSelected = false;
        EncryptedPlayerPrefs.SetString ("isActivated" + index, "YES");
        text.text = string.Empty;
        text.alignment = TextAnchor.MiddleCenter;
        text.transform.Find ("Tag").gameObject.SetActive (false);
        lockImage.SetActive (false);
        black.SetActive (true);
    }
}
