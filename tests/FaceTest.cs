/*
 * Checks the face shop: browsing both ways with LastFace and NextFace, the lock shown for each
 * face's rule, and buying with coins, with DebugRoot.onClickMoney supplying funds.
 */
using System.Linq;
using Xunit;

public class FaceTest : SceneTest
{
    [Fact]
    public void FacesBrowseBothWaysShowTheirRequirementAndAreBoughtWithCoins()
    {
        Load();
        // LastFace from the first face wraps to face 10, which costs 50 coins; with no coins the
        // buy leaves it locked.
        Do("UIManager.OpenFacePanel", "FacePanel.LastFace", "FacePanel.onClickBuy");
        Assert.Contains("FacePanel TextGold=0 TextStar=0 TextUnlockGold=50 | on: Root RoleARoot RoleBRoot LockRoot GoldLock", Do("show"));
        Assert.Equal(0, DataManager.GetFaceDataWithId(10).UnLock);

        Do("DebugRoot.onClickMoney", "FacePanel.onClickBuy");
        Assert.Equal(1, DataManager.GetFaceDataWithId(10).UnLock);
        // The debug money gives 9999999 coins, less the 50 paid.
        Assert.Equal(9999949, DataManager.GetGold());
        Do("wait 4", "UnlockPanel.BtnClose");
        Assert.Contains("FacePanel TextGold=9999949 TextStar=0 | on: Root RoleARoot RoleBRoot UnLockRoot", Do("show"));

        Do("FacePanel.LastFace");
        Assert.Contains("TextUnlockStar=4 | on: Root RoleARoot RoleBRoot LockRoot StarLock", Do("show"));
        Do("FacePanel.LastFace");
        Assert.Contains("LockRoot ModeLock", Do("show"));
    }

    [Fact]
    public void BuyingAfterBrowsingPastEitherEndBuysTheFaceShown()
    {
        Load();
        Do("DebugRoot.onClickMoney", "UIManager.OpenFacePanel", "FacePanel.LastFace", "FacePanel.onClickBuy");
        Assert.Equal(1, DataManager.GetFaceDataWithId(10).UnLock);

        Do("DebugRoot.onClickResetAllFace");
        Assert.Equal(0, DataManager.GetFaceDataWithId(10).UnLock);
        // The panel is still on face 10, and 20 steps over ten faces come back to it, so a second
        // 50-coin purchase leaves 9999999 - 100.
        Do(Enumerable.Repeat("FacePanel.NextFace", 20).Append("FacePanel.onClickBuy").ToArray());
        Assert.Equal(1, DataManager.GetFaceDataWithId(10).UnLock);
        Assert.Equal(9999999 - 100, DataManager.GetGold());
    }
}
