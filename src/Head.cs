/*
 * Head is a Flow endpoint, shown through the Stay, Lining and Connect child groups plus a face.
 * InitHead loads sprites from Configure.Instance.GetHeadData and enters Stay. SetHeadStatus swaps
 * which groups and face sprites are visible and starts the looping lining pulse. Flow calls
 * ConnectFaceFrontAnimation to chain its connect cycle, WinAnimation to wobble the head, and
 * GameToLevelAnimation to stop the loops and shrink the head away. Each tween handle is killed
 * before it is rebuilt so loops do not stack.
 */
using UnityEngine;
using DG.Tweening;

public class Head : MonoBehaviour
{
    public GameObject Stay;
    public GameObject Connect;
    public SpriteRenderer StayMiddle;

    [Header("Lining")]
    public GameObject Lining;
    public SpriteRenderer LiningMiddle;
    public SpriteRenderer LiningCircle;
    /// <summary>
    /// The circle grows from LiningMinCircle to LiningMaxCircle over Liningt1 plus Liningt2. The
    /// middle grows over Liningt1 and shrinks back over Liningt2.
    /// </summary>
    public float LiningMinCircle;
    public float LiningMaxCircle;
    public float LiningMinMiddle;
    public float LiningMaxMiddle;
    public float Liningt1;
    public float Liningt2;


    [Header("Connect")]
    public SpriteRenderer ConnectCircle;
    /// <summary>
    /// Timing and scales for the looping connect circle in ConnectAnimation.
    /// </summary>
    public float ConnectDelay;
    public float ConnectT1;
    public float ConnectT2;
    public float ConnectMinCircle;
    public float ConnectMaxCircle;
    public float ConnectMinMiddle;
    public float ConnectMaxMiddle;

    [Header("Face")]
    public GameObject FaceRoot;
    public SpriteRenderer FaceBack;
    public SpriteRenderer FaceFront;


    [HideInInspector]
    public DotType dotType;
    [HideInInspector]
    public ColorType colorType;

    [HideInInspector]
    public int Row;
    [HideInInspector]
    public int Col;

    [HideInInspector]
    public Flow DotFlow;

    /// <summary>
    /// Current status, compared by SetHeadStatus so that repeated calls are ignored.
    /// </summary>
    HeadStatus headStatus;
    /// <summary>
    /// View data from GetHeadData, kept after InitHead.
    /// </summary>
    DotViewData data;

    /// <summary>
    /// Set by WinAnimation. After that, the face bounce is replaced by a plain 0.4s wait, equal to
    /// the 0.25s plus 0.15s bounce, so connect chains keep their timing without scaling the face.
    /// </summary>
    bool flag_Win;

    #region "动效序列"
    Sequence sequenceLiningCircle;
    Sequence sequenceLiningCircle2;
    Sequence sequenceLiningMiddle;
    Sequence sequenceConnectCircle;
    Sequence sequenceFaceFront;
    Sequence sequenceWin;
    #endregion

    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// A None type hides every visual group. Otherwise, missing view data logs and returns early,
    /// leaving the previous sprites and status. Found data fills the face, stay, lining and connect
    /// sprites, then enters Stay.
    /// </summary>
    public void InitHead(DotType MDotType, int MRow, int MCol, ColorType McolorType, FaceSet faceSet)
    {
        colorType = McolorType;
        dotType = MDotType;
        Row = MRow;
        Col = MCol;
        
        if (dotType == DotType.None)
        {
            Stay.SetActive(false);
            Lining.SetActive(false);
            Connect.SetActive(false);
            FaceRoot.SetActive(false);
        }
        else
        {
            data = Configure.Instance.GetHeadData(colorType);
            if (data == null)
            {
                Debug.Log("InitHead is null "+ colorType); 
                return;
            }
            FaceRoot.SetActive(true);

            {
                FaceBack.sprite = faceSet.Back;
                FaceFront.sprite = faceSet.Front;
            }
            
            StayMiddle.sprite = data.HeadStay;

            LiningMiddle.sprite = data.HeadLining_Middle;
            LiningCircle.sprite = data.HeadLining_Circle;

            ConnectCircle.sprite = data.HeadConnect_Circle;

            SetHeadStatus(HeadStatus.Stay);
        }
    }

    /// <summary>
    /// Returns false when the status is unchanged, which Flow uses to start the connect cycle only
    /// once. Stay shows the Stay group and the back face. Lining shows the Lining group and the
    /// back face, and restarts the pulse. Connect keeps the Lining pulse but shows the front face.
    /// Any other value only records the status and returns true.
    /// </summary>
    public bool SetHeadStatus(HeadStatus status)
    {
        if (status == headStatus)
        {
            return false;
        }

        this.headStatus = status;
        if (headStatus == HeadStatus.Stay)
        {
            {
                Stay.SetActive(true);
                Lining.SetActive(false);
                Connect.SetActive(false);

                FaceBack.gameObject.SetActive(true);
                FaceFront.gameObject.SetActive(false);

                // Killing a running face bounce also drops its pending callback, so a connect
                // chain stops at this head.
                if (sequenceFaceFront != null)
                {
                    sequenceFaceFront.Kill();
                }
            }

            return true;
        }
        else if (headStatus == HeadStatus.Lining)
        {
            {
                Stay.SetActive(false);
                Lining.SetActive(true);
                Connect.SetActive(false);

                FaceBack.gameObject.SetActive(true);
                FaceFront.gameObject.SetActive(false);

                if (sequenceFaceFront != null)
                {
                    sequenceFaceFront.Kill();
                }
            }

            LiningAnimation();

            return true;
        }
        else if (headStatus == HeadStatus.Connect)
        {
            {
                Stay.SetActive(false);
                Lining.SetActive(true);
                Connect.SetActive(false);

                FaceBack.gameObject.SetActive(false);
                FaceFront.gameObject.SetActive(true);
            }

            LiningAnimation();
            return true;
        }

        return true;
    }

    /// <summary>
    /// Runs three infinite loops. The circle scales up and jumps back to LiningMinCircle on each
    /// restart, while a second sequence shows it for Liningt1 and fades it over Liningt2, so both
    /// share the period Liningt1 plus Liningt2. The middle pulses up and down over that same
    /// period.
    /// </summary>
    void LiningAnimation()
    {
        if (sequenceLiningCircle != null)
        {
            sequenceLiningCircle.Kill();
        }
        sequenceLiningCircle = DOTween.Sequence();
        LiningCircle.transform.localScale = Vector3.one * LiningMinCircle;
        {
            sequenceLiningCircle.Append(LiningCircle.transform.DOScale(Vector3.one * LiningMaxCircle, Liningt2 + Liningt1));
            sequenceLiningCircle.SetLoops(-1);
        }

        if (sequenceLiningCircle2 != null)
        {
            sequenceLiningCircle2.Kill();
        }
        sequenceLiningCircle2 = DOTween.Sequence();
        {
            sequenceLiningCircle2.Append(LiningCircle.DOFade(1,0));
            sequenceLiningCircle2.AppendInterval(Liningt1);
            sequenceLiningCircle2.Append(LiningCircle.DOFade(0, Liningt2));
            sequenceLiningCircle2.SetLoops(-1);
        }

        if (sequenceLiningMiddle != null)
        {
            sequenceLiningMiddle.Kill();
        }
        LiningMiddle.transform.localScale = Vector3.one * LiningMinMiddle;
        sequenceLiningMiddle = DOTween.Sequence();
        {
            sequenceLiningMiddle.Append(LiningMiddle.transform.DOScale(Vector3.one * LiningMaxMiddle, Liningt1));
            sequenceLiningMiddle.Append(LiningMiddle.transform.DOScale(Vector3.one * LiningMinMiddle, Liningt2));
            sequenceLiningMiddle.SetLoops(-1);
        }

    }

    /// <summary>
    /// After ConnectDelay the circle grows to ConnectMaxCircle and shrinks back to
    /// ConnectMinCircle. The delay sits inside the sequence, so it repeats on every loop.
    /// </summary>
    void ConnectAnimation()
    {
        if (sequenceConnectCircle != null)
        {
            sequenceConnectCircle.Kill();
        }

        ConnectCircle.transform.localScale = Vector3.one * ConnectMinCircle;
        sequenceConnectCircle = DOTween.Sequence();
        {
            sequenceConnectCircle.AppendInterval(ConnectDelay);
            sequenceConnectCircle.Append(ConnectCircle.transform.DOScale(Vector3.one * ConnectMaxCircle, ConnectT1));
            sequenceConnectCircle.Append(ConnectCircle.transform.DOScale(Vector3.one * ConnectMinCircle, ConnectT2));
            sequenceConnectCircle.SetLoops(-1);
        }

    }

    /// <summary>
    /// Resets the front face to unit scale, bounces it to 1.25 over 0.25s and back to 1 over 0.15s,
    /// then runs the callback. Killing this sequence before it ends drops the callback.
    /// </summary>
    public void ConnectFaceFrontAnimation(Callback callback = null)
    {
        if (sequenceFaceFront != null)
        {
            sequenceFaceFront.Kill();
        }

        FaceFront.transform.localScale = Vector3.one;
        sequenceFaceFront = DOTween.Sequence();
        {

            if (!flag_Win)
            {
                sequenceFaceFront.Append(FaceFront.transform.DOScale(1.25f, 0.25f).SetEase(Ease.InOutSine));
                sequenceFaceFront.Append(FaceFront.transform.DOScale(1f, 0.15f).SetEase(Ease.InSine));
            }
            else
            {
                sequenceFaceFront.AppendInterval(0.4f);
            }


            if (callback != null)
            {
                sequenceFaceFront.AppendCallback(
                    () =>
                    {
                        if (callback != null)
                        {
                            callback();
                        }
                    }
                );
            }

        }

    }

    /// <summary>
    /// Pops the head in from zero to its current X scale on every axis after delay, with an
    /// overshooting ease.
    /// </summary>
    public void StartGameAnimation(float delay, float t1)
    {
        if (dotType == DotType.None)
        {
            return;
        }

        // Read before the scale is zeroed; otherwise the target scale would be zero.
        float localScale = this.transform.localScale.x;

        Sequence DotSequence = DOTween.Sequence();
        //开始动画
        {
            this.transform.localScale = Vector3.zero;
            DotSequence.AppendInterval(delay);
            DotSequence.Append(this.transform.DOScale(1 * localScale, t1).SetEase(Ease.OutBack));
        }
    }

    /// <summary>
    /// Rocks the head forever between -5 and 0 degrees using relative rotations of 0.15s each, and
    /// shrinks the face root to 0.45 over 0.2s.
    /// </summary>
    public void WinAnimation()
    {
        flag_Win = true;

        Sequence sequence = DOTween.Sequence();
        {
            this.transform.rotation = Quaternion.Euler(0, 0, -5);
            sequence.Append(this.transform.DOBlendableRotateBy(new Vector3(0, 0, 5), 0.15f).SetEase(Ease.InOutSine));
            sequence.Append(this.transform.DOBlendableRotateBy(new Vector3(0, 0, -5), 0.15f).SetEase(Ease.InOutSine));
            sequence.SetLoops(-1);
        }

        Sequence sequenceFace = DOTween.Sequence();
        {
            sequenceFace.Append(FaceRoot.transform.DOScale(0.45f, 0.2f));
        }
    }

    /// <summary>
    /// Stops the stored lining, connect and face sequences, then shrinks the head to zero over
    /// delay seconds with an InBack ease.
    /// </summary>
    public void GameToLevelAnimation(float delay)
    {
        if (dotType == DotType.None)
        {
            return;
        }

        if (sequenceLiningMiddle != null)
        {
            sequenceLiningMiddle.Kill();
        }

        if (sequenceLiningCircle != null)
        {
            sequenceLiningCircle.Kill();
        }

        if (sequenceLiningCircle2 != null)
        {
            sequenceLiningCircle2.Kill();
        }

        if (sequenceConnectCircle != null)
        {
            sequenceConnectCircle.Kill();
        }

        if (sequenceFaceFront != null)
        {
            sequenceFaceFront.Kill();
        }

        Sequence DotSequence = DOTween.Sequence();
        {
            DotSequence.Append(this.transform.DOScale(0, delay).SetEase(Ease.InBack));
        }

    }
}
