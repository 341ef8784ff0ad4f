/*
 * Runs a tips popup that lists gold and ad entries in a pool of five item views built in Awake.
 * Each enable subscribes to close and gold notifications and calls Reflash to fill slots in
 * ListData order, and each disable unsubscribes. ShowTipsPanel and OnClickClosed animate the panel
 * in and out.
 */
using System.Collections.Generic;
using DG.Tweening;
using OFrameWork;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TipsPanel : MonoBehaviour
{
    public GameObject Root;
    public Image BgImage;

    public GameObject PrefabsTipsItem;
    public Transform TipsParent;

    public TextMeshProUGUI TextGold;

    /// <summary>
    /// Entries are shown in list order; an entry with ads set takes a slot only while a rewarded
    /// video is ready, and any other entry always takes one.
    /// </summary>
    public List<TipsData> ListData=new List<TipsData>();

    private List<TipsItem> ListTips = new List<TipsItem>();

    private void Awake()
    {
        // Builds the five-view pool once, hidden; Reflash reuses these views instead of
        // instantiating one per entry.
        for (var i = 0; i < 5; i++)
        {
            var go = GameObject.Instantiate(PrefabsTipsItem);
            go.SetActive(false);
            go.transform.SetParent(TipsParent);
            go.transform.localScale=Vector3.one;

            var item = go.GetComponent<TipsItem>();
            ListTips.Add(item);

        }
    }

    /// <summary>
    /// Listeners are added on every enable and removed on disable, and Reflash reruns so the ad
    /// entry reflects whether a rewarded video is ready right now.
    /// </summary>
    private void OnEnable()
    {
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgCloseTipsPanel, doEventCloseTipsPanel);
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgReflashGold, doEventReflash);

        Reflash();
    }

    private void OnDisable()
    {
        NotificationDelegateCenter.DefaultCenter.removeEventListener(MsgEvent.MsgCloseTipsPanel, doEventCloseTipsPanel);
        NotificationDelegateCenter.DefaultCenter.removeEventListener(MsgEvent.MsgReflashGold, doEventReflash);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ShowTipsPanel()
    {
        gameObject.SetActive(true);

        // Entrance: scale goes from 0.5 to 1.1 over 0.25 s, then settles to 1.0 over another 0.25
        // s, while the background fades from transparent to 0.8 alpha alongside.
        Root.transform.localScale = Vector3.one * 0.5f;
        var sequence = DOTween.Sequence();
        sequence.Append(Root.transform.DOScale(1.1f, 0.25f).SetEase(Ease.OutQuad));
        sequence.Append(Root.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));

        BgImage.color=new Color(0,0,0, 0);
        BgImage.DOFade(0.8f, 0.25f);
    }

    void Reflash()
    {
        TextGold.text = DataManager.GetGold().ToString();

        // Amount counts filled slots. Example: entries gold, ads, gold with no ad ready give
        // Amount 2, so slots 0 and 1 get the two gold entries and slots 2 to 4 are hidden.
        var Amount = 0;
        for (var i = 0; i < ListData.Count; i++)
        {
            var data = ListData[i];
            if (data.ads)
            {
                if (AdsMediation.Instance.IsRewardedVideoReady("Default"))
                {
                    var item = ListTips[Amount++];
                    item.InitAds(data);
                }
            }
            else
            {
                var item = ListTips[Amount++];
                item.InitGold(data);
            }
        }
        // Slots left over from an earlier, fuller fill are hidden.
        for (var i = Amount; i < ListTips.Count; i++)
        {
            ListTips[i].gameObject.SetActive(false);
        }
    }

    public void OnClickClosed()
    {
        AudioManager.SharedInstance.PlaySound("button");

        // Scale-out takes 0.4 s; the background waits 0.25 s and then fades for 0.4 s, so
        // deactivation comes at 0.65 s, after the panel has shrunk away.
        var sequence = DOTween.Sequence();
        sequence.Append(Root.transform.DOScale(1.2f, 0.2f).SetEase(Ease.OutQuad));
        sequence.Append(Root.transform.DOScale(0, 0.2f).SetEase(Ease.OutBack));


        var sequenceBg = DOTween.Sequence();
        sequenceBg.AppendInterval(0.25f);
        sequenceBg.Append(BgImage.DOFade(0f, 0.4f));
        sequenceBg.AppendCallback(() => {
            gameObject.SetActive(false);
        });

    }

    void doEventReflash(Notification notification)
    {
        TextGold.text = DataManager.GetGold().ToString();
    }

    void doEventCloseTipsPanel(Notification notification)
    {
        // Hides at once without the exit animation; OnDisable then removes both listeners.
        gameObject.SetActive(false);
    }
}
