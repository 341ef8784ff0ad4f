/*
 * Checks how AdsMediation picks and gates ads. Each test loads the scene, sometimes with a setting
 * such as Configure.GuideLevel=0, drives it with Do commands, and reads what was shown from
 * ShowAdPlacementContent.Shown and Advertisement.Banner.Showing. Extra providers are added as
 * components on the mediation object: interstitials go into ListAdsConfig[1] and banners into
 * ListAdsConfig[0], so a test can set their placement, location, weight or size directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Monetization;
using Xunit;

public class AdsTest : SceneTest
{
    /// <summary>
    /// This banner provider reports whatever size the test gives it, so GetBannerAdsSize can be
    /// checked against known sizes.
    /// </summary>
    private class SizedBanner : AdsBase
    {
        public Vector2 Size;

        public override Vector2 GetBannerSize()
        {
            return Size;
        }
    }

    private static UnityAdsInterstitial Provider(string placement, string location, int weight = 0)
    {
        UnityAdsInterstitial ads = AdsMediation.Instance.gameObject.AddComponent<UnityAdsInterstitial>();
        ads.placementId = placement;
        ads.AdsLocation = location;
        ads.Weight = weight;
        AdsMediation.Instance.ListAdsConfig[1].ListAds.Add(ads);
        return ads;
    }

    [Fact]
    public void ProvidersShowInTurnWrappingRoundAndOnlyAtTheirLocation()
    {
        Load("Configure.GuideLevel=0");
        Provider("video2", "Default");
        Provider("video3", "Top");
        // Rotation resumes after index 1, so video2 comes first. video3 sits at Top, so the second
        // default call passes it and wraps round to video, and only the call at Top shows video3.
        AdsMediation.Instance.ListAdsConfig[1].LastShowIndex = 1;

        Do("TestManager.ShowInterstitial", "TestManager.UnityInterstitial", "AdsMediation.ShowInterstitial Top");
        Assert.Equal(new[] { "video2", "video", "video3" }, ShowAdPlacementContent.Shown);
    }

    [Fact]
    public void WeightOrderShowsTheHeaviestProviderEachTime()
    {
        Load("Configure.GuideLevel=0");
        Provider("light", "Default", 1);
        Provider("heavy", "Default", 5);
        AdsMediation.Instance.ListAdsConfig[1].ShowType = AdsShowType.Weight;

        Do("AdsMediation.Initialize", "TestManager.ShowInterstitial", "TestManager.ShowInterstitial");
        // Weight mode picks heavy (weight 5) over light (weight 1) on both calls rather than
        // taking turns.
        Assert.Equal(new[] { "heavy", "heavy" }, ShowAdPlacementContent.Shown);
    }

    [Fact]
    public void CooldownIsCountedDownByFrames()
    {
        Load("Configure.GuideLevel=0");
        // Readiness flips between 29.9 and 30.1 seconds of waiting, and showing an interstitial
        // starts the wait again.
        Assert.Contains("False", Do("wait 29.9", "AdsMediation.IsInterstitialReady Default"));
        Assert.Contains("True", Do("wait 0.2", "AdsMediation.IsInterstitialReady Default"));
        Assert.Contains("False", Do("TestManager.AdmobInterstitial", "AdsMediation.IsInterstitialReady Default"));
    }

    [Fact]
    public void GuideHoldAndAdRemovalKeepAdsAway()
    {
        Load();
        Do("wait 31");
        Assert.Null(Advertisement.Banner.Showing);
        Assert.False(AdsMediation.Instance.IsInterstitialReady());
        Assert.False(AdsMediation.Instance.IsRewardedVideoReady());

        // With the guide level as loaded, four saved Easy levels still give no banner; the fifth
        // turns on the banner and interstitials.
        Do("DataManager.SaveData Easy 0 1", "DataManager.SaveData Easy 1 1", "DataManager.SaveData Easy 2 1", "DataManager.SaveData Easy 3 1");
        Assert.Null(Advertisement.Banner.Showing);
        Do("DataManager.SaveData Easy 4 1");
        Assert.Equal("banner", Advertisement.Banner.Showing);
        Assert.True(AdsMediation.Instance.IsInterstitialReady());

        // Removing ads hides the banner and interstitials but leaves rewarded video, and the
        // removal still holds after a reload.
        Do("DataManager.SetRemoveAd", "DataManager.SaveData Easy 5 1");
        Assert.Null(Advertisement.Banner.Showing);
        Assert.False(AdsMediation.Instance.IsInterstitialReady());
        Assert.True(AdsMediation.Instance.IsRewardedVideoReady());

        Load();
        Do("wait 1");
        Assert.Null(Advertisement.Banner.Showing);
    }

    [Fact]
    public void BannerSizeIsTheLargestWidthAndTheLargestHeight()
    {
        Load();
        foreach (Vector2 size in new[] { new Vector2(320, 50), new Vector2(300, 90) })
        {
            SizedBanner banner = AdsMediation.Instance.gameObject.AddComponent<SizedBanner>();
            banner.Size = size;
            AdsMediation.Instance.ListAdsConfig[0].ListAds.Add(banner);
        }
        // Width comes from the first banner and height from the second, so the result matches
        // neither banner.
        Assert.Equal(new Vector2(320, 90), AdsMediation.Instance.GetBannerAdsSize());
    }

    [Fact]
    public void RewardedVideoQuadruplesTheCoinsOfAFirstWin()
    {
        Load();
        // Indexes 2 to 6 are saved, five levels, so ads are on while levels 1 and 2 are still
        // first wins. TextTotalStar=6 is these five plus the win.
        Do(Enumerable.Range(2, 5).Select(i => "DataManager.SaveData Easy " + i + " 1").ToArray());
        Win(1, 1);
        Assert.Contains("CompletePanel TextTotalMoney=0 TextTotalStar=6 CurrentMoney=10 AdsMoney=+40 | on: ShowMoneyRoot AdsMoneyRoot", Do("show"));
        Do("CompletePanel.onClickConinue");
        Assert.DoesNotContain("AdsMoneyRoot", Do("show"));

        Do("CompletePanel.onClickConinue", "wait 2");
        Do(Solution(Mode.Easy, 2));
        // A skipped video pays nothing. A finished one adds the offered 40 (four times the win's
        // 10) to make 50, and continuing banks it, so gold is 10 from level 1 plus 50.
        Do("wait 2", "ShowAdPlacementContent.WatchTo Skipped", "CompletePanel.onClickDoubleMoney");
        Assert.Contains("CurrentMoney=10 AdsMoney=+40 | on: ShowMoneyRoot AdsMoneyRoot\n", Do("show").Replace("\r", ""));
        Do("ShowAdPlacementContent.WatchTo Finished", "CompletePanel.onClickDoubleMoney");
        Assert.Contains("CurrentMoney=50 | on: ShowMoneyRoot\n", Do("show").Replace("\r", ""));
        Do("CompletePanel.onClickConinue");
        Assert.Equal(60, DataManager.GetGold());
    }
}
