/*
 * Drives a reward popup with four mutually exclusive views: an unlocked role pair, an unlocked
 * mode, a "+N" tip and a "+N" gold amount. Each Show method activates the panel, hides every view
 * through CloseAll, shows its own view and stores the close callback. It then starts DOTween
 * sequences that pop elements from zero scale and spin the shared Light forever. Most views keep
 * BtnClose disabled until their intro has played. onClickClose hides the panel and runs the stored
 * callback at most once.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class UnlockPanel : MonoBehaviour
{
    /// <summary>
    /// Shared by every view and not hidden by CloseAll; each Show method pops it from zero scale
    /// and restarts its endless spin.
    /// </summary>
    public GameObject Light;
    public Button BtnClose;

    [Header("解锁角色")]
    public GameObject UnlockRoleRoot;
    public Image NameImage;
    public GameObject RoleARoot;
    public Image RoleA;
    public Image RoleAShadow;
    public GameObject RoleBRoot;
    public Image RoleB;
    public Image RoleBShadow;
    public Image MaskLight;

    [Header("解锁模式")]
    public GameObject UnlockModeRoot;
    public Image ModeLogo;
    public Image ModeMiddle;

    [Header("获得提示")]
    public GameObject GetTipsRoot;
    public Image TipsLogo;
    public TextMeshProUGUI TextTips;
    public GameObject GetText;

    [Header("获得金币")]
    public GameObject GetGoldRoot;
    public GameObject GoldRoot;
    public TextMeshProUGUI TextGold;

    /// <summary>
    /// The one endless spin tween on Light; each Show method kills the previous one before creating
    /// a new one, so spins never stack.
    /// </summary>
    private Sequence LoopLight;
    /// <summary>
    /// Set by each Show method and run once by onClickClose; ShowGold sets it to null so no earlier
    /// action fires after a gold popup.
    /// </summary>
    private Callback _CallBack;

    /// <summary>
    /// Both start positions are read in Awake, before any tween moves the roots, so every
    /// ShowUnlockRole starts from the same layout.
    /// </summary>
    private Vector3 defaultRoleAPos;
    private Vector3 defaultRoleBPos;
    void Awake()
    {
        defaultRoleAPos = RoleARoot.transform.localPosition;
        defaultRoleBPos = RoleBRoot.transform.localPosition;
    }


    void Start()
    {
    }
    /// <summary>
    /// Unity calls this only when the panel goes from inactive to active. A Show call on a panel
    /// that is already visible therefore plays no "reward" sound; otherwise the sound plays after
    /// 0.5 s.
    /// </summary>
    void OnEnable()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.AppendInterval(0.5f);
        mySequence.AppendCallback(() =>
        {
            OFrameWork.AudioManager.SharedInstance.PlaySound("reward");
        });
    }

    /// <summary>
    /// The panel is deactivated before the callback runs, so a callback that calls a Show method
    /// activates it again and that call's state stands.
    /// </summary>
    public void onClickClose()
    {
        gameObject.SetActive(false);
        if (_CallBack != null)
        {
            // Cleared before the call, so the action runs at most once per show and a callback
            // stored by a Show call made inside it is kept.
            Callback callBack = _CallBack;
            _CallBack = null;
            callBack();
        }
    }
    /// <summary>
    /// Hides only the four content roots; Light, BtnClose and any running tweens are left alone.
    /// </summary>
    private void CloseAll()
    {

        UnlockRoleRoot.SetActive(false);
        UnlockModeRoot.SetActive(false);
        GetTipsRoot.SetActive(false);
        GetGoldRoot.SetActive(false);
    }
    /// <summary>
    /// Timeline in seconds: at 0.5 both roles pop in. They swing until 1.85, then slide apart until
    /// 2.35, when their front sprites appear and "unlock" plays. Name, light and flash start at
    /// 2.2, and close is enabled at 3.35.
    /// </summary>
    public void ShowUnlockRole(int roleid, Callback callback)
    {
        Debug.Log("Unlock " + roleid);
        gameObject.SetActive(true);
        CloseAll();
        _CallBack = callback;
        BtnClose.enabled = false;
        UnlockRoleRoot.SetActive(true);
        // The Back sprites of both sets show during the intro; the sequence callbacks swap in the
        // Front sprites once the slide ends.
        FaceView faceView = FaceManager.Instance.GetFaceViewWithID(roleid);
        RoleA.sprite = faceView.SetA.Back;
        RoleAShadow.sprite = faceView.SetA.Back;

        RoleB.sprite = faceView.SetB.Back;
        RoleBShadow.sprite = faceView.SetB.Back;

        NameImage.sprite = faceView.NameSprite;

        //乱晃参数
        float angle = 5f;
        float interval = 0.15f;
        float m = 100f;
        float MoveTime = 0.5f;

        //加速乱晃
        RoleARoot.transform.localPosition = defaultRoleAPos;
        // Starting at -5 degrees, the eight alternating relative turns of ±5 swing the root
        // between -5 and 0 and end back at -5.
        RoleARoot.transform.rotation = Quaternion.Euler(0, 0, -angle);
        RoleARoot.transform.localScale = Vector3.zero;
        Sequence mySequence = DOTween.Sequence();
        mySequence.AppendInterval(0.5f);
        mySequence.Append(RoleARoot.transform.DOScale(Vector3.one, interval).SetEase(Ease.OutBack));
        mySequence.Append(RoleARoot.transform.DOBlendableRotateBy(new Vector3(0, 0, angle), interval).SetEase(Ease.InOutSine));
        mySequence.Append(RoleARoot.transform.DOBlendableRotateBy(new Vector3(0, 0, -angle), interval).SetEase(Ease.InOutSine));
        mySequence.Append(RoleARoot.transform.DOBlendableRotateBy(new Vector3(0, 0, angle), interval).SetEase(Ease.InOutSine));
        mySequence.Append(RoleARoot.transform.DOBlendableRotateBy(new Vector3(0, 0, -angle), interval).SetEase(Ease.InOutSine));
        mySequence.Append(RoleARoot.transform.DOBlendableRotateBy(new Vector3(0, 0, angle), interval).SetEase(Ease.InOutSine));
        mySequence.Append(RoleARoot.transform.DOBlendableRotateBy(new Vector3(0, 0, -angle), interval).SetEase(Ease.InOutSine));
        mySequence.Append(RoleARoot.transform.DOBlendableRotateBy(new Vector3(0, 0, angle), interval).SetEase(Ease.InOutSine));
        mySequence.Append(RoleARoot.transform.DOBlendableRotateBy(new Vector3(0, 0, -angle), interval).SetEase(Ease.InOutSine));
        // DOLocalMoveX sets an absolute target, so A ends at local x = 100 whatever its default x
        // is.
        mySequence.Append(RoleARoot.transform.DOLocalMoveX(m, MoveTime).SetEase(Ease.InBack));
        mySequence.AppendCallback(() =>
        {
            RoleA.sprite = faceView.SetA.Front;
            RoleAShadow.sprite = faceView.SetA.Front;
        });
        // The close button is re-enabled only by A's sequence, after the front sprite has been
        // shown for 1 s (at 2.35 + 1 = 3.35 s).
        mySequence.AppendInterval(1f);
        mySequence.AppendCallback(() =>
        {
            BtnClose.enabled = true;
        });
        
        // Mirrors A: it starts at +5 degrees, swings the opposite way and slides to local x =
        // -100.
        RoleBRoot.transform.localPosition = defaultRoleBPos;
        RoleBRoot.transform.rotation = Quaternion.Euler(0, 0, angle);
        RoleBRoot.transform.localScale = Vector3.zero;
        Sequence mySequence2 = DOTween.Sequence();
        mySequence2.AppendInterval(0.5f);
        mySequence2.Append(RoleBRoot.transform.DOScale(Vector3.one, interval).SetEase(Ease.OutBack));
        mySequence2.Append(RoleBRoot.transform.DOBlendableRotateBy(new Vector3(0, 0, -angle), interval).SetEase(Ease.InOutSine));
        mySequence2.Append(RoleBRoot.transform.DOBlendableRotateBy(new Vector3(0, 0, angle), interval).SetEase(Ease.InOutSine));
        mySequence2.Append(RoleBRoot.transform.DOBlendableRotateBy(new Vector3(0, 0, -angle), interval).SetEase(Ease.InOutSine));
        mySequence2.Append(RoleBRoot.transform.DOBlendableRotateBy(new Vector3(0, 0, angle), interval).SetEase(Ease.InOutSine));
        mySequence2.Append(RoleBRoot.transform.DOBlendableRotateBy(new Vector3(0, 0, -angle), interval).SetEase(Ease.InOutSine));
        mySequence2.Append(RoleBRoot.transform.DOBlendableRotateBy(new Vector3(0, 0, angle), interval).SetEase(Ease.InOutSine));
        mySequence2.Append(RoleBRoot.transform.DOBlendableRotateBy(new Vector3(0, 0, -angle), interval).SetEase(Ease.InOutSine));
        mySequence2.Append(RoleBRoot.transform.DOBlendableRotateBy(new Vector3(0, 0, angle), interval).SetEase(Ease.InOutSine));
        mySequence2.Append(RoleBRoot.transform.DOLocalMoveX(-m, MoveTime).SetEase(Ease.InBack));
        mySequence2.AppendCallback(() =>
        {
            RoleB.sprite = faceView.SetB.Front;
            RoleBShadow.sprite = faceView.SetB.Front;
            // Plays at 0.5 + 0.15 + 1.2 + 0.5 = 2.35 s, together with A's sprite swap, because
            // both sequences have the same length.
            OFrameWork.AudioManager.SharedInstance.PlaySound("unlock");
        });

        NameImage.transform.localScale = Vector3.zero;
        Sequence NameSequence = DOTween.Sequence();
        // 0.5 + 0.15 × 8 + 0.5 = 2.2 s. This leaves out the 0.15 s scale step, so the name pops in
        // while the roles are still in the last 0.15 s of their slide.
        NameSequence.AppendInterval(0.5f + interval * 8 + MoveTime);
        NameSequence.Append(NameImage.transform.DOScale(Vector3.one, interval).SetEase(Ease.OutBack));

        Light.transform.localScale = Vector3.zero;
        Sequence LightSequence = DOTween.Sequence();
        LightSequence.AppendInterval(0.5f + interval * 8 + MoveTime);
        LightSequence.Append(Light.transform.DOScale(Vector3.one, interval).SetEase(Ease.OutBack));

        // Kill stops the previous endless loop; simply replacing the reference would leave it
        // running on Light.
        if (LoopLight != null)
        {
            LoopLight.Kill();
        }
        LoopLight = DOTween.Sequence();
        // FastBeyond360 keeps the full 360-degree turn instead of reducing it to zero, so each 3 s
        // loop is one complete revolution, repeated forever by SetLoops(-1).
        LoopLight.Append(Light.transform.DOBlendableRotateBy(new Vector3(0, 0, 360), 3f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        LoopLight.SetLoops(-1);

        // A white flash from 2.2 s: it fades in over 0.15 s, holds 0.1 s and fades out over 0.2 s,
        // so it is invisible again at 2.65 s.
        MaskLight.color = new Color(1f, 1f, 1f, 0f);
        Sequence maskSequence = DOTween.Sequence();
        maskSequence.AppendInterval(0.5f + interval * 8 + MoveTime);
        maskSequence.Append(MaskLight.DOFade(1f, 0.15f));
        maskSequence.AppendInterval(0.1f);
        maskSequence.Append(MaskLight.DOFade(0f, 0.2f));
    }

    /// <summary>
    /// Unlike the other views, this one leaves BtnClose as it is and schedules no re-enable, so
    /// closing depends on the button's current state.
    /// </summary>
    public void ShowUnlockMode(Mode mode, Callback callback)
    {
        CloseAll();
        _CallBack = callback;
        gameObject.SetActive(true);
        UnlockModeRoot.SetActive(true);
        ModeConfigure config = Configure.Instance.GetModeConfigure(mode);
        ModeLogo.sprite = config.ModeIcon;
        ModeMiddle.sprite = config.LevelIcon;

        float scaleTime = 0.25f;


        ModeLogo.transform.localScale = Vector3.zero;
        Sequence ModeLogSecquence = DOTween.Sequence();
        ModeLogSecquence.AppendInterval(0.5f);
        // The logo settles at 1.5 times its size while ModeMiddle and Light settle at 1, all
        // finishing at 0.5 + 0.25 = 0.75 s.
        ModeLogSecquence.Append(ModeLogo.transform.DOScale(Vector3.one * 1.5f, scaleTime).SetEase(Ease.OutBack));

        ModeMiddle.transform.localScale = Vector3.zero;
        Sequence ModeMiddleSecquence = DOTween.Sequence();
        ModeMiddleSecquence.AppendInterval(0.5f);
        ModeMiddleSecquence.Append(ModeMiddle.transform.DOScale(Vector3.one, scaleTime).SetEase(Ease.OutBack));

        Light.transform.localScale = Vector3.zero;
        Sequence LightSequence = DOTween.Sequence();
        LightSequence.AppendInterval(0.5f);
        LightSequence.Append(Light.transform.DOScale(Vector3.one, scaleTime).SetEase(Ease.OutBack));

        if (LoopLight != null)
        {
            LoopLight.Kill();
        }
        LoopLight = DOTween.Sequence();
        LoopLight.Append(Light.transform.DOBlendableRotateBy(new Vector3(0, 0, 360), 3f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        LoopLight.SetLoops(-1);
    }

    /// <summary>
    /// Same pop-in as the mode view, plus a close lock that lifts after the logo animation.
    /// </summary>
    public void ShowTips(int value,Callback callback)
    {
        gameObject.SetActive(true);
        CloseAll();
        GetTipsRoot.SetActive(true);
        BtnClose.enabled = false;
        _CallBack = callback;
        // For example, value 30 shows "+30".
        TextTips.text = "+"+value.ToString();


        float scaleTime = 0.25f;


        TipsLogo.transform.localScale = Vector3.zero;
        Sequence ModeLogSecquence = DOTween.Sequence();
        ModeLogSecquence.AppendInterval(0.5f);
        ModeLogSecquence.Append(TipsLogo.transform.DOScale(Vector3.one * 1.5f, scaleTime).SetEase(Ease.OutBack));
        // The close button becomes usable at 0.5 + 0.25 + 1 = 1.75 s.
        ModeLogSecquence.AppendInterval(1f);
        ModeLogSecquence.AppendCallback(()=>{
            BtnClose.enabled = true;
        });

        GetText.transform.localScale = Vector3.zero;
        Sequence ModeMiddleSecquence = DOTween.Sequence();
        ModeMiddleSecquence.AppendInterval(0.5f);
        ModeMiddleSecquence.Append(GetText.transform.DOScale(Vector3.one, scaleTime).SetEase(Ease.OutBack));

        Light.transform.localScale = Vector3.zero;
        Sequence LightSequence = DOTween.Sequence();
        LightSequence.AppendInterval(0.5f);
        LightSequence.Append(Light.transform.DOScale(Vector3.one, scaleTime).SetEase(Ease.OutBack));

        if (LoopLight != null)
        {
            LoopLight.Kill();
        }
        LoopLight = DOTween.Sequence();
        LoopLight.Append(Light.transform.DOBlendableRotateBy(new Vector3(0, 0, 360), 3f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        LoopLight.SetLoops(-1);
    }

       /// <summary>
       /// Takes no callback, so closing this view only hides the panel.
       /// </summary>
       public void ShowGold(int value)
    {
        gameObject.SetActive(true);
        CloseAll();
        GetGoldRoot.SetActive(true);
        BtnClose.enabled = false;
        _CallBack = null;
        TextGold.text = "+"+value.ToString();


        float scaleTime = 0.25f;


        GoldRoot.transform.localScale = Vector3.zero;
        Sequence ModeLogSecquence = DOTween.Sequence();
        ModeLogSecquence.AppendInterval(0.5f);
        // GoldRoot reaches full size at 0.75 s, and the close button unlocks 1 s later at 1.75 s,
        // as in ShowTips.
        ModeLogSecquence.Append(GoldRoot.transform.DOScale(Vector3.one , scaleTime).SetEase(Ease.OutBack));
        ModeLogSecquence.AppendInterval(1f);
        ModeLogSecquence.AppendCallback(()=>{
            BtnClose.enabled = true;
        });


        Light.transform.localScale = Vector3.zero;
        Sequence LightSequence = DOTween.Sequence();
        LightSequence.AppendInterval(0.5f);
        LightSequence.Append(Light.transform.DOScale(Vector3.one, scaleTime).SetEase(Ease.OutBack));

        if (LoopLight != null)
        {
            LoopLight.Kill();
        }
        LoopLight = DOTween.Sequence();
        LoopLight.Append(Light.transform.DOBlendableRotateBy(new Vector3(0, 0, 360), 3f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
        LoopLight.SetLoops(-1);
    }

}
