using DG.Tweening;
using OFrameWork;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game bar: the mode's icon, the level number and the hint button with its count.
/// </summary>
public class HUDPanel : MonoBehaviour
{
    public GameObject Root;
    public Image GameIcon;
    public TextMeshProUGUI TextLevel;
    public TextMeshProUGUI TextTips;

    void Start()
    {
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgCloseTipsPanel, doEventReflashTips);
    }

    /// <summary>
    /// The bar drops in after the level list has slid away, then closes the input mask that
    /// UIManager opened.
    /// </summary>
    public void StartGameAnimation()
    {
        gameObject.SetActive(true);
        ReflashTips();

        Root.transform.localScale = Vector3.zero;
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(1f);
        sequence.Append(Root.transform.DOScale(1f, 0.25f).SetEase(Ease.OutBack));
        sequence.AppendCallback(() =>
        {
            UIManager.Instance.CloseInputMask();
        });
    }

    public void GameToLevelAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(Root.transform.DOScale(0f, 0.25f).SetEase(Ease.InBack));
        sequence.AppendCallback(() =>
        {
            gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// IGameManager calls this for every level it starts, Next on the complete panel included.
    /// </summary>
    public void ShowLevel(Mode mode, int level)
    {
        GameIcon.sprite = Configure.Instance.GetModeConfigure(mode).GameIcon;
        TextLevel.text = level.ToString();
    }

    /// <summary>
    /// Spends a hint to lay one unjoined line; with none left the hint shop opens instead.
    /// </summary>
    public void OnClickTips()
    {
        if (DataManager.GetTips() <= 0)
        {
            UIManager.Instance.ShowTipsPanel();
            return;
        }

        AudioManager.SharedInstance.PlaySound("button");
        if (IGameManager.Instance.ShowTips())
        {
            DataManager.ChangeTips(-1);
            ReflashTips();
        }
    }

    void ReflashTips()
    {
        TextTips.text = DataManager.GetTips().ToString();
    }

    void doEventReflashTips(Notification notification)
    {
        ReflashTips();
    }
}
