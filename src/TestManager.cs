/*
 * Each handler makes one AdsMediation call: a banner with the Default or Top placement, an
 * interstitial, or a rewarded video.
 */
using OFrameWork;
using UnityEngine;

public class TestManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    public void AdmobBannerBottom()
    {
        AdsMediation.Instance.ShowBanner("Default");
    }

    public void AdmobBannerTop()
    {
        AdsMediation.Instance.ShowBanner("Top");
    }

    public void AdmobInterstitial()
    {
        AdsMediation.Instance.ShowInterstitial("Default");
    }

    public void AdmobViedo()
    {
        // Passing a null callback means no reward is handled. The video handlers all make this
        // same call, as the interstitial handlers all make theirs.
        AdsMediation.Instance.ShowRewardedVideo("Default", null);
    }

    public void UnityInterstitial()
    {
        AdsMediation.Instance.ShowInterstitial("Default");
    }

    public void UnityViedo()
    {
        AdsMediation.Instance.ShowRewardedVideo("Default", null);
    }

    public void ShowInterstitial()
    {
        AdsMediation.Instance.ShowInterstitial("Default");
    }

    public void ShowViedo()
    {
        AdsMediation.Instance.ShowRewardedVideo("Default", null);
    }
}
