/*
 * Acts as the scene's UI hub: a static Instance gives other scripts access, and Start clears the
 * game and leaves only the start panel visible. Notifications for showing levels, starting a level
 * and completing one drive panel transitions and game start, and the click handlers do the same
 * for buttons. Most transitions first dispatch the input-mask open event so clicks are blocked
 * while panels animate. The remembered completion mode and level decide whether Next starts the
 * following level or returns to mode selection.
 */
using OFrameWork;
using Omen;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    [HideInInspector]
    public static UIManager Instance = null;

    public StartPanel UStartPanel;
    public LevelPanel ULevelPanel;
    public ModePanel UModePanel;
    public HUDPanel UHUDPanel;
    public CompletePanel UCompletePanel;
    public FacePanel UFacePanel;
    public UnlockPanel UUnlockPanel;
    public TipsPanel UTipsPanel;
    public ShopPanel UShopPanel;
    public GuidePanel UGuidePanel;

    /// <summary>
    /// Filled by doEventComplete and read by OnClickCompleteNext and nowhere else here.
    /// </summary>
    Mode CompleteMode;
    int CompleteLevel;

    private void Awake()
    {
        // Set in Awake so other scripts' Start methods can reach it; a second UIManager would
        // overwrite it.
        Instance = this;
    }

    void Start()
    {
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgUIShowLevelPanel, doEventShowLevel);
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgUIStartLevel, doEventStartLevel);
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgComplete, doEventComplete);


        // Clears any game state before the panels are set, so the scene opens on the start panel
        // alone.
        IGameManager.Instance.CleanAll();

        UStartPanel.gameObject.SetActive(true);
        UHUDPanel.gameObject.SetActive(false);
        UCompletePanel.gameObject.SetActive(false);
        ULevelPanel.gameObject.SetActive(false);
        UModePanel.gameObject.SetActive(false);
        UFacePanel.gameObject.SetActive(false);
        UUnlockPanel.gameObject.SetActive(false);
        UTipsPanel.gameObject.SetActive(false);
        UShopPanel.gameObject.SetActive(false);
        UGuidePanel.gameObject.SetActive(false);
    }

    void doEventShowLevel(Notification notification)
    {
        OpenInputMask();

        // The notification must carry a Mode under the key Mode, which is cast without checks.
        var data = notification.data;
        Mode mode = (Mode)data["Mode"];
        ULevelPanel.ShowMode(mode);
        UModePanel.ModeToLevelAnimation();

    }

    void doEventStartLevel(Notification notification)
    {
        OpenInputMask();

        UStartPanel.gameObject.SetActive(false);
        UModePanel.gameObject.SetActive(false);
        ULevelPanel.LevelToGame();



        var data = notification.data;
        Mode mode = (Mode)data["Mode"];
        // Level arrives as an int; the third StartGame argument here is 1.0f, unlike the 0 passed
        // when OnClickCompleteNext moves straight to the next level.
        int level = (int)data["Level"];

        Debug.Log("Mode:" + mode + " level:" + level);
        IGameManager.Instance.StartGame(mode, level,1.0f);
        UHUDPanel.StartGameAnimation();
    }

    void doEventComplete(Notification notification)
    {
        var data = notification.data;
        CompleteMode = (Mode)data["Mode"];
        CompleteLevel = (int)data["Level"];
        // Mode and level are kept for the Next button; winFirst and winGold only go to the
        // complete panel.
        var winFirst = (bool)data["winFirst"];
        var winGold = (int)data["winGold"];
        UCompletePanel.ShowComplete(winFirst,winGold);
    }

    public void OnClickLevelToMode()
    {
        AudioManager.SharedInstance.PlaySound("button");

        OpenInputMask();
        UModePanel.LevelToModeAnimation();
        ULevelPanel.LevelToModeAnimation();
    }

    public void OnClickStartToMode()
    {
        AudioManager.SharedInstance.PlaySound("button");

        OpenInputMask();
        UStartPanel.StartToModeAnimation();
        // Only this transition hands CloseInputMask to a panel as a callback; the other handlers
        // here open the mask without closing it themselves.
        UModePanel.StartToModeAnimation(CloseInputMask);
    }

    public void OnClickGameToLevel()
    {
        AudioManager.SharedInstance.PlaySound("button");

        OpenInputMask();
        IGameManager.Instance.GameToLevelAnimation();
        UHUDPanel.GameToLevelAnimation();
        ULevelPanel.GameToLevel();
    }

    public void OnClickModeToStart()
    {
        AudioManager.SharedInstance.PlaySound("button");

        OpenInputMask();
        UStartPanel.ModeToStartAnimation();
        UModePanel.ModeToStartAnimation();
    }

    public void OnClickCompleteNext()
    {
        AudioManager.SharedInstance.PlaySound("button");

        var modeconfigure= Configure.Instance.GetModeConfigure(CompleteMode);
        // With testShutdownapp on, finishing level 10 or later quits the app.
        if (Configure.Instance.testShutdownapp && CompleteLevel>= 10)
        {
            Application.Quit();
        }

        // Example: with LevelCount 20, completing level 7 starts level 8 at once, while completing
        // level 20 goes back to mode selection.
        if (CompleteLevel < modeconfigure.LevelCount)
        {
            UCompletePanel.gameObject.SetActive(false);
            IGameManager.Instance.StartGame(CompleteMode, CompleteLevel + 1, 0);
        }
        else
        {
            CompleteToMode();
        }

    }

    /// <summary>
    /// Hides the in-game panels outright, with no animation, and clears the game after the mode
    /// panel's animation has been started.
    /// </summary>
    public void CompleteToMode()
    {
        UHUDPanel.gameObject.SetActive(false);
        UCompletePanel.gameObject.SetActive(false);
        ULevelPanel.gameObject.SetActive(false);
        UModePanel.LevelToModeAnimation();
        IGameManager.Instance.CleanAll();

    }

    public void OpenFacePanel()
    {
        AudioManager.SharedInstance.PlaySound("button");

        UFacePanel.ShowFacePanel();
    }

    public void ShowTipsPanel()
    {
        AudioManager.SharedInstance.PlaySound("button");

        UTipsPanel.ShowTipsPanel();
    }



    public void ShowShopPanel()
    {
        AudioManager.SharedInstance.PlaySound("button");

        UShopPanel.ShowShowPanel();
    }

    public void ShowGuidePanel()
    {
        AudioManager.SharedInstance.PlaySound("button");

        UGuidePanel.ShowGuidePanel();
    }

    /// <summary>
    /// These four calls share the one unlock panel, which takes the callback where one is given.
    /// </summary>
    public void UnlockRole(int roleid, Callback callback)
    {
        UUnlockPanel.ShowUnlockRole(roleid, callback);
    }

    public void UnlockMode(Mode mode, Callback callback)
    {
        UUnlockPanel.ShowUnlockMode(mode, callback);
    }

    public void ShowTips(int value,Callback callback)
    {
        UUnlockPanel.ShowTips(value, callback);

    }

    public void ShowGold(int value)
    {
        UUnlockPanel.ShowGold(value);

    }

    #region 跳转
    public void onClickJumpCommand()
    {
        AudioManager.SharedInstance.PlaySound("button");
    }
    #endregion
    #region 恢复购买

    public void onClickRestore()
    {
        Purchaser.SharedInstance.RestorePurchases();

    }
    #endregion

    #region Mask
    /// <summary>
    /// Open and close only dispatch events; UInputMask listens and toggles its mask object.
    /// </summary>
    public void OpenInputMask()
    {
        NotificationDelegateCenter.DefaultCenter.dispatchEvent(MsgEvent.MsgInputMaskOpen);
    }

    public void CloseInputMask()
    {
        NotificationDelegateCenter.DefaultCenter.dispatchEvent(MsgEvent.MsgInputMaskClose);

    }
    #endregion
}
