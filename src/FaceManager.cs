/*
 * Loads the face table from a text asset into FaceView entries whose sprites come from Resources
 * under "Head/", offers lookups by index and ID, and deals random unlocked faces during play.
 * Awake sets the static Instance and loads the table, which must happen before
 * DataManager.LoadData reads it. ResetGame then fills the pool of unlocked IDs from DataManager,
 * and GetFace draws from that pool without repeats.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FaceSet
{
    public Sprite Back;
    public Sprite Front;
    /// <summary>
    /// Both paths are relative to Resources/Head/; Resources.Load returns null for a missing sprite
    /// rather than throwing.
    /// </summary>
    public void Init(string path1, string path2)
    {
        string pTemp = "Head/";
        Back = Resources.Load<Sprite>(pTemp + path1);
        Front = Resources.Load<Sprite>(pTemp + path2);
    }

    public void Dump()
    {

    }
}

[System.Serializable]
public class FaceView
{
    public int ID;
    [SerializeField]
    public FaceSet SetA = new FaceSet();
    [SerializeField]
    public FaceSet SetB = new FaceSet();
    public Sprite NameSprite;

    public int StartUnlock;
    public Mode ModeUnlock;
    public int LevelUnlock;
    public int LoginUnLock;
    public int GoldUnlock;

    public void Dump()
    {
    }
}

public class FaceManager : MonoBehaviour
{

    [HideInInspector]
    public static FaceManager Instance = null;
    public string FilePath;
    public bool DumpFlag;

    public List<FaceView> ListFace = new List<FaceView>();
    //----------------------运行时--------------
    private List<int> ListUnLockFaceID = new List<int>();
    //------------------------------------------
    void Awake()
    {
        Instance = this;

        LoadConfigure();
    }

    // Use this for initialization
    void Start()
    {

    }

    private void LoadConfigure()
    {
        // Each row is one face: ID, two SetA paths, two SetB paths, the name sprite path, then
        // StartUnlock, ModeUnlock, LevelUnlock, LoginUnLock and GoldUnlock.
        List<List<string>> pTableArrayResult = OFrameWork.UtilityFile.DecodeByTextAsset(FilePath);
        if (pTableArrayResult == null)
        {
            return;
        }
        // One try covers the whole loop, so a bad row, such as one with fewer than 11 columns,
        // stops loading at that row and keeps the faces added before it.
        try
        {
            for (int i = 0, n = pTableArrayResult.Count; i < n; i++)
            {
                List<string> pLine = pTableArrayResult[i];

                FaceView face = new FaceView();
                face.ID = OFrameWork.StringHelper.ConvertToInt(pLine[0]);


                string a1 = pLine[1];
                string a2 = pLine[2];

                string b1 = pLine[3];
                string b2 = pLine[4];

                face.SetA.Init(a1, a2);
                face.SetB.Init(b1, b2);

                string namepath = "Head/" + pLine[5];
                face.NameSprite = Resources.Load<Sprite>(namepath);

                face.StartUnlock = OFrameWork.StringHelper.ConvertToInt(pLine[6]);
                face.ModeUnlock = OFrameWork.StringHelper.ConvertToEnum<Mode>(pLine[7]);
                face.LevelUnlock = OFrameWork.StringHelper.ConvertToInt(pLine[8]);
                face.LoginUnLock = OFrameWork.StringHelper.ConvertToInt(pLine[9]);
                face.GoldUnlock = OFrameWork.StringHelper.ConvertToInt(pLine[10]);

                ListFace.Add(face);

                if (DumpFlag)
                {
                    face.Dump();
                }
            }
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
            OFrameWork.Log.E(stackTrace.GetFrame(0) + ex.Message);
        }
    }

    public int GetFaceCount()
    {
        return ListFace.Count;
    }

    public FaceView GetFaceViewWithIndex(int index)
    {
        // Indexes past the end give null, which DataManager.LoadData uses to stop filling.
        if (index >= ListFace.Count)
        {
            return null;
        }
        return ListFace[index];
    }

    public FaceView GetFaceViewWithID(int id)
    {
        for (int i = 0; i < ListFace.Count; i++)
        {
            if (ListFace[i].ID == id)
            {
                return ListFace[i];
            }
        }
        return null;
    }

    //----------------------------运行时--------------------------------
    public void ResetGame()
    {
        ListUnLockFaceID.Clear();
        DataManager.FillUnLockFace(ref ListUnLockFaceID);
    }

    /// <summary>
    /// Picks a random index (the int Range excludes its upper bound) and removes it, so each
    /// unlocked face is dealt at most once per ResetGame; the pool must not be empty when this is
    /// called.
    /// </summary>
    public FaceView GetFace()
    {
        int index = Random.Range(0, ListUnLockFaceID.Count);
        int targetID = ListUnLockFaceID[index];
        ListUnLockFaceID.RemoveAt(index);
        return this.GetFaceViewWithID(targetID);
    }


}
