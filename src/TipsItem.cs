/*
 * Shows one hint pack offered either for a rewarded video or for gold. Both paths end in getTips,
 * which adds the pack's hint count and plays the hint gain display. When that display finishes,
 * getTips sends MsgCloseTipsPanel. Buying with gold first deducts the price and broadcasts
 * MsgReflashGold.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TipsItem : MonoBehaviour
{
    public Image BgImage;
    public Image TipsImageCount;
    public TextMeshProUGUI TextTipsCount;
    public GameObject BuyRoot;
    public GameObject AdsRoot;
    public TextMeshProUGUI TextGoldValue;

    private TipsData _data;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void InitAds(TipsData data)
    {
        _data = data;

        gameObject.SetActive(true);

        BuyRoot.SetActive(false);
        AdsRoot.SetActive(true);

        BgImage.sprite = data.BgImage;
        TipsImageCount.sprite = data.ImageTipsCount;

        // Counts show with a leading plus, so 3 hints reads "+3".
        TextTipsCount.text = "+" + data.TipsCount.ToString();
    }

    public void InitGold(TipsData data)
    {
        _data = data;

        gameObject.SetActive(true);

        BuyRoot.SetActive(true);
        AdsRoot.SetActive(false);

        BgImage.sprite = data.BgImage;
        TipsImageCount.sprite = data.ImageTipsCount;

        TextTipsCount.text = "+" + data.TipsCount.ToString();
        TextGoldValue.text = "+" + data.GoldValue.ToString();
    }

    public void OnClickAds()
    {
        // Hints are granted from inside the ad mediation callback, not when the button is pressed,
        // and only for a video watched to the end.
        AdsMediation.Instance.ShowRewardedVideo("Default", (bool isReward, string type, float amount) =>
        {
            if (!isReward)
            {
                return;
            }
            getTips();
        });
    }

    public void OnClickGold()
    {
        // The comparison is strict: with 100 gold a 100-gold pack is bought and leaves 0, while
        // with 99 an alert appears and nothing changes.
        if(DataManager.GetGold() < _data.GoldValue)
        {
            TheNextFlow.UnityPlugins.MobileNativePopups.OpenAlertDialog("Hello","Money is no enough","Ok",()=>
            {
                
            });
        }
        else
        {
            // The negative amount deducts the price before the hints are granted.
            DataManager.ChangGold(-_data.GoldValue);
            OFrameWork.NotificationDelegateCenter.DefaultCenter.dispatchEvent(MsgEvent.MsgReflashGold);

            getTips();
        }
    }

    void getTips()
    {
        DataManager.ChangeTips(_data.TipsCount);

        // MsgCloseTipsPanel is sent only from the completion callback of the hint display.
        UIManager.Instance.ShowTips(_data.TipsCount, ()=>
        {
            OFrameWork.NotificationDelegateCenter.DefaultCenter.dispatchEvent(MsgEvent.MsgCloseTipsPanel);
        });
    }
}
