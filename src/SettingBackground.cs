/*
 * Animates the height of a settings panel's RectTransform between 0 and 580 using a small state
 * machine. The states are 0 for closed, 1 for open, 2 for opening and 3 for closing.
 * BackgroundActiveTrue and BackgroundActiveFalse only set the state, and Update runs the
 * animation. Each transition advances 9 units of progress per second, so it takes about 0.11
 * seconds.
 */
using UnityEngine;

public class SettingBackground : MonoBehaviour {

    private RectTransform settingBackgroundRect;
    public int settingState;

    private float tempConstant = 0f;

	void Start () {
        settingBackgroundRect = gameObject.GetComponent<RectTransform> ();
        // The panel starts collapsed: its width is kept and its height is set to 0.
        settingBackgroundRect.sizeDelta = new Vector2 (settingBackgroundRect.sizeDelta.x, 0);

        settingState = 0;
        tempConstant = 0f;
	}

	/// <summary>
	/// 세팅창 높이. 꺼지고 켜지기.
	/// </summary>
	void Update () {
        if (settingState == 2) {
            tempConstant += Time.deltaTime * 9f;
            settingBackgroundRect.sizeDelta = Vector2.Lerp (new Vector2 (settingBackgroundRect.sizeDelta.x , 0), new Vector2 (settingBackgroundRect.sizeDelta.x, 580), tempConstant);
            if (tempConstant > 1) {
                tempConstant = 0f;
                settingState = 1;
            }
        } else if (settingState == 3) {
            tempConstant += Time.deltaTime * 9f;
            // Runs the opening interpolation backwards. Vector2.Lerp clamps t, so once 1 -
            // tempConstant drops below 0 the height stays at 0. Progress carries over from a
            // half-done opening: at tempConstant 0.5 the height is 290 in both states, so the
            // panel closes from where it was.
            settingBackgroundRect.sizeDelta = Vector2.Lerp (new Vector2 (settingBackgroundRect.sizeDelta.x , 0), new Vector2 (settingBackgroundRect.sizeDelta.x, 580), 1-tempConstant);
            if (tempConstant > 1) {
                tempConstant = 0f;
                settingState = 0;
            }
        }
	}

    public void BackgroundActiveTrue(){
        settingState = 2;

    }

    public void BackgroundActiveFalse(){
        settingState = 3;
    }
}
