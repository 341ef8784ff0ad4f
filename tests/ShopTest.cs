/*
 * Drives the shop with the purchasing stub, which refuses payment until TestPays is set. The shop
 * starts with 0 gold. Setting the second ad config's show interval to 0 makes interstitial
 * readiness depend only on the ad-removal state.
 */
using System.Linq;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTest : SceneTest
{
    [Fact]
    public void ShopSellsCoinsAndAdRemovalOnlyWhenPaid()
    {
        Load("Configure.GuideLevel=0");
        AdsMediation.Instance.ListAdsConfig[1].CurShowInterval = 0;
        Do("UIManager.ShowShopPanel", "wait 1");
        Assert.StartsWith("ShopPanel TextGold=0", Do("show").Split('\n').First(line => line.StartsWith("Shop")));

        // Without payment, the coin buy, ad-removal buy and restore all leave gold and the ad flag
        // unchanged.
        Do("ShopItem#2.onClickBuy", "ShopItem#3.onClickBuy", "UIManager.onClickRestore");
        Assert.Equal(0, DataManager.GetGold());
        Assert.Equal(0, DataManager.GetRemoveAd());

        UnityPurchasing.TestPays = true;
        Do("ShopItem#2.onClickBuy", "wait 1");
        string screen = Do("show");
        Assert.Contains("ShopPanel TextGold=500", screen);
        Assert.Contains("UnlockPanel TextGold=+500", screen);
        Assert.True(AdsMediation.Instance.IsInterstitialReady());

        Do("wait 1", "UnlockPanel.BtnClose", "ShopItem#3.onClickBuy");
        // Once ad removal is paid for, its item leaves the list, interstitials stop being ready,
        // and the 500 gold stays.
        Assert.Equal(2, Do("show").Split('\n').Count(line => line.Contains("ShopItem")));
        Assert.False(AdsMediation.Instance.IsInterstitialReady());
        Assert.Equal(500, DataManager.GetGold());
    }
}
