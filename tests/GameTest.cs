/*
 * Plays Easy and Medium levels through touch commands and checks the board, the completion message
 * and what the panels show. In touch and drag, coordinates are row then column. Board joins the
 * last MatrixLength lines of show with |: a capital letter is a head, a small one is a line cell
 * of that colour, and a dot is an empty cell.
 */
using System.Collections;
using System.Linq;
using OFrameWork;
using UnityEngine;
using Xunit;

/// <summary>
/// Easy level 1: red joins (0,0) and (4,4); green (3,3) and (1,2); blue (2,2) and (1,3); yellow
/// (2,1) and (3,2).
/// </summary>
public class GameTest : SceneTest
{
    private static string Board()
    {
        return string.Join("|", Do("show").Trim().Split('\n').TakeLast(IGameManager.Instance.MatrixLength).Select(row => row.Trim()));
    }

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
        // A first Easy win pays 10 coins and stores 1 at level index 0.
        Assert.Equal(10, message["winGold"]);
        Assert.Equal(1, DataManager.GetData(Mode.Easy).GetLevel(0));
        Assert.Contains("CompletePanel TextTotalMoney=0 TextTotalStar=1 CurrentMoney=10", Do("show"));
    }

    [Fact]
    public void DrawingExtendsBacktracksAndJoins()
    {
        Load();
        StartLevel(1, 1);
        Head[] heads = Engine.AllObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Head>()).Where(head => head != null && head.dotType == DotType.Head).ToArray();
        Assert.Equal(8, heads.Length);
        // There are eight heads, two per colour, each showing its colour's resting sprite from
        // Configure.
        Assert.All(heads, head => Assert.Same(Configure.Instance.GetHeadData(head.colorType).HeadStay, head.StayMiddle.sprite));

        Do("touch 0 0", "drag 0 1 0 2");
        Assert.StartsWith("Rrr..|", Board());
        Tap tap = Active<Tap>();
        Assert.Equal(Configure.Instance.GetTapColor(ColorType.Red), tap.spriteRenderer.color);

        // Dragging back onto (0,1) drops (0,2) from the red line; the Tap marker exists only while
        // the finger is down.
        Do("drag 0 1");
        Assert.StartsWith("Rr...|", Board());
        Do("lift");
        Assert.Null(Active<Tap>());

        // Blue reaches its other head at (1,3), so the later drag to (0,3) adds nothing and row 0
        // stays Rr....
        Do("touch 2 2", "drag 2 3 1 3", "drag 0 3", "lift");
        Assert.Equal("Rr...|..GB.|.YBb.|..YG.|....R", Board());
        Assert.True(IGameManager.Instance.ListFlow[2].IsFullFlow());
    }

    [Fact]
    public void AHeadOfAnotherColourBlocksAndAHeadRestartsItsLine()
    {
        Load();
        StartLevel(1, 1);
        // Red stops at (0,2) because (1,2) is the green head, and the diagonal move to (1,1) is
        // not taken. Touching red's head again clears the line and starts it afresh.
        Do("touch 0 0", "drag 0 1 0 2 1 2", "drag 1 1", "lift");
        Assert.StartsWith("Rrr..|..GB.|", Board());

        Do("touch 0 0", "drag 1 0", "lift");
        Assert.StartsWith("R....|r.GB.|", Board());
    }

    [Fact]
    public void CrossingALineCutsItAndTheMiddleOfALineGoesOn()
    {
        Load();
        StartLevel(1, 1);
        // Yellow entering (2,0) cuts red there, so red keeps only (1,0). Later, dragging from the
        // middle cell (0,1) drops the cells after it and goes on to (1,1).
        Do("touch 0 0", "drag 1 0 2 0 3 0", "lift", "touch 2 1", "drag 2 0", "lift");
        Assert.Equal("R....|r.GB.|yYB..|..YG.|....R", Board());

        Do("touch 0 0", "drag 0 1 0 2 0 3", "lift", "touch 0 1", "drag 1 1", "lift");
        Assert.Equal("Rr...|.rGB.|yYB..|..YG.|....R", Board());
    }

    [Fact]
    public void HintLaysALineAndWithNoneLeftOpensTheHintShop()
    {
        Load();
        StartLevel(1, 1);
        Do("HUDPanel.OnClickTips");
        // The hint draws red round the top row and right column and leaves 2 tips. Taking those 2
        // leaves none, so the next press opens TipsPanel.
        Assert.Equal("Rrrrr|..GBr|.YB.r|..YGr|....R", Board());
        Assert.Contains("HUDPanel TextLevel=1 TextTips=2", Do("show"));

        Do("DataManager.ChangeTips -2", "HUDPanel.OnClickTips");
        Assert.NotNull(Active<TipsPanel>());
        Assert.Equal(0, DataManager.GetTips());
    }

    [Fact]
    public void BackFromAGameReturnsToTheLevels()
    {
        Load();
        StartLevel(1, 1);
        Do("UIManager.OnClickGameToLevel", "wait 2");
        string screen = Do("show");
        Assert.StartsWith("LevelPanel", screen);
        Assert.DoesNotContain("HUDPanel", screen);
        // Leaving a game clears its flows and dots.
        Assert.Empty(IGameManager.Instance.ListFlow);
        Assert.Null(Active<Dot>());
    }

    [Fact]
    public void NextPlaysTheFollowingLevelAndTheLastReturnsToTheModes()
    {
        Load();
        Win(1, 9);
        // The first continue passes the coin offer and the second moves on. Finishing level 10
        // goes back to the modes, where TextStar=2 counts the two wins.
        Do("CompletePanel.onClickConinue", "CompletePanel.onClickConinue", "wait 2");
        Assert.Contains("HUDPanel TextLevel=10", Do("show"));
        Do(Solution(Mode.Easy, 10));
        Do("wait 2", "CompletePanel.onClickConinue", "CompletePanel.onClickConinue", "wait 3");
        Assert.StartsWith("ModePanel TextStar=2", Do("show"));
        Assert.Empty(IGameManager.Instance.ListFlow);
    }

    [Fact]
    public void LevelsOfALockedModeOpenInOrder()
    {
        Load("Configure.OpenAllLevel=true");
        StartLevel(2, 1);
        Do(Solution(Mode.Medium, 1));
        Do("wait 2", "CompletePanel.BackMenu", "wait 3", "ModeItem#2.Btn", "wait 3");
        string levels = Do("show");
        // Even with OpenAllLevel set, one Medium win opens only level 2; level 3 stays locked and
        // its button refuses the press.
        Assert.Contains("LevelItem TextLevel=1 | on: Star\n  LevelItem TextLevel=2\n  LevelItem TextLevel=3 | on: Lock", levels);
        Assert.Equal("LevelItem#3.Btn is disabled\n", Do("LevelItem#3.Btn").Replace("\r", ""));
    }

    [Fact]
    public void AReplayedWinIsNotSavedAgain()
    {
        Load();
        Win(1, 1);
        Do("CompletePanel.BackMenu", "wait 3");
        Hashtable message = null;
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgComplete, n => message = n.data);
        Do("ModeItem#1.Btn", "wait 3", "LevelItem#1.Btn", "wait 2");
        Do(Solution(Mode.Easy, 1));
        // A replay of level 1 is not a first win and adds no star.
        Assert.Equal(false, message["winFirst"]);
        Assert.Equal(1, DataManager.GetAllStar());
    }
}
