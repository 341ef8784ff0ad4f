using UnityEngine;

/// <summary>
/// What the game asks of its ads: one call per ad type and location.
/// </summary>
public interface IAdsApater
{
    void Initialize();
    bool IsInitialize();
    Vector2 GetBannerAdsSize();
    void RequestBanner(string location = "Default");
    void RequestInterstital(string location = "Default");
    void RequestRewardedVideo(string location = "Default");
    void ShowBanner(string location = "Default");
    void HideBanner(string location = "Default");
    void ShowInterstitial(string location = "Default");
    void ShowRewardedVideo(string location = "Default", RewardedVideoCallback rewardCallback = null);
    bool IsBannerReady(string location = "Default");
    bool IsInterstitialReady(string location = "Default");
    bool IsRewardedVideoReady(string location = "Default");
}
