/*
 * Plays a repeating pulse. A circle grows from MinCircle to MaxCircle over t1 + t2, stays opaque
 * for t1 and fades out over t2. At the same time, a middle transform grows to MaxMiddle over t1
 * and shrinks to MinMiddle over t2.
 */
using DG.Tweening;
using UnityEngine;

public class Temp : MonoBehaviour
{
    public SpriteRenderer circle;
    public Transform middle;

    public float MinCircle;
    public float MaxCircle;

    public float MinMiddle;
    public float MaxMiddle;

    public float t1;
    public float t2;

    // Start is called before the first frame update
    void Start()
    {
        Loop();
    }

    private void Loop()
    {
        Sequence sequence = DOTween.Sequence();
        circle.transform.localScale = Vector3.one * MinCircle;
        sequence.Append(circle.transform.DOScale(Vector3.one * MaxCircle, t2 + t1));
        // Each cycle starts the next when the circle's scale ends, so one cycle lasts t1 + t2, for
        // example 0.3 + 0.7 = 1 s.
        sequence.AppendCallback(Loop);

        Sequence sequenceFade = DOTween.Sequence();
        sequenceFade.Append(circle.DOFade(1, 0));
        sequenceFade.AppendInterval(t1);
        sequenceFade.Append(circle.DOFade(0, t2));


        Sequence sequenceMiddle = DOTween.Sequence();
        sequenceMiddle.Append(middle.DOScale(Vector3.one * MaxMiddle, t1));
        sequenceMiddle.Append(middle.DOScale(Vector3.one * MinMiddle, t2));
    }
}
