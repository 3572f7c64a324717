using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop cell whose ownership is stored under "isActivated" + index as "YES" or "NO".
/// </summary>
public class CharacterCell : MonoBehaviour {

    CharacterManager characterManagerInfo;  // CharacterManager

    public int index;                       // 캐릭터 인덱스
    public int price;                       // 캐릭터 가격
    public string isActivated;              // 캐릭터가 활성화되었는가? (활성화 되어있지 않다면 isActivated는 "NO"	)
    public bool isSelected;                 // 캐릭터가 현재 선택되어있는가? CharacterCell 중 활성화된 것 중 오로지 하나만 isSelected가 true

    void Awake()
    {
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";
        // index must already be set before Awake because it forms the key. A stored value other
        // than "YES" leaves the cell as it is here.
        isActivated = EncryptedPlayerPrefs.GetString("isActivated"+index);
        if(isActivated == "YES")
        {
            Activated();
        }
        else if(isActivated == "NO")
        {
            
        }
        // CharacterManager.Start marks the current character after every Awake, so this reset
        // doesn't undo that mark.
        isSelected = false;
    }

    void Start()
    {
        characterManagerInfo = GameObject.Find("CharacterManager").GetComponent<CharacterManager>();

        // CharacterCell 버튼 클릭시 CharacterManager의 CharacterCellClick(this)를 실행한다(매개변수는 이 CharacterCell 오브젝트)
        gameObject.GetComponent<Button>().onClick.AddListener(() => { characterManagerInfo.CharacterCellClick(gameObject.GetComponent<CharacterCell>()); });
    }
    
    // Selected: 캐릭터가 선정되었을 때 표시를 바꾸고, 현재 캐릭터 인덱스값을 업데이트 한다.
    public void Selected()
    {
        Text UIText = gameObject.transform.Find("Text").gameObject.GetComponent<Text>();
        GameObject Lock = gameObject.transform.Find("Black").gameObject;

        // Selected hides the "Black" overlay and Activated shows it, so Black marks a cell that is
        // owned but not selected.
        isSelected = true;
        UIText.text = "SELECTED";
        UIText.alignment = TextAnchor.MiddleCenter;
        UIText.transform.Find("Tag").gameObject.SetActive(false);
        Lock.SetActive(false);
        // Storing the index here lets the choice survive the scene change.
        EncryptedPlayerPrefs.SetInt("CurrentCharacterIndex", index);
    }

    // 캐릭터가 활성화되면 isActivated를 "YES"로 바꾼다. isSelected는 false로
    // Lock을 보이지 않게 한다.
    public void Activated()
    {
        // Activated is also used to deselect the previously chosen cell. It clears isSelected and
        // shows Black again.
        Text UIText = gameObject.transform.Find("Text").gameObject.GetComponent<Text>();
        GameObject Lock = gameObject.transform.Find("Text").Find("Lock").gameObject;
        GameObject Black = gameObject.transform.Find("Black").gameObject;

        isActivated = "YES";
        isSelected = false;
        EncryptedPlayerPrefs.SetString("isActivated" + index, "YES");
        UIText.text = string.Empty;
        UIText.alignment = TextAnchor.MiddleCenter;
        UIText.transform.Find("Tag").gameObject.SetActive(false);
        Lock.SetActive(false);
        Black.SetActive(true);
    }
}
