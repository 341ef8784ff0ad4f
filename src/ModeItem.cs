/*
 * Draws one mode card and shows it as locked or unlocked by comparing the player's total stars
 * with the mode's required stars; it also slides the card on or off screen. InitModeCell must run
 * before Reflash, since Reflash reads the stored configuration. A click reports the card's mode in
 * a MsgUIShowLevelPanel notification, carried by one reused hashtable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using DG.Tweening.Core;
using OFrameWork;

public class ModeItem : MonoBehaviour
{
    public Image Frame;
    public Image Icon;
    public Image Title;

    public TextMeshProUGUI TextLevel;

    public Button Btn;

    public GameObject LockRoot;
    public GameObject UnLockRoot;

    public TextMeshProUGUI TextNeedStar;

    /// <summary>
    /// One hashtable per card, reused for every click; only its "Mode" entry is rewritten.
    /// </summary>
    private System.Collections.Hashtable hashtable = new System.Collections.Hashtable();

    private ModeConfigure _configure;
    // Start is called before the first frame update
    void Start()
    {
        hashtable.Add("Mode", Mode.None);

       Btn.onClick.AddListener(()=>
       {

           // A card that was never given a configuration ignores clicks.
           if(_configure == null)
           {
               return;
           }

            hashtable["Mode"] = _configure.mode;
             Debug.Log("Mode " + _configure.mode);


           AudioManager.SharedInstance.PlaySound("button");

          NotificationDelegateCenter.DefaultCenter.dispatchEvent(MsgEvent.MsgUIShowLevelPanel,hashtable);
       });
    }

    public void InitModeCell(ModeConfigure configure)
    {
        if(configure == null)
        {
            return;
        }

        this._configure = configure;

        Frame.sprite = configure.ModeItemFrame;

        Icon.sprite = configure.ModeIcon;

        Title.sprite = configure.ModeTitle;

        TextNeedStar.text = configure.LevelUnlockStar.ToString();

        Reflash();
    }

    public void Reflash()
    {

        // The star text uses this mode's own data, while the lock state below uses the total over
        // all modes.
        DataLevel data = DataManager.GetData(_configure.mode);

        int star = data.GetLevelStar();

        TextLevel.text = star + "/" + data._levelCount;



        int AllStar = DataManager.GetAllStar();

        int needStar = _configure.LevelUnlockStar;

        // Equal counts unlock: with 30 stars and LevelUnlockStar 30 the unlocked root shows, with
        // 29 the lock root shows.
        if(AllStar >= needStar)
        {
            LockRoot.SetActive(false);
            UnLockRoot.SetActive(true);
        }
        else
        {
            LockRoot.SetActive(true);
            UnLockRoot.SetActive(false);
        }
    }

    public void Animation_InOut(float delay, bool InOut, Callback callback = null)
    {
        Transform parent = transform.parent;

        RectTransform rect = parent.GetComponent<RectTransform>();

        float width = rect.rect.width;

        // Uses the frame sprite's pixel width, not its on-screen size.
        float itemWidth = Frame.sprite.rect.width;

        if(InOut == true)
        {
            // Off-screen X is the parent width plus the frame width plus a 50 margin, so a 720
            // parent and a 600 frame give 1370.
            Frame.transform.localPosition = new Vector3(width + itemWidth + 50, 0);
        
            Sequence sequence  = DOTween.Sequence();

            sequence.AppendInterval(delay);

            sequence.Append(Frame.transform.DOLocalMoveX(0, 1.25f
            ).SetEase(Ease.OutBack ) );

            if(callback != null)
            {
                // The callback runs only after both the delay and the 1.25 s move.
                sequence.AppendCallback(
                    ()=>
                    {
                        callback();
                    }
                );
            }
        }
        else
        {
            // The exit tween starts from wherever the frame currently sits.
            float x = width + itemWidth+50;

            Sequence sequence  = DOTween.Sequence();

            sequence.AppendInterval(delay);

            sequence.Append(
                Frame.transform.DOLocalMoveX(x, 1.25f).
                SetEase(Ease.InBack)
            );

            if(callback != null)
            {
                sequence.AppendCallback(
                    ()=>
                    {
                        callback();
                    }
                );
            }
        }
    }
}
