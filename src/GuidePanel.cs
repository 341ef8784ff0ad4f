/*
 * Opens and closes a guide popup with a scale animation on its root and a fade on its backdrop.
 */
using DG.Tweening;
using OFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class GuidePanel : MonoBehaviour
{
    public GameObject Root;
    public Image BgImage;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void ShowGuidePanel()
    {
        gameObject.SetActive(true);
        // The root pops from half size past 1.1 to 1, while the backdrop fades to 80% black.
        Root.transform.localScale = Vector3.one * 0.5f;
        Sequence sequence = DOTween.Sequence();
        sequence.Append(Root.transform.DOScale(1.1f, 0.25f).SetEase(Ease.OutSine));
        sequence.Append(Root.transform.DOScale(1.0f, 0.25f).SetEase(Ease.InOutSine));

        BgImage.color = new Color(0, 0, 0, 0);
        BgImage.DOFade(0.8f, 0.25f);
    }

    public void OnClickClosed()
    {
        AudioManager.SharedInstance.PlaySound("button");
        Sequence sequence = DOTween.Sequence();
        sequence.Append(Root.transform.DOScale(1.2f, 0.2f).SetEase(Ease.OutSine));
        sequence.Append(Root.transform.DOScale(0f, 0.2f).SetEase(Ease.InOutSine));

        // The backdrop fade starts 0.25 s in and ends at 0.65 s, when the object is deactivated.
        // Reopening through ShowGuidePanel resets the scale and colour.
        Sequence sequenceBg = DOTween.Sequence();
        sequenceBg.AppendInterval(0.25f);
        sequenceBg.Append(BgImage.DOFade(0, 0.4f));
        sequenceBg.AppendCallback(() => { gameObject.SetActive(false); });
    }
}
