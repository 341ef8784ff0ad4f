/*
 * Runs the shop popup. It builds one ShopItem per ListData entry and keeps the gold label current
 * through the MsgReflashGold notification. The root pops in and out with DOTween scale tweens
 * while the background fades. The listener is added in Start and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using OFrameWork;

public class ShopPanel : MonoBehaviour
{
    public GameObject prefabsShopItem;
    public Transform ShopItemParent;

    public TextMeshProUGUI TextGold;

    public GameObject Root;

    public Image BgImage;

    public ScrollRect Scroll;

    public List<ShopData> ListData = new List<ShopData>();

    private List<ShopItem> ListShopItem = new List<ShopItem>();
    
    // Start is called before the first frame update
    void Start()
    {
        // Paired with the removal in OnDestroy so that no notification reaches a destroyed panel.
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgReflashGold,doEventReflash);

        for(int i = 0; i < ListData.Count ; i++)
        {
            ShopData data = ListData[i];

            GameObject itemGameObect = Instantiate(prefabsShopItem);

            itemGameObect.transform.SetParent(ShopItemParent);

            itemGameObect.transform.localScale = Vector3.one;

            itemGameObect.SetActive(true);

            ShopItem item = itemGameObect.GetComponent<ShopItem>();

            ListShopItem.Add(item);

            // The RemoveAds flag picks which item variant is built.
            if(data.RemoveAds)
            {
                item.InitAds(data);
            }
            else
            {
                item.InitGold(data);
            }
           
        }
    }

    void OnDestroy()
    {
        NotificationDelegateCenter.DefaultCenter.removeEventListener(MsgEvent.MsgReflashGold, doEventReflash);
    }

    public void ShowShowPanel()
    {
        gameObject.SetActive(true);

        // Opens from half size, overshoots to 1.1 over 0.25 s, then settles to 1.0 over another
        // 0.25 s, 0.5 s in all.
        Root.transform.localScale = Vector3.one * 0.5f;

        Sequence sequence = DOTween.Sequence();

        sequence.Append(
            Root.transform.DOScale(
                1.1f,
                0.25f
            ).SetEase(Ease.OutQuad)
        );

        sequence.Append(
            Root.transform.DOScale(
                1.0f,
                0.25f
            ).SetEase(Ease.InQuad)
        );

        // The background starts transparent and fades to 0.8 alpha alongside the first scale step.
        BgImage.color = new Color(0,0,0,0);

        BgImage.DOFade(0.8f, 0.25f);

    }

    public void ClosePanel()
    {
         AudioManager.SharedInstance.PlaySound("button");

        Sequence sequence = DOTween.Sequence();

        sequence.Append(
            Root.transform.DOScale(
                1.2f,
                0.2f
            ).SetEase(Ease.OutQuad)
        );

        sequence.Append(
            Root.transform.DOScale(
                0f,
                0.2f
            ).SetEase(Ease.InQuad)
        );

        Sequence sequenceBg = DOTween.Sequence();

        // The scale collapse ends at 0.4 s; the fade runs from 0.25 s to 0.65 s, so the panel is
        // deactivated only after both have finished.
        sequenceBg.AppendInterval(0.25f);

        sequenceBg.Append(
           BgImage.DOFade(0.0f, 0.4f)
        );

        sequenceBg.AppendCallback(()=>
        {
            gameObject.SetActive(false);
        });
    }

    void OnEnable()
    {
        // On first activation OnEnable runs before Start, so this list is still empty then and the
        // items get their state from their Init calls instead.
        for(int i = 0; i < ListShopItem.Count ; i++)
        {
            ShopItem item = ListShopItem[i];

            item.Reflash();
        }

        TextGold.text = DataManager.GetGold().ToString();

        // Every opening starts at the top of the list.
        Scroll.verticalNormalizedPosition = 1;
    }

    void doEventReflash(Notification notification)
    {
        TextGold.text = DataManager.GetGold().ToString();
    }
}
