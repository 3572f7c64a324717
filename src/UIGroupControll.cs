using UnityEngine;
using System.Collections;

/// <summary>
/// 타일선택 화면에 타일 UIGroup 관리.
/// </summary>
public class UIGroupControll : MonoBehaviour {

    CanvasGroup canvasGroup;
    public bool isAlways;

    void Awake () {
        canvasGroup = gameObject.GetComponent <CanvasGroup> ();
    }

    void Start () {
        // 이 스크립트를 가진 UIGroup은 항상 활성화 되어 있음.
        if (isAlways) {   
            // Groups marked isAlways fade in as soon as the screen starts.
            FadeIn ();
        }
    }

    /// <summary>
    /// alpha 감소
    /// </summary>
    public void FadeOut () {
        // Stopping all coroutines first keeps a fade-in and a fade-out from running against each
        // other.
        StopAllCoroutines();
        StartCoroutine(DoFadeOut());  
    }

    /// <summary>
    /// alpha 증가
    /// </summary>
    public void FadeIn () {
        StopAllCoroutines();
        StartCoroutine(DoFadeIn());
    }

    /// <summary>
    /// alpha가 0보다 크면 감소.
    /// </summary>
    private IEnumerator DoFadeOut() {
        while (canvasGroup.alpha > 0.0f) {
            // At 9 per second, a full fade takes about 0.11 s.
            canvasGroup.alpha -= Time.deltaTime*9f;
            yield return null;
        }
       
        // Interactable changes only after the fade completes, so a group fading out still takes
        // input until alpha reaches 0.
        canvasGroup.interactable = false;
        yield return null;
    }

    /// <summary>
    /// alpha가 1보다 작으면 증가.
    /// </summary>
    private IEnumerator DoFadeIn() {
        while (canvasGroup.alpha < 1.0f) {
            canvasGroup.alpha += Time.deltaTime*9f;
            yield return null;
        }

        canvasGroup.interactable = true;
        yield return null;
    }
}
