using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using OFrameWork;
using UnityEngine;

/// <summary>
/// The board of the level being played: builds it from the level file, turns the finger's moves
/// into lines and reports the win.
/// </summary>
public class IGameManager : MonoBehaviour
{
    [HideInInspector]
    public static IGameManager Instance = null;

    public Dot PrefabsDot;
    public Head PrefabsHead;
    public MapGrid PrefabsMapGrid;
    public Tap PrefabsTap;

    [Tooltip("棋盘宽度")]
    public float BoardWidth = 5f;

    [Tooltip("头像出现的时间")]
    public float HeadShowTime = 0.25f;

    [HideInInspector]
    public int MatrixLength;

    [HideInInspector]
    public List<Flow> ListFlow = new List<Flow>();

    private Mode mode;
    private int level;
    private bool playing;
    private FlowLineData lineData;
    private Dot[,] dots;
    private List<Head> listHead = new List<Head>();
    private List<GameObject> listBoard = new List<GameObject>();
    private Tap tap;
    private Flow curFlow;
    private Dot lastDot;
    private Hashtable mouseData = new Hashtable();

    void Awake()
    {
        Instance = this;
        tap = Instantiate(PrefabsTap);
        tap.SetWork(false);
    }

    void Start()
    {
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgMouseDown, doEventMouseDown);
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgMouseDrag, doEventMouseDrag);
        NotificationDelegateCenter.DefaultCenter.addEventListener(MsgEvent.MsgMouseUp, doEventMouseUp);
    }

    /// <summary>
    /// Mouse button 0 is the finger; its world position goes out with each message under "Pos".
    /// </summary>
    void Update()
    {
        string message = null;
        if (Input.GetMouseButtonDown(0))
        {
            message = MsgEvent.MsgMouseDown;
        }
        else if (Input.GetMouseButton(0))
        {
            message = MsgEvent.MsgMouseDrag;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            message = MsgEvent.MsgMouseUp;
        }

        if (message != null)
        {
            mouseData["Pos"] = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            NotificationDelegateCenter.DefaultCenter.dispatchEvent(message, mouseData);
        }
    }

    /// <summary>
    /// Level counts from 1 on screen and from 0 in the mode's files. Line i takes colour i + 1 and
    /// a face: set A on its first head, set B on its last.
    /// </summary>
    public void StartGame(Mode mode, int level, float delay)
    {
        CleanAll();
        this.mode = mode;
        this.level = level;

        ModeConfigure configure = Configure.Instance.GetModeConfigure(mode);
        TextAsset asset = Resources.Load<TextAsset>(configure.FilePath + (level - 1));
        DataMap map = JsonUtility.FromJson<DataMap>(Encryption.DecryString(asset.text));

        MatrixLength = map.MatrixLength;
        dots = new Dot[MatrixLength, MatrixLength];
        for (int row = 0; row < MatrixLength; row++)
        {
            for (int col = 0; col < MatrixLength; col++)
            {
                MapGrid grid = Spawn(PrefabsMapGrid, row, col);
                Dot dot = Spawn(PrefabsDot, row, col);
                dot.Grid = grid;
                dot.SpawnDot(DotType.None, row, col, LineDirection.None, ColorType.None);
                dots[row, col] = dot;
            }
        }

        lineData = new FlowLineData();
        FaceManager.Instance.ResetGame();
        for (int i = 0; i < map.ListDataLine.Count; i++)
        {
            LineData line = new LineData();
            foreach (RowCol rowCol in map.ListDataLine[i].ListRowCol)
            {
                line.AddDot(new DotData(rowCol.row, rowCol.col, (ColorType)(i + 1)));
            }
            lineData.AddLine(line);

            FaceView face = FaceManager.Instance.GetFace();
            Flow flow = new Flow();
            flow.AddHead(CreateHead(line.GetHead(), face.SetA, delay));
            flow.AddHead(CreateHead(line.GetTail(), face.SetB, delay));
            ListFlow.Add(flow);
        }

        playing = true;
        UIManager.Instance.UHUDPanel.ShowLevel(mode, level);
    }

    private Head CreateHead(DotData data, FaceSet faceSet, float delay)
    {
        Head head = Spawn(PrefabsHead, data.Row, data.Col);
        head.InitHead(DotType.Head, data.Row, data.Col, data.colorType, faceSet);
        head.StartGameAnimation(delay, HeadShowTime);
        dots[data.Row, data.Col].SpawnDot(DotType.Head, data.Row, data.Col, LineDirection.None, data.colorType);
        listHead.Add(head);
        return head;
    }

    /// <summary>
    /// Cells are BoardWidth / MatrixLength wide, row 0 at the top, centred on this object.
    /// </summary>
    private T Spawn<T>(T prefab, int row, int col) where T : Component
    {
        float size = BoardWidth / MatrixLength;
        T item = Instantiate(prefab);
        item.transform.SetParent(transform);
        item.transform.localScale = Vector3.one * size;
        item.transform.localPosition = new Vector3((col - (MatrixLength - 1) / 2f) * size, ((MatrixLength - 1) / 2f - row) * size, 0);
        listBoard.Add(item.gameObject);
        return item;
    }

    private Dot GetDot(Notification notification)
    {
        if (!playing)
        {
            return null;
        }
        float size = BoardWidth / MatrixLength;
        Vector3 pos = (Vector3)notification.data["Pos"] - transform.position;
        int col = Mathf.RoundToInt(pos.x / size + (MatrixLength - 1) / 2f);
        int row = Mathf.RoundToInt((MatrixLength - 1) / 2f - pos.y / size);
        if (row < 0 || col < 0 || row >= MatrixLength || col >= MatrixLength)
        {
            return null;
        }
        return dots[row, col];
    }

    private Head GetHead(int row, int col)
    {
        for (int i = 0; i < listHead.Count; i++)
        {
            if (listHead[i].Row == row && listHead[i].Col == col)
            {
                return listHead[i];
            }
        }
        return null;
    }

    /// <summary>
    /// A head starts its line afresh; the middle of a line goes on from that cell, keeping the part
    /// drawn from the first head (of a joined line, the longer part).
    /// </summary>
    void doEventMouseDown(Notification notification)
    {
        Dot dot = GetDot(notification);
        if (dot == null)
        {
            return;
        }

        Head head = GetHead(dot.Row, dot.Col);
        if (head != null)
        {
            StartFlow(head.DotFlow, dot);
        }
        else if (dot.DotFlow != null)
        {
            curFlow = dot.DotFlow;
            curFlow.CleanDot(dot, !curFlow.IsFullFlow() || curFlow.IsFrontDot(dot), true);
            lastDot = dot;
        }
        else
        {
            return;
        }

        SetLining();
        tap.SetColor(Configure.Instance.GetTapColor(curFlow.GetColorType()));
        tap.SetWork(true);
        tap.transform.position = (Vector3)notification.data["Pos"];
    }

    /// <summary>
    /// Only a step to a neighbouring cell counts. A cell of the line itself cuts the line back to
    /// it; a joined line goes no further; a head of another colour blocks; another line is cut
    /// where the finger crosses it.
    /// </summary>
    void doEventMouseDrag(Notification notification)
    {
        if (curFlow == null)
        {
            return;
        }
        tap.transform.position = (Vector3)notification.data["Pos"];

        Dot dot = GetDot(notification);
        if (dot == null || Mathf.Abs(dot.Row - lastDot.Row) + Mathf.Abs(dot.Col - lastDot.Col) != 1)
        {
            return;
        }

        if (curFlow.ListDot.Contains(dot))
        {
            bool joined = curFlow.IsFullFlow();
            curFlow.CleanDot(dot, true, true);
            lastDot = dot;
            if (curFlow.ListDot.Count == 0)
            {
                StartFlow(curFlow, dot);
            }
            if (joined)
            {
                SetLining();
            }
            return;
        }

        if (curFlow.IsFullFlow())
        {
            return;
        }

        Head head = GetHead(dot.Row, dot.Col);
        if (head != null && head.colorType != curFlow.GetColorType())
        {
            return;
        }

        MoveTo(dot);
        if (head != null)
        {
            CheckWin();
        }
    }

    void doEventMouseUp(Notification notification)
    {
        if (curFlow != null && !curFlow.IsFullFlow())
        {
            curFlow.SetHeadStatus(HeadStatus.Stay);
        }
        curFlow = null;
        tap.SetWork(false);
    }

    private void StartFlow(Flow flow, Dot dot)
    {
        flow.CleanDot();
        dot.SpawnDot(DotType.Head, dot.Row, dot.Col, LineDirection.None, flow.GetColorType());
        flow.AddDot(dot);
        curFlow = flow;
        lastDot = dot;
    }

    private void SetLining()
    {
        curFlow.SetHeadStatus(HeadStatus.Stay);
        GetHead(curFlow.ListDot[0].Row, curFlow.ListDot[0].Col).SetHeadStatus(HeadStatus.Lining);
    }

    /// <summary>
    /// Extends the line being drawn into dot, cutting the line that held it there.
    /// </summary>
    private void MoveTo(Dot dot)
    {
        Flow other = dot.DotFlow;
        if (other != null && other != curFlow)
        {
            other.CleanDot(dot, true, false);
            other.SetHeadStatus(HeadStatus.Stay);
        }

        LineDirection direction;
        if (dot.Row != lastDot.Row)
        {
            direction = dot.Row < lastDot.Row ? LineDirection.Up : LineDirection.Down;
        }
        else
        {
            direction = dot.Col < lastDot.Col ? LineDirection.Left : LineDirection.Right;
        }
        lastDot.SpawnDot(DotType.Line, lastDot.Row, lastDot.Col, direction, curFlow.GetColorType());
        curFlow.AddDot(dot);
        lastDot = dot;
    }

    /// <summary>
    /// Once every pair is joined: the win animation, the star saved, the rate check when the stars
    /// changed, then MsgComplete for UIManager.
    /// </summary>
    private void CheckWin()
    {
        for (int i = 0; i < ListFlow.Count; i++)
        {
            if (!ListFlow[i].IsFullFlow())
            {
                return;
            }
        }

        playing = false;
        curFlow = null;
        tap.SetWork(false);
        for (int i = 0; i < ListFlow.Count; i++)
        {
            ListFlow[i].WinAnimation();
        }

        bool winFirst = DataManager.SaveData(mode, level - 1);
        if (winFirst)
        {
            RateManager.Instance.ShowRate();
        }

        Hashtable data = new Hashtable();
        data.Add("Mode", mode);
        data.Add("Level", level);
        data.Add("winFirst", winFirst);
        data.Add("winGold", Configure.Instance.GetModeConfigure(mode).WinGold);
        NotificationDelegateCenter.DefaultCenter.dispatchEvent(MsgEvent.MsgComplete, data);
    }

    /// <summary>
    /// Lays the solution of the first unjoined line, cutting whatever lies on its path. False when
    /// no line is left to lay.
    /// </summary>
    public bool ShowTips()
    {
        if (!playing)
        {
            return false;
        }
        for (int i = 0; i < ListFlow.Count; i++)
        {
            if (ListFlow[i].IsFullFlow())
            {
                continue;
            }
            List<DotData> path = lineData.ListLine[i].ListDot;
            StartFlow(ListFlow[i], dots[path[0].Row, path[0].Col]);
            for (int j = 1; j < path.Count; j++)
            {
                MoveTo(dots[path[j].Row, path[j].Col]);
            }
            curFlow = null;
            tap.SetWork(false);
            CheckWin();
            return true;
        }
        return false;
    }

    public void GameToLevelAnimation()
    {
        playing = false;
        curFlow = null;
        tap.SetWork(false);
        foreach (Dot dot in dots)
        {
            dot.GameToLevelAnimation(0.15f);
        }
        for (int i = 0; i < listHead.Count; i++)
        {
            listHead[i].GameToLevelAnimation(0.25f);
        }

        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(0.5f);
        sequence.AppendCallback(CleanAll);
    }

    public void CleanAll()
    {
        for (int i = 0; i < listBoard.Count; i++)
        {
            Destroy(listBoard[i]);
        }
        listBoard.Clear();
        listHead.Clear();
        ListFlow.Clear();
        dots = null;
        curFlow = null;
        playing = false;
        if (tap)
        {
            tap.SetWork(false);
        }
    }
}
