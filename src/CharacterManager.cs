/*
 * Runs the character selection screen. It loads the gem count and the selected index from
 * EncryptedPlayerPrefs and marks the selected cell, then handles cell clicks by buying, selecting
 * or starting the game. A purchase saves the reduced gem total at once and re-checks the Play
 * Games achievements, which count unlocked characters. The Android back key returns to the Main
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using System.Text;

public class CharacterManager : MonoBehaviour {
    Text gemText;                                           // Gem 표시 텍스트
    int characterCellLength;                                // 캐릭터셀 길이를 받아옴
    int currentCharacterIndex;                              // 현재 캐릭터 인덱스 받아옴 
    int currentGem;                                         // 현재 재화 저장



    private void Awake() {
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";
        characterCellLength = EncryptedPlayerPrefs.GetInt("CharacterCellLength");
        currentCharacterIndex = EncryptedPlayerPrefs.GetInt("CurrentCharacterIndex");
        currentGem = EncryptedPlayerPrefs.GetInt("CurrentGem");
    }
    void Start()
    {
        gemText = GameObject.Find("Gem").GetComponent<Text>();

        // CharacterManager에서 CurrentCharacterIndex를 통해 캐릭터셀을 찾아내 Selected 메소드 실행
        GameObject.Find("CharacterCell" + currentCharacterIndex).GetComponent<CharacterCell>().SendMessage("Selected");
        gemText.text = currentGem.ToString();
        
        // Sets normal time speed so this screen runs at full rate even if an earlier scene paused
        // or slowed time.
        Time.timeScale = 1;

        // The achievement check also runs on entry, not only after purchases.
        AchievementCheck();
    }

    // 백버튼 클릭시 Main Scene으로 이동
    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the back button arrives as KeyCode.Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
                MainButtonClick();
        }
    }

    public void MainButtonClick()
    {
        SimpleSceneFader.ChangeSceneWithFade("Main", 0.5f);
    }

    // CharacterCell Button을 클릭했을 때 실행되는 작업
    // 1. 클릭된 CharacterCell이 활성화되어 있지 않고, 현재 재화가 캐릭터셀의 가격보다 많을 때 해당 셀 활성화시키고, CurrentGem 감소
    // 2. 클릭된 CharacterCell이 활성화되어있지만 선택되어있지 않을 때 해당 셀을 선택하고, 원래 선택되어 있던 CharacterCell의 isSelected를 false로
    // 3. 클릭된 CharacterCell이 활성화되어있고 선택되어 있을 때 '게임씬'으로 이동
    public void CharacterCellClick(CharacterCell characterCell)
    {
        // isActivated is compared as a string. A value that is neither "NO" nor "YES" matches no
        // branch, so the click does nothing.
        if(characterCell.isActivated == "NO")
        {
            // An equal amount is enough: with 100 gems and a price of 100 the cell unlocks and
            // gems drop to 0.
            if(currentGem >= characterCell.price)
            {
                characterCell.SendMessage("Activated");
                currentGem = currentGem - characterCell.price;
                // The new total is saved right away, so leaving the scene cannot undo the
                // purchase.
                EncryptedPlayerPrefs.SetInt("CurrentGem", currentGem);
                gemText.text = currentGem.ToString();
                AchievementCheck();
            }
            else
            {

            }
        }
        else if(characterCell.isActivated == "YES" && characterCell.isSelected == false)
        {
            // The clicked cell is selected first, then Activated runs again on the previously
            // selected cell, which clears its SELECTED label and isSelected. currentCharacterIndex
            // is updated last because the lookup on the next line needs the old index.
            characterCell.SendMessage("Selected");
            GameObject.Find("CharacterCell" + currentCharacterIndex).GetComponent<CharacterCell>().SendMessage("Activated");
            currentCharacterIndex = characterCell.index;
        }
        else if(characterCell.isActivated == "YES" && characterCell.isSelected == true)
        {
            // A second click on the already selected cell starts the game.
            SimpleSceneFader.ChangeSceneWithFade("Game", 0.5f);
        }
    }

    public void AchievementCheck()
    {
        int count = 0;
        // Counts unlocked characters with indices 100 through 121, which is 22 slots; cells
        // outside that range are not counted.
        for (int k = 100; k < 122; k++)
        {
            if (EncryptedPlayerPrefs.GetString("isActivated" + k) == "YES")
            {
                count++;
            }
        }

        // The thresholds add up: with 12 unlocked, the 5 and 10 achievements are reported at 100
        // and the 15 and 20 ones are not. Each call reports again, including achievements already
        // earned, and the empty callbacks ignore the result.
        if (count >= 5)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_5", 100, (bool success) => {
            });
        }
        if (count >= 10)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_10", 100, (bool success) => {
            });
        }
        if (count >= 15)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_15", 100, (bool success) => {
            });
        }
        if (count >= 20)
        {
            PlayGamesPlatform.Instance.ReportProgress("ACHIEVEMENT_ID_PLACEHOLDER_20", 100, (bool success) => {
            });
        }
    }
}
