/*
 * Controls the tile shop scene. Awake reads the gem count and the selected tile index from
 * EncryptedPlayerPrefs. Start marks that cell as selected, shows the gems, resets the time scale
 * and reports achievements. A click on a cell does one of three things: it buys an unbought cell,
 * selects a bought one, or starts the game from the one already selected. The gem count is kept in
 * a field and written back after each purchase.
 */
using UnityEngine;
/// <summary>
/// 타일 선택 화면 스크립트.
/// </summary>
public class TileManager : MonoBehaviour {
    UnityEngine.UI.Text gemText;

    int tileCellLength;
    int currentTileIndex;
    int currentGem;

	void Awake () {
        EncryptedPlayerPrefs.keys = new string[] {
            "KEY_PLACEHOLDER_1",
            "KEY_PLACEHOLDER_2",
            "KEY_PLACEHOLDER_3" ,
            "KEY_PLACEHOLDER_4",
            "KEY_PLACEHOLDER_5"
        };
        tileCellLength = EncryptedPlayerPrefs.GetInt ("TileCellLength");
        currentTileIndex = EncryptedPlayerPrefs.GetInt ("CurrentTileIndex");
        currentGem = EncryptedPlayerPrefs.GetInt ("CurrentGem");
    }

	void Start () {
        gemText = GameObject.Find ("Gem").GetComponent <UnityEngine.UI.Text>();
        // Cells are found by the name "TileCell" plus the index; for example, index 203 gives
        // "TileCell203". That name must exist in the scene, or Find returns null.
        GameObject.Find ("TileCell" + currentTileIndex).GetComponent <TileCell>().SendMessage ("Selected");

        gemText.text = currentGem.ToString();

        // Time.timeScale is global and carries over between scenes, so it is set back to 1 here.
        Time.timeScale = 1f;

        AchievementCheck();
	}

	void Update () {
        // On Android the back button arrives as KeyCode.Escape.
        if (Application.platform == RuntimePlatform.Android) {
            if (Input.GetKeyDown(KeyCode.Escape)){
                MainButtonClick ();
            }
        }
    }

    /// <summary>
    /// 메뉴 버튼 클릭 시 메인 화면으로 전환.
    /// </summary>
    public void MainButtonClick () {
        SimpleSceneFader.ChangeSceneWithFade("Main",0.5f);
    }

    /// <summary>
    /// 타일 구매 버튼 클릭.
    /// </summary>
    public void TileCellClick (TileCell tileCell) {
        
        // 타일 구매 안함.
        if (tileCell.isActivated == "NO") {

            // 보석이 가격보다 많으면
            if (currentGem >= tileCell.price) {

                // TileCell의 Activated 함수 호출. 
                tileCell.SendMessage("Activated");

                // 보석에서 가격만큼 제거하고 다시 PlayerPrefs에 저장.
                currentGem = currentGem - tileCell.price;
                // For example, 5000 gems and a price of 3000 leave 2000, which is saved and shown.
                // With fewer gems than the price, the click does nothing.
                EncryptedPlayerPrefs.SetInt ("CurrentGem", currentGem);
                gemText.text = currentGem.ToString();

                AchievementCheck();
            }

        }

        // 타일을 구매했지만 선택되진 않음.
        else if (tileCell.isActivated == "YES" && !tileCell.isSelected) {
            // 선택.
            tileCell.SendMessage("Selected");

            // 이전에 선택됬던 타일 비활성화.
            GameObject.Find("TileCell" + currentTileIndex).GetComponent <TileCell>().SendMessage("Activated");
            
            // The old cell must be found by currentTileIndex before this line. Updating the field
            // first would call Activated on the new cell and undo its selection.
            currentTileIndex = tileCell.index;
        }

        // 타일 선택까지 되어 있으면 다음 씬으로 넘어감.
        else if (tileCell.isActivated == "YES" && tileCell.isSelected) {
            // Clicking the cell that is already selected starts the game.
            SimpleSceneFader.ChangeSceneWithFade("Game", 0.5f);
        }
    }

    /// <summary>
    /// 구매한 타일 수에 따라 업적 달성.
    /// </summary>
    public void AchievementCheck () {
        int totalTile = 0;
        // Counts bought cells among indices 200 to 220 inclusive, which is 21 slots. Cells outside
        // that range are not counted.
        for (int i = 200; i < 220+1; i++) {
            if (EncryptedPlayerPrefs.GetString ("isActivated" + i) == "YES") {
                totalTile++;
            }
        }
        // Each threshold that is reached is reported at progress 100 on every call. For example,
        // 12 bought tiles report the 5-tile and 10-tile achievements.
        if (totalTile >= 5) {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress (GPGS.leaderclass.achievement_get_over_5_tiles, 100, (bool success) => {});
        }
        if (totalTile >= 10) {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress (GPGS.leaderclass.achievement_get_over_10_tiles, 100, (bool success) => {});
        }
        if (totalTile >= 15) {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress (GPGS.leaderclass.achievement_get_over_15_tiles, 100, (bool success) => {});
        }
        if (totalTile >= 20) {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress (GPGS.leaderclass.achievement_get_over_20_tiles, 100, (bool success) => {});
        }
    }
}
