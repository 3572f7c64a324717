using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Banner and interstitial ads, used only while the encrypted "AD" value is 1.
/// </summary>
public class Admob : MonoBehaviour
{
    private BannerView adBannerView;                         // 배너 광고 뷰를 관리하는 변수
    private InterstitialAd interstitial;                     // 전면 광고 뷰를 관리하는 변수

    // Use this for initialization
    void Start ()
    {
        EncryptedPlayerPrefs.keys = new string[5];
        EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
        EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
        EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
        EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
        EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4";
        // Kept across scene loads so the ad objects created here stay alive.
        DontDestroyOnLoad(this.gameObject);
        // Both ad objects are created only here, and only when AD is 1 at startup.
        if (EncryptedPlayerPrefs.GetInt("AD") == 1) {
            //AdRequest는 광고 요청을 위한 정보들을 내포한 변수
            AdRequest.Builder builder = new AdRequest.Builder();
            //AdRequest.Builder클래스의 Build()메서드는 Instance변수에 정보를 반환하는 기능을 가진다.
            AdRequest request = builder.Build();

            // 사이즈+위치를 정하고 배너 광고 객체 생성
            adBannerView = new BannerView("YOUR_BANNER_AD_UNIT_ID",
                                                    AdSize.SmartBanner, AdPosition.Bottom);
            
            // 광고를 로드
            adBannerView.LoadAd(request);

            // Initialize an InterstitialAd.
            interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
            interstitial.LoadAd(request);
            DoBannerAD();
        }
    }

    // 배너 광고를 보인다.
    void DoBannerAD() {
        if (EncryptedPlayerPrefs.GetInt("AD") == 1) {
            adBannerView.Show();
        }
    }

    // 전면 광고. 광고를 보여주면 LoadAD를 0으로 설정한다.
    public void DoFullScreenAD() {
        if (EncryptedPlayerPrefs.GetInt("AD") == 1) {
            AdRequest.Builder builder = new AdRequest.Builder();            //AdRequest는 광고 요청을 위한 정보를 담는 클래스
            AdRequest request = builder.Build();                            //AdRequest.Builder클래스의 Build()메서드는 Instance변수에 정보를 반환하는 기능을 가진다.

            // The ad loaded since Start or the last call is shown. If none has loaded yet,
            // nothing is shown and LoadAD keeps its value.
            if (interstitial.IsLoaded()) {
                interstitial.Show(); // Show()를 통해 전면광고를 띄운다.
                EncryptedPlayerPrefs.SetInt("LoadAD", 0);
            }

            interstitial.LoadAd(request);// 다음에 보여줄 광고를 로드
        }
    }

    /// <summary>
    /// Hide and then Destroy release the banner. This class never builds it again.
    /// </summary>
    public void StopBannerAD()
    {
        adBannerView.Hide();
        adBannerView.Destroy();
    }
}
