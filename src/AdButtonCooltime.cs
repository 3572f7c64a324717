using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gem reward button that stays greyed out until maxCooltime seconds have passed since
/// BGMManager.lastTime.
/// </summary>
public class AdButtonCooltime : MonoBehaviour {

    int lastTime;             // 마지막으로 무료 가챠를 돌린 시간(unix로 받음)
    Text cooltimeText;          // 현재 쿨타임(text 형식)
    Button AdButton;            // 광고보고 가챠 버튼 AdButton
    Image AdButtonImage;        // AdButton의 Image 컴포넌트
    float cooltime;             // 현재 쿨타임
    float maxCooltime;          // 최대 쿨타임
    public bool isDisable;          // AdButton을 누를 수 있는가? 
    public GameManager gameManager;
    public GlobalBGMManager BGMManager;
    

    // Use this for initialization
    void Start () {
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        cooltimeText = GameObject.Find("Cooltime").GetComponent<Text>();   // 쿨타임 시간을 표시하는 텍스트 컴포넌트
        BGMManager = GameObject.Find("GlobalBGMManager").GetComponent<GlobalBGMManager>();
        AdButton = gameObject.GetComponent<Button>();                       // AdButton 버튼 컴포넌트
        AdButtonImage = gameObject.GetComponent<Image>();                   // AdButton의 Image 컴포넌트
        // ResetTimer reads BGMManager, so it must run after BGMManager is found above.
        ResetTimer();
        maxCooltime = 900;                                                  // 쿨타임을 15분로 설정
        cooltime = maxCooltime;
    }
	
	void Update () {
        // currentTime is whole seconds from a fixed local epoch, so lastTime must be counted from
        // the same epoch for the difference to mean anything.
        System.DateTime Jan1st2016 = (new System.DateTime(2016, 1, 1, 0, 0, 0)).ToLocalTime();   // 2016년 1월 1일 00시 00분 00초
        System.DateTime dateTime = (System.DateTime.Now).ToLocalTime();                      // 현재 시간
        System.TimeSpan TimeIsPassed = dateTime - Jan1st2016;                                   // 현재시간 - 2016년 1월 1일 00:00:00 = 경과 시간
        int currentTime = (int)TimeIsPassed.TotalSeconds;                                       // 경과 시간을 초 단위 정수형태로 바꿔줌

        if (currentTime - lastTime < maxCooltime)   // 쿨타임이 초단위로 표현됨
        {
            isDisable = true;
            AdButtonImage.color = new Color(0.3f, 0.3f, 0.3f);             // 쿨타임 중일때 색을 회색으로
            // Remaining seconds are shown as mm:ss. For example, cooltime 900 with 125 seconds
            // elapsed leaves 775, shown as "12:55".
            cooltimeText.text = (((int)(cooltime - (currentTime - lastTime)) / 60) % 60).ToString("00") + ":" + (((int)(cooltime - (currentTime - lastTime))) % 60).ToString("00");     // 00:00 이런 식으로 표시
        }
        else if (currentTime - lastTime >= maxCooltime)
        {
            isDisable = false;
            AdButtonImage.color = Color.white;     // 버튼 색깔을 원래대로
            cooltimeText.text = "Gem +50";                                       // "Gem +50" 이라고 표시
            // This runs every frame for as long as the button is ready.
            gameManager.AdCautionOn();                                                      // 광고보고 드린다! 텍스트 띄워줌                                              
        }
    }

    // 마지막 Free 가챠를 돌린 시간을 ResetTime으로
    public void ResetTimer() {
        lastTime = BGMManager.lastTime;
    }
}
