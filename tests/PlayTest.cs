using System.Collections;
using OFrameWork;
using Xunit;

public class PlayTest : SceneTest
{
    [Fact]
    public void ALevelDrawnByTouchesIsWonAndCompleted()
    {
        Load();
        Hashtable message = null;
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgComplete, n => message = n.data);
        Win(1, 1);

        Assert.Equal(Mode.Easy, message["Mode"]);
        Assert.Equal(1, message["Level"]);
        Assert.Equal(true, message["winFirst"]);
        Assert.Equal(10, message["winGold"]);
        Assert.Equal(1, DataManager.GetData(Mode.Easy).GetLevel(0));
        Assert.Contains("CompletePanel TextTotalMoney=0 TextTotalStar=1 CurrentMoney=10", Do("show"));
    }
}
