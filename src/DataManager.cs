/*
 * Keeps the player's progress in static state and persists it through PlayerPrefs: per-mode level
 * stars as JSON under each mode's name, face unlock flags as JSON under "_FaceGroupData", and
 * integer keys for gold, tips, ad removal, sound and guide. LoadData must run first, and only
 * after FaceManager has loaded its face table, because it builds the level list, matches the saved
 * face list to FaceManager's faces and recomputes face unlocks from the star total. After that,
 * saving a star can close the guide through AdsMediation, and the face unlock checks read the star
 * total across all modes.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TipsData
{
	public int TipsCount;
    public int GoldValue;

    public bool ads;

    public Sprite ImageTipsCount;
    public Sprite BgImage;
}

[System.Serializable]
public class ShopData
{
    public int GoldValue;
    public string productId;
    public bool RemoveAds;
    public Sprite ValueImage;
    public Sprite LogoImage;
    public Sprite BgImage;
}

/// <summary>
/// State of one face: UnLock is 1 when unlocked and 0 when locked, and the checks below test UnLock
/// == 1.
/// </summary>
[System.Serializable]
public class FaceData
{
    public int ID;
    public int UnLock;
}

/// <summary>
/// Wraps the list in a class because JsonUtility serializes objects, not a bare List; this whole
/// object is what gets stored under "_FaceGroupData".
/// </summary>
[System.Serializable]
public class FaceGroupData
{
    [SerializeField]
    public List<FaceData> ListData = new List<FaceData>();

    public int GetFaceCount()
    {
        return ListData.Count;
    }

    public void AddEmptyFace(int id)
    {
        FaceData p_FaceData = new FaceData();
        p_FaceData.ID = id;
        p_FaceData.UnLock = 0;

        ListData.Add(p_FaceData);
    }

    /// <summary>
    /// Linear search that returns the first entry with that ID, or null when none matches.
    /// </summary>
    public FaceData GetFaceDataWithID(int id)
    {
        for (int i = 0; i < ListData.Count; i++)
        {
            if(ListData[i].ID==id)
            {
                return ListData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Out-of-range indexes, negative ones included, give null instead of throwing.
    /// </summary>
    public FaceData GetFaceDataWithIndex(int index)
    {
        if (index<0 || index>=ListData.Count)
        {
            return null;
        }
        return ListData[index];
    }

    /// <summary>
    /// The index goes straight to List.RemoveAt, which throws when it is outside the list; LoadData
    /// only passes the last index.
    /// </summary>
    public void RemoveData(int index)
    {
        ListData.RemoveAt(index);
    }
}

/// <summary>
/// Star state of one mode: one int per level, 0 meaning not earned. The mode and count are kept so
/// that ResetAllLevel can rebuild the list.
/// </summary>
[System.Serializable]
public class DataLevel
{
    public Mode _mode;
    public int _levelCount;
    /// <summary>
    /// SerializeField makes JsonUtility include this private list, so the saved JSON restores the
    /// per-level values.
    /// </summary>
    [SerializeField]
    private List<int> ListLevel = new List<int>();
    /// <summary>
    /// Clears and refills with LevelCount zeros; for example, LevelCount 3 gives [0,0,0], and 0
    /// leaves the list empty.
    /// </summary>
    public void InitLevel(int LevelCount, Mode mode)
    {
        _mode = mode;
        _levelCount = LevelCount;
        ListLevel.Clear();
        for (int i = 0; i < LevelCount; i++)
        {
            ListLevel.Add(0);
        }
    }

    public int GetLevel(int index)
    {
        if (index < 0 || index >= ListLevel.Count)
        {
            return 0;
        }
        return ListLevel[index];
    }

    /// <summary>
    /// Out-of-range writes are ignored, and the caller gets no signal.
    /// </summary>
    public void SetLevel(int index, int defaultValue = 1)
    {
        if (index < 0 || index >= ListLevel.Count)
        {
            return;
        }
        ListLevel[index] = defaultValue;
    }

    /// <summary>
    /// Sums every level value, so [1,0,1] gives 2; GetAllStar adds these per-mode totals.
    /// </summary>
    public int GetLevelStar()
    {
        int sum = 0;
        for (int i = 0; i < ListLevel.Count; i++)
        {
            sum += ListLevel[i];
        }
        return sum;
    }

    public void Dump()
    {
    }
}

public class DataManager
{
    //目前已解锁关卡数据
    private static List<DataLevel> ListData = new List<DataLevel>();
    private static FaceGroupData _FaceGroupData = new FaceGroupData();

    //额外属性
    private static int Gold = 0;
    private static int Tips = 0;
    private static int RemoveAd = 0;
    private static int sound = 1;
    private static int guide = 0;

    /// <summary>
    /// Builds one DataLevel per configured mode, in configuration order. An empty or missing string
    /// under the mode name gives a fresh zeroed list; otherwise the saved JSON is restored as it
    /// stands.
    /// </summary>
    public static void LoadData(List<ModeConfigure> ListModeConfigure)
    {
        for (int i = 0; i < ListModeConfigure.Count; i++)
        {
            ModeConfigure config = ListModeConfigure[i];
            DataLevel level = new DataLevel();
            string s = PlayerPrefs.GetString(config.mode.ToString(), string.Empty);
            if (s == string.Empty)
            {
                level.InitLevel(config.LevelCount, config.mode);
            }
            else
            {
                level = JsonUtility.FromJson<DataLevel>(s);
            }
            ListData.Add(level);
        }

        // If the saved stars already reach the guide threshold, the guide is closed at startup,
        // the same way SaveData closes it after a new star.
        int allstar = GetAllStar();
        if(allstar >= Configure.Instance.GuideLevel)
        {
          Debug.Log(" allstar:" + allstar + " Configure.Instance.GuideLevel:" + Configure.Instance.GuideLevel);
          AdsMediation.Instance.CloseGuideHide(true);
        }

        string _FaceGroupStr = PlayerPrefs.GetString("_FaceGroupData", string.Empty);
        if (_FaceGroupStr != string.Empty)
        {
            _FaceGroupData = JsonUtility.FromJson<FaceGroupData>(_FaceGroupStr);
        }
        else
        {
            _FaceGroupData = new FaceGroupData();
        }

        int dataCount = _FaceGroupData.GetFaceCount();
        int faceCount = FaceManager.Instance.GetFaceCount();

        // Brings the saved face list to the length of FaceManager's table, matching by position.
        // With 5 saved and 8 in the table, locked entries are appended for the IDs at indices 5, 6
        // and 7; with 8 saved and 6 in the table, the last two are removed.
        if (dataCount < faceCount)
        {
            for (int i = dataCount; i < faceCount; i++)
            {
                FaceView face = FaceManager.Instance.GetFaceViewWithIndex(i);
                if (face == null)
                {
                    break;
                }
                _FaceGroupData.AddEmptyFace(face.ID);
            }
        }
        else if (dataCount > faceCount)
        {
            while (_FaceGroupData.GetFaceCount() > faceCount)
            {
                _FaceGroupData.RemoveData(_FaceGroupData.GetFaceCount() - 1);
            }
        }

        // Recomputes the unlock flags from the stars just loaded; the result stays in memory only
        // until UnLockFaceDataWithID or ResetFace saves the group.
        ReflashFaceInitData();

        // LoadRemoveAd and LoadSound also push their values into AdsMediation and the audio
        // manager.
        LoadGold();
        LoadTips();
        LoadRemoveAd();
        LoadSound();
        LoadGuide();
    }

    /// <summary>
    /// Writes defaultValue into one level of the mode and saves that mode's JSON, then returns
    /// true. It returns false without writing when the mode is not loaded or the level already
    /// holds that value. For example, level 2 at 0 with defaultValue 1 becomes 1 and returns true;
    /// a second call returns false.
    /// </summary>
    public static bool SaveData(Mode mode, int Level, int defaultValue = 1)
    {
        for (int i = 0; i < ListData.Count; i++)
        {
            DataLevel l = ListData[i];
            if (l._mode == mode)
            {
                int state = l.GetLevel(Level);
                if (state == defaultValue)
                {
                    return false;
                }
                l.SetLevel(Level, defaultValue);
                string s = JsonUtility.ToJson(l);
                PlayerPrefs.SetString(l._mode.ToString(), s);

                //关闭指导
                int allstar = GetAllStar();
                // Uses the total across all modes, so a star in any mode can close the guide.
                if(allstar >= Configure.Instance.GuideLevel)
                {
                  AdsMediation.Instance.CloseGuideHide(true);
                }

                return true;
            }
        }
        return false;
    }

    public static DataLevel GetData(Mode mode)
    {
        for (int i = 0; i < ListData.Count; i++)
        {
            DataLevel d = ListData[i];
            if (d._mode == mode)
            {
                return d;
            }
        }
        return null;
    }

    /// <summary>
    /// Total stars over every loaded mode; it is 0 before LoadData runs.
    /// </summary>
    public static int GetAllStar()
    {
        int allstar = 0;
        for (int i = 0; i < ListData.Count; i++)
        {
            allstar += ListData[i].GetLevelStar();
        }
        return allstar;
    }

    /// <summary>
    /// A mode counts as unlocked once the star total across all modes reaches its LevelUnlockStar;
    /// threshold 10 with 12 stars gives true. The mode must already be loaded, because its
    /// DataLevel is dereferenced.
    /// </summary>
    public static bool isUnlockMode(Mode mode)
    {
        ModeConfigure config = Configure.Instance.GetModeConfigure(mode);
        DataLevel l = DataManager.GetData(mode);
        int star = l.GetLevelStar();
        int allstar = DataManager.GetAllStar();
        int unlockstar = config.LevelUnlockStar;
        if (unlockstar > allstar)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Matches on equality only, so it reports a mode just when the total equals its threshold:
    /// with threshold 10 it returns the mode at exactly 10 stars and Mode.None at 11. The first
    /// match in configuration order wins.
    /// </summary>
    public static Mode DetectUnlockModeWithStar()
    {
        int allstar = GetAllStar();
        for (int i = 0, n = Configure.Instance.ListModeConfigure.Count; i < n; i++)
        {
            ModeConfigure config = Configure.Instance.ListModeConfigure[i];
            int unlockstar = config.LevelUnlockStar;
            if (unlockstar == allstar)
            {
                return config.mode;
            }
        }
        return Mode.None;
    }

    /// <summary>
    /// Faces with StartUnlock 1 are set unlocked. Faces tied to a mode follow that mode's unlock
    /// state and can be relocked. Faces with Mode.None, or with no entry in FaceManager, keep their
    /// saved flag.
    /// </summary>
    public static void ReflashFaceInitData()
    {

        for (int i = 0, n = _FaceGroupData.GetFaceCount(); i < n; i++)
        {
            FaceData data = _FaceGroupData.GetFaceDataWithIndex(i);
            FaceView view = FaceManager.Instance.GetFaceViewWithID(data.ID);

            if (view == null)
            {
                continue;
            }
            if (view.StartUnlock == 1)
            {
                data.UnLock = 1;
            }
            else
            {
                if (view.ModeUnlock == Mode.None)
                {
                    continue;
                }

                if (isUnlockMode(view.ModeUnlock))
                {
                    data.UnLock = 1;
                }
                else
                {
                    data.UnLock = 0;
                }
            }
        }

    }

    public static FaceData GetFaceDataWithId(int id)
    {
        for (int i = 0, n = _FaceGroupData.GetFaceCount(); i < n; i++)
        {
            FaceData data = _FaceGroupData.GetFaceDataWithIndex(i);
            if (data.ID == id)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// Unknown IDs are ignored; otherwise the flag is set and the whole face group is saved.
    /// </summary>
    public static void UnLockFaceDataWithID(int id)
    {
        FaceData data = DataManager.GetFaceDataWithId(id);
        if (data == null)
        {
            return;
        }
				Debug.Log("UnLockFaceDataWithID:"+id);

        data.UnLock = 1;

        string s = JsonUtility.ToJson(_FaceGroupData);
        PlayerPrefs.SetString("_FaceGroupData", s);
    }

    /// <summary>
    /// Appends the IDs of unlocked faces without clearing ListRes first, so the caller clears it,
    /// as FaceManager.ResetGame does.
    /// </summary>
    public static void FillUnLockFace(ref List<int> ListRes)
    {
        for (int i = 0, n = _FaceGroupData.GetFaceCount(); i < n; i++)
        {
            FaceData data = _FaceGroupData.GetFaceDataWithIndex(i);
            if (data.UnLock == 1)
            {
                ListRes.Add(data.ID);
            }
        }
    }

    /// <summary>
    /// Returns the first still-locked face, in saved order, whose LevelUnlock is above 0 and within
    /// the star total, or whose ModeUnlock mode is unlocked; LevelUnlock 15 with 20 stars
    /// qualifies. It returns -1 when no face qualifies and never sets a flag itself. Each saved ID
    /// needs a FaceView, since view is dereferenced.
    /// </summary>
    public static int DetectUnlockRoleWithStar()
    {
        int allstar = GetAllStar();
        for (int i = 0, n = _FaceGroupData.GetFaceCount(); i < n; i++)
        {
            FaceData data = _FaceGroupData.GetFaceDataWithIndex(i);
            FaceView view = FaceManager.Instance.GetFaceViewWithID(data.ID);
            if (data.UnLock == 1)
            {
                continue;
            }
            if (view.LevelUnlock > 0 && view.LevelUnlock <= allstar)
            {
                return data.ID;
            }
            else
            {
                Mode mode = view.ModeUnlock;
                if (mode == Mode.None)
                {
                    continue;
                }

                if (isUnlockMode(mode))
                {
                    return data.ID;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Goes through UnLockFaceDataWithID, so PlayerPrefs is written once per face.
    /// </summary>
    public static void UnlockAllFace()
    {
        for (int i = 0, n = _FaceGroupData.GetFaceCount(); i < n; i++)
        {
            FaceData data = _FaceGroupData.GetFaceDataWithIndex(i);
            UnLockFaceDataWithID(data.ID);
        }
    }

    /// <summary>
    /// Returns every face to its StartUnlock state, ignoring mode and star rules, then saves the
    /// group.
    /// </summary>
    public static void ResetFace()
    {
        for (int i = 0, n = _FaceGroupData.GetFaceCount(); i < n; i++)
        {
            FaceData data = _FaceGroupData.GetFaceDataWithIndex(i);
            FaceView view = FaceManager.Instance.GetFaceViewWithID(data.ID);

            if (view.StartUnlock == 1)
            {
                data.UnLock = 1;
            }
            else
            {
                data.UnLock = 0;
            }
        }

        string s = JsonUtility.ToJson(_FaceGroupData);
        PlayerPrefs.SetString("_FaceGroupData", s);
    }

    private static void LoadGold()
    {
        Gold = PlayerPrefs.GetInt("Gold", 0);
    }

    public static int GetGold()
    {
        return Gold;
    }

    /// <summary>
    /// Adds the value and clamps to 0..999999999 before saving; 100 gold with -150 gives 0.
    /// </summary>
    public static int ChangGold(int value)
    {
        Gold+=value;
        if(Gold<=0)
        {
            Gold = 0;
        }
        if (Gold >= 999999999)
        {
            Gold = 999999999;
        }
        PlayerPrefs.SetInt("Gold", Gold);
        return Gold;
    }

    private static void ResetGold()
    {
        Gold = 0;
        PlayerPrefs.SetInt("Gold", Gold);
    }

    //提示
    private static void LoadTips()
    {
        Tips = PlayerPrefs.GetInt("Tips", 3);
    }

    public static int GetTips()
    {
        return Tips;
    }

    //消耗提示或增加提示
    public static int ChangeTips(int value)
    {
        Tips += value;
        if (Tips < 0)
        {
            Tips = 0;
        }
        if (Tips > 999)
        {
            Tips = 999;
        }
        PlayerPrefs.SetInt("Tips", Tips);
        return Tips;
    }

    /// <summary>
    /// Resets to the starting count of 3, which is also the load default, not to 0.
    /// </summary>
    public static void ResetTips()
    {
        Tips = 3;
        PlayerPrefs.SetInt("Tips", Tips);
    }

    //移除广告
    private static void LoadRemoveAd()
    {
        RemoveAd = PlayerPrefs.GetInt("RemoveAd", 0);
        // Applied right after loading, so a stored removal takes effect in each session.
        RemoveAllAd();
    }

    public static int GetRemoveAd()
    {
        return RemoveAd;
    }

    public static void SetRemoveAd()
    {
        RemoveAd = 1;
        PlayerPrefs.SetInt("RemoveAd", RemoveAd);
        RemoveAllAd();
    }

    private static void RemoveAllAd()
    {
        // Acts only when the flag is 1; nothing here turns ads back on, so ResetRemoveAd changes
        // only the stored value.
        if(RemoveAd==1)
        {
            AdsMediation.Instance.removeads = true;
            AdsMediation.Instance.HideBanner("Default");
        }
    }

    private static void ResetRemoveAd()
    {
        RemoveAd = 0;
        PlayerPrefs.SetInt("RemoveAd", RemoveAd);
    }


    //声音
    private static void LoadSound()
    {
        sound = PlayerPrefs.GetInt("Sound", 1);
        ControlSound();
    }

    public static int GetSound()
    {
        return sound;
    }

    public static int ChangeSound()
    {
        // Toggles between 1 and 0, so it depends on the stored value being one of those two.
        sound = 1-sound;
        PlayerPrefs.SetInt("Sound", sound);
        ControlSound();
        return sound;
    }

    private static void ControlSound()
    {
        // Music and sound effects are always muted or unmuted together.
        if(sound==1)
        {
          OFrameWork.AudioManager.SharedInstance.AllMusicMute(false);
          OFrameWork.AudioManager.SharedInstance.AllSoundMute(false);
        }
        else
        {
          OFrameWork.AudioManager.SharedInstance.AllMusicMute(true);
          OFrameWork.AudioManager.SharedInstance.AllSoundMute(true);
        }
    }

    //guide
    private static void LoadGuide()
    {
        guide = PlayerPrefs.GetInt("Guide", 0);
    }

    public static int GetGuide()
    {
        return guide;
    }

    public static void SetGuide(int value)
    {
        guide =value;
        PlayerPrefs.SetInt("Guide", guide);
    }

    private static void ResetGuide()
    {
        guide = 0;
        PlayerPrefs.SetInt("Guide", guide);
    }

    //全部重置
    public static void ResetAll()
    {
        ResetAllLevel();
        ResetTips();
        ResetRemoveAd();
        ResetFace();
        ResetGold();
        ResetGuide();
    }

    /// <summary>
    /// Rebuilds each loaded mode with its own stored level count, all zeros, and saves it.
    /// </summary>
    public static void ResetAllLevel()
    {
        for (int i = 0; i < ListData.Count; i++)
        {
            DataLevel l = ListData[i];
            l.InitLevel(l._levelCount, l._mode);
            string s = JsonUtility.ToJson(l);
            PlayerPrefs.SetString(l._mode.ToString(), s);
        }
    }

}
