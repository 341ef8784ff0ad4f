/*
 * Dot is the per-cell view of one step of a drawn path. SpawnDot sets its type, direction and
 * color, takes a sprite and rotation from Configure.Instance.GetDotViewData, and tints the owning
 * MapGrid. A Flow attaches and detaches the dot through FlowAdd and FlowRemove. The Flow also
 * drives the dot's arrow pulse through SetDotStatus, which builds a DOTween sequence on
 * ArrowRenderer. GameToLevelAnimation stops these sequences and fades the renderers out.
 */
using UnityEngine;
using DG.Tweening;

public class Dot : MonoBehaviour
{
    public int Row;
    public int Col;
    public SpriteRenderer LineRenderer;
    public SpriteRenderer ArrowRenderer;

    [HideInInspector]
    public Dot shortDotParent;

    public DotType dotType;
    public ColorType colorType;
    public LineDirection direction;

    [HideInInspector]
    public MapGrid Grid;

    public Flow DotFlow;
    public SpriteRenderer Renderer;

    public float ConnectDuration;
    public float ConnectDelay;
    public float ConnectT1;
    public float ConnectT2;

    /// <summary>
    /// Handles are kept so a later call can Kill the running tween on the same renderer before
    /// starting another, instead of stacking tweens.
    /// </summary>
    Sequence sequenceConnect;
    Sequence sequenceConnectRenderer;
    Sequence seqArrow;

    /// <summary>
    /// Last status given to SetDotStatus; SetDotStatus compares it with _flipx to ignore repeated
    /// calls.
    /// </summary>
    DotStatus dotStatus;

    private bool _flipx;

    // Start is called before the first frame update
    void Start()
    {
        ArrowRenderer.gameObject.SetActive(false);
        LineRenderer.gameObject.SetActive(false);

        if (LineRenderer != null)
        {
            SetDotStatus(DotStatus.None);
        }
    }

    /// <summary>
    /// A None type, or missing view data for this type, direction and color, leaves no sprite and
    /// clears the grid cell. A Head type shows HeadStay and a Line type shows LineSprite. Any other
    /// type shows no sprite but still takes the configured rotation and tap color.
    /// </summary>
    public void SpawnDot(DotType dottype, int row, int col, LineDirection lineDirection, ColorType Color)
    {
        dotType = dottype;
        colorType = Color;
        direction = lineDirection;

        Row = row;
        Col = col;
    
        if (dotType == DotType.None)
        {
            Renderer.sprite = null;
            // Only the None branch drops DotFlow; the missing-data branch below keeps it.
            DotFlow = null;
            if (this.Grid)
            {
                this.Grid.SetEmpty();
            }
            return;
        }
        else
        {
            float angle = 0;
            // The lookup fills angle, which is applied below as a Z rotation of the sprite.
            DotViewData data = Configure.Instance.GetDotViewData(dottype, lineDirection, Color, ref angle);
            if (data == null)
            {
                Renderer.sprite = null;

                if (this.Grid)
                {
                    this.Grid.SetEmpty();
                }
                return;
            }
            else
            {
                if(dottype == DotType.Head)
                {
                    Renderer.sprite = data.HeadStay;
                }
                else if (dottype == DotType.Line)
                {
                    Renderer.sprite = data.LineSprite;
                }
                else
                {
                    Renderer.sprite = null;
                }

                Renderer.gameObject.transform.rotation = Quaternion.Euler(0,0, angle);
                if (this.Grid)
                {
                    this.Grid.SetColor(data.TapColor);
                }
            }
        }

        // Resetting to None hides any arrow left from the dot's previous contents.
        if(LineRenderer != null)
        {
            SetDotStatus(DotStatus.None);
        }

    }

    public void FlowAdd(Flow flow)
    {
        DotFlow = flow;
    }

    /// <summary>
    /// Head dots keep their type and sprite when they leave a flow; any other dot is emptied.
    /// </summary>
    public void FlowRemove(Flow flow)
    {
        DotFlow = null;

        if (dotType == DotType.Head)
        {
            return;
        }

        SetEmpty();
    }

    /// <summary>
    /// The grid cell is cleared only when no flow holds this dot. FlowRemove nulls DotFlow first,
    /// so removed dots do clear their cell.
    /// </summary>
    public void SetEmpty()
    {
        dotType = DotType.None;
        Renderer.sprite = null;
        colorType = ColorType.None;

        if (this.Grid && DotFlow == null)
        {
            this.Grid.SetEmpty();
        }

        SetDotStatus(DotStatus.None);
    }

    /// <summary>
    /// Scans DotFlow.ListDot from the end and returns the entry just before this dot. It returns
    /// null when the dot is first, absent, or not in a flow. For example, with the list [A, B, C],
    /// calling it on C returns B.
    /// </summary>
    public Dot PreviousFlowDot()
    {
        if (DotFlow == null)
        {
            return null;
        }
        
        for (int i = DotFlow.ListDot.Count - 1; i >= 0; i--)
        {
            Dot dot = DotFlow.ListDot[i];
            if (dot == this)
            {
                if (i > 0)
                {
                    return DotFlow.ListDot[i - 1];
                }
                else
                {
                    return null;
                }
            }
        }
        
        return null;
    }


    /// <summary>
    /// A repeat of the same status and flip is ignored, so a running arrow is not restarted. For
    /// any other status, the arrow starts transparent at half scale, mirrored on X when flipX is
    /// set. It waits ConnectDelay, fades in over 0.25s while scaling to 1.1 times that scale over
    /// 0.5s, runs the callback, waits 0.25s and then fades out over 0.5s.
    /// </summary>
    public void SetDotStatus(DotStatus status, float ConnectDelay = 0f, float waitNext = 0f, bool flipX = false, Callback callback = null)
    {
        if (status == dotStatus && _flipx == flipX)
        {
            return;
        }

        dotStatus = status;
        _flipx = flipX;

        // None hides the line and the arrow, stops both of their sequences and keeps the dot
        // sprite at unit scale.
        if (dotStatus == DotStatus.None)
        {

            LineRenderer.gameObject.SetActive(false);
            if (sequenceConnectRenderer != null)
            {
                sequenceConnectRenderer.Kill();
            }

            //这里原本设置为0 ，避免跳跃改成1
            Renderer.transform.localScale = Vector3.one;

            ArrowRenderer.gameObject.SetActive(false);
            if (seqArrow != null)
            {
                seqArrow.Kill();
            }

            return;
        }
   
        ArrowRenderer.gameObject.SetActive(true);
        ArrowRenderer.color = new Color(1,1,1, 0);
        ArrowRenderer.gameObject.transform.localScale = Vector3.one * 0.5f;
        if (seqArrow != null)
        {
            seqArrow.Kill();
        }

        Vector3 scale = new Vector3(1, 1, 1);
        if (flipX) {
            scale.x = -1;
        }
        ArrowRenderer.gameObject.transform.localScale = scale * 0.5f;

        seqArrow = DOTween.Sequence();
        seqArrow.AppendInterval(ConnectDelay);
        seqArrow.Append(ArrowRenderer.DOFade(1, 0.25f));

        // Join runs the scale alongside the fade. The appended callback therefore fires after the
        // longer 0.5s scale, not after the 0.25s fade.
        seqArrow.Join(ArrowRenderer.transform.DOScale(scale * 1.1f, 0.5f).SetEase(Ease.InOutSine));

        if (callback != null) {
            seqArrow.AppendCallback(()=>{
                callback.Invoke();
            });
        }

        seqArrow.AppendInterval(0.25f);
        seqArrow.Append(ArrowRenderer.DOFade(0, 0.5f));
    }

    /// <summary>
    /// Dots without a sprite are skipped. Running sequences are stopped first so they cannot fight
    /// the fade. Each renderer then fades to zero over 0.15s in its own sequence, so the three
    /// fades run in parallel.
    /// </summary>
    public void GameToLevelAnimation(float t1)
    {

        if (Renderer.sprite == null)
        {
            return;
        }

        if (sequenceConnectRenderer != null)
        {
            sequenceConnectRenderer.Kill();
        }

        if (sequenceConnect != null)
        {
            sequenceConnect.Kill();
        }
        if (seqArrow != null)
        {
            seqArrow.Kill();
        }

        {
            Sequence DotSequence = DOTween.Sequence();
            DotSequence.Append(Renderer.DOFade(0, 0.15f));
        }

        {
            Sequence DotSequence = DOTween.Sequence();
            DotSequence.Append(LineRenderer.DOFade(0, 0.15f));
        }

        {
            Sequence DotSequence = DOTween.Sequence();
            DotSequence.Append(ArrowRenderer.DOFade(0, 0.15f));
        }

    }

    public void Dump()
    {
        Debug.Log("Row:" + Row);
        Debug.Log("Col:" + Col);
        Debug.Log("dotType:" + dotType);
    }


}
