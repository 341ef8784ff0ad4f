/*
 * Shows one shop entry, either a remove-ads offer or a gold pack, with its store price taken from
 * Purchaser. Buying first installs a one-shot success handler on the shared Purchaser and then
 * starts the purchase; that handler grants the reward and refreshes the entry. A remove-ads entry
 * hides itself once the saved flag says ads are removed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Omen;
using OFrameWork;
using UnityEngine.Purchasing;

public class ShopItem : MonoBehaviour
{
    public GameObject AdsRoot;
    public GameObject ItemRoot;

    public Image BgImage;

    public Image ImageValue;
    public TextMeshProUGUI TextValue;
    public Image ItemLogo;
    public Text textRMB;

    private ShopData _data;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Turns both variant roots off and the item itself on, so each Init call starts from one known
    /// state.
    /// </summary>
    void CloseAll()
    {
        AdsRoot.SetActive(false);
        ItemRoot.SetActive(false);
        gameObject.SetActive(true);
    }

    public void InitAds(ShopData data)
    {
        CloseAll();
        AdsRoot.SetActive(true);
         _data = data;

        BgImage.sprite = data.BgImage;

        Product product = Purchaser.SharedInstance.GetProduct(_data.productId);

        // With no store product the price text keeps its prefab value, and Reflash is not reached
        // from here.
        if(product == null) {
			return;
		}

		textRMB.text = product.metadata.localizedPriceString;

        Reflash();
    }

    public void InitGold(ShopData data)
    {
        CloseAll();
        ItemRoot.SetActive(true);
         _data = data;

        BgImage.sprite = data.BgImage;

        ImageValue.sprite = data.ValueImage;
        ItemLogo.sprite = data.LogoImage;
        TextValue.text = data.GoldValue.ToString();

        Product product = Purchaser.SharedInstance.GetProduct(_data.productId);

        if(product == null) {
			return;
		}

		textRMB.text = product.metadata.localizedPriceString;
    }

    public void Reflash()
    {
        // Only remove-ads entries hide: a saved value of 1 hides the item, and any other value
        // shows it.
        if(_data.RemoveAds)
        {
            int nRemve = DataManager.GetRemoveAd();
            if(nRemve == 1){
                gameObject.SetActive(false);
                return;
            }
            else{
                gameObject.SetActive(true);
            }
        }
        Product product = Purchaser.SharedInstance.GetProduct(_data.productId);

        if(product == null) {
			return;
		}

		textRMB.text = product.metadata.localizedPriceString;

    }

    public void onClickBuy()
    {
        // Purchaser holds a single handler, so the entry pressed last owns it; the handler clears
        // itself after a success.
        Purchaser.SharedInstance.onPurchaseSuccessed = (string productId)=>
        {
            Product product = Purchaser.SharedInstance.GetProduct(_data.productId);

            if(product == null) {
                return;
            }

            if(_data.RemoveAds)
            {
                DataManager.SetRemoveAd();
            }
            else
            {
                // The gold is added, the gain is shown, and MsgReflashGold is sent so listening
                // panels redraw the balance.
                int gold = _data.GoldValue;

                DataManager.ChangGold(gold);
                UIManager.Instance.ShowGold(gold);
                NotificationDelegateCenter.DefaultCenter.dispatchEvent(MsgEvent.MsgReflashGold );

            }

            Reflash();

            Purchaser.SharedInstance.onPurchaseSuccessed = null;
        };
        Purchaser.SharedInstance.BuyProductID(_data.productId);
    }
}
