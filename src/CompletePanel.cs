/*
 * Runs the level-complete screen. ShowComplete sets the shared state (_WinFirst, addMoney,
 * starValue), fills the gold, reward and star texts from DataManager, then shows the panel, whose
 * OnEnable queues the win sound and syncs the mute icon. ShowStar plays the star effect and, on a
 * first win, counts the star up and checks for a mode or role unlock. On a first win the continue
 * button needs two presses: the first adds the reward to gold and the second leaves the panel.
 */
using DG.Tweening;
using OFrameWork;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CompletePanel : MonoBehaviour
{
    public ParticleSystem PS_Star;

    public GameObject ShowMoneyRoot;
    public GameObject AdsMoneyRoot;

    public TextMeshProUGUI TextTotalMoney;
    public TextMeshProUGUI TextTotalStar;

    public TextMeshProUGUI CurrentMoney;
    public TextMeshProUGUI AdsMoney;

    public Image SoundOff;

    /// <summary>
    /// Set by ShowComplete and cleared by the first continue press, so the next press leaves the
    /// panel.
    /// </summary>
    bool _WinFirst;

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// The ad bonus, four times the win gold: 10 gold won gives 40.
    /// </summary>
    private int adsMoneyValue;

    public void OnEnable()
    {
        // The star effect stays hidden until ShowStar turns it on.
        PS_Star.gameObject.SetActive(false);
        // The win sound waits 1.5 s after the panel is enabled.
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1.5f);
        sequence.AppendCallback(() =>
        {
            AudioManager.SharedInstance.PlaySound("win");
        });
        ReflashSound();
    }

    /// <summary>
    /// The star total shown before ShowStar. On a first win it is one less than the stored total,
    /// so ShowStar can count it up.
    /// </summary>
    private int starValue;

    public void ShowStar()
    {
        PS_Star.gameObject.SetActive(true);
        // Only a first win adds a star. With a stored total of 5, ShowComplete showed 4, and this
        // shows 5 with a small pop.
        if (_WinFirst)
        {
            TextTotalStar.text = (starValue + 1).ToString();
            Sequence sequence = DOTween.Sequence();
            sequence.Append(TextTotalStar.transform.DOScale(1.1f, 0.15f).SetEase(Ease.OutSine));
            sequence.Append(TextTotalStar.transform.DOScale(1.0f, 0.15f).SetEase(Ease.InOutSine));
            sequence.AppendCallback(() =>
            {
                // A mode unlock comes first. Its popup gets DetectUnlockRole as the callback, so a
                // role unlock can still follow.
                if (!DetectUnlockMode())
                {
                    DetectUnlockRole();
                }
            });
        }

        Sequence sequenceSound = DOTween.Sequence();
        sequenceSound.AppendInterval(0.25f);
        sequenceSound.AppendCallback(() =>
        {
            AudioManager.SharedInstance.PlaySound("success");
        });
    }

    public void ShowComplete(bool winFirst, int winGold)
    {
        _WinFirst = winFirst;
        // If the panel was hidden, activating it runs OnEnable here, before the texts below are
        // filled.
        gameObject.SetActive(true);

        TextTotalMoney.text = DataManager.GetGold().ToString();
        if (winFirst)
        {
            // addMoney is what the continue button adds to gold. It is zero when the level was
            // already won before.
            addMoney = winGold;
            ShowMoneyRoot.SetActive(true);
            CurrentMoney.text = winGold.ToString();
            adsMoneyValue = winGold * 4;
            AdsMoney.text = "+" +  adsMoneyValue.ToString();
            // The ad offer is shown only if a rewarded video is loaded at this moment.
            if (AdsMediation.Instance.IsRewardedVideoReady("Default"))
            {
                AdsMoneyRoot.SetActive(true);
            }
            else
            {
                AdsMoneyRoot.SetActive(false);
            }

            starValue = DataManager.GetAllStar() - 1;
        }
        else
        {
            addMoney = 0;
            ShowMoneyRoot.SetActive(false);
            starValue = DataManager.GetAllStar();
        }
        TextTotalStar.text = starValue.ToString();
    }

    void DetectUnlockRole()
    {
        int id = DataManager.DetectUnlockRoleWithStar();
        // Only an id above zero counts as an unlock.
        if (id > 0)
        {
            DataManager.UnLockFaceDataWithID(id);
            UIManager.Instance.UnlockRole(id, null);
        }
    }

    bool DetectUnlockMode()
    {
        Mode mode = DataManager.DetectUnlockModeWithStar();
        if (mode != Mode.None)
        {
            UIManager.Instance.UnlockMode(mode, DetectUnlockRole);
            return true;
        }
        return false;
    }

    int addMoney;

    public void onClickDoubleMoney()
    {
        if (AdsMediation.Instance.IsRewardedVideoReady("Default"))
        {
            // The bonus is added only for a video watched to the end. The ad button is hidden
            // afterwards so it can't be doubled twice.
            AdsMediation.Instance.ShowRewardedVideo("Default", (isReward, type, amount) =>
            {
                if (!isReward)
                {
                    return;
                }
                // Example: 10 gold won plus 40 from the ad shows 50.
                addMoney += adsMoneyValue;
                CurrentMoney.text = addMoney.ToString();
                AdsMoneyRoot.SetActive(false);
            });
        }
      
    }

    public void onClickConinue()
    {
        AudioManager.SharedInstance.PlaySound("button");
        // On a first win, the first press adds addMoney to gold and animates the total, and the
        // panel stays open for a second press.
        if (_WinFirst)
        {
            _WinFirst = false;

            DataManager.ChangGold(addMoney);
            TextTotalMoney.text = DataManager.GetGold().ToString();

            Sequence sequence = DOTween.Sequence();
            sequence.Append(TextTotalMoney.transform.DOScale(1.5f, 0.2f).SetEase(Ease.OutSine));
            sequence.Append(TextTotalMoney.transform.DOScale(1f, 0.2f).SetEase(Ease.InOutSine));
            ShowMoneyRoot.SetActive(false);
        }
        else
        {
            PS_Star.gameObject.SetActive(false);

            UIManager.Instance.OnClickCompleteNext();
        }
    }

    public void ShowAds()
    {
        // If no interstitial is loaded, nothing happens.
        if (AdsMediation.Instance.IsInterstitialReady("Default"))
        {
            AdsMediation.Instance.ShowInterstitial("Default");
        }
    }

    public void BackMenu()
    {
        PS_Star.gameObject.SetActive(false);
        UIManager.Instance.CompleteToMode();
    }

    public void OnClickSound()
    {
        DataManager.ChangeSound();
        ReflashSound();
    }

    private void ReflashSound()
    {
        var volume = DataManager.GetSound();
        // The SoundOff icon is hidden only when the stored sound value is exactly 1.
        if (volume == 1)
        {
            SoundOff.gameObject.SetActive(false);
        }
        else
        {
            SoundOff.gameObject.SetActive(true);
        }
    }
}
