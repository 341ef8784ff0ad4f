/*
 * Holds scene-wide game settings from the Inspector and exposes them through a static Instance.
 * Awake sets Instance and hands the mode list to DataManager.LoadData before any Start runs; Start
 * then applies two test switches. Each lookup method scans its list in order and returns the first
 * entry whose key matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class Configure : MonoBehaviour
{
    [Header("给渠道测试使用的")]
    public bool testShutdownapp;

    public bool FaceAllUnlock;
    public bool OpenAllLevel;

    [Header("新手引导关卡数量")] 
    public int GuideLevel = 5;
    
    [Header("关卡配置")]
    public List<ModeConfigure> ListModeConfigure = new List<ModeConfigure>();
    
    [Header("显示配置")]
    public List<DotViewData> ListDotView = new List<DotViewData>();

    public List<DotLineView> ListLineView = new List<DotLineView>();

    /// <summary>
    /// Set in Awake, so it stays null until this component has woken, and a later instance would
    /// replace it.
    /// </summary>
    [HideInInspector]
    public static Configure Instance = null;

    private void Awake()
    {
        Instance = this;

        DataManager.LoadData(ListModeConfigure);
    }

    void Start()
    {
        // Setting every positive unlock star count to zero opens all modes; this runs after
        // LoadData has already received the list.
        if (OpenAllLevel)
        {
            for (int i = 0; i < ListModeConfigure.Count; i++)
            {
                if (ListModeConfigure[i].LevelUnlockStar > 0)
                {
                    ListModeConfigure[i].LevelUnlockStar = 0;
                }
            }
        }
        if (FaceAllUnlock)
        {
            DataManager.UnlockAllFace();
        }
    }

    public ModeConfigure GetModeConfigure(Mode mode)
    {
        for (int i = 0; i < ListModeConfigure.Count; i++)
        {
            if (ListModeConfigure[i].mode == mode)
            {
                return ListModeConfigure[i];
            }
        }

        return null;
    }


    /// <summary>
    /// Falls back to white when no entry has that colour.
    /// </summary>
    public Color GetTapColor(ColorType colorType)
    {
        for (int i = 0; i < ListDotView.Count; i++)
        {
            if (ListDotView[i].color == colorType)
            {
                return ListDotView[i].TapColor;
            }
        }

        return Color.white;
    }


    public DotViewData GetHeadData(ColorType color)
    {
        for (int i = 0; i < ListDotView.Count; i++)
        {
            if (ListDotView[i].color == color)
            {
                return ListDotView[i];
            }
        }

        return null;
    }

    /// <summary>
    /// The rotation comes from the line direction and the returned entry from the colour; rotation
    /// is set even when null is returned.
    /// </summary>
    public DotViewData GetDotViewData(DotType dotType, LineDirection lineDirection, ColorType color, ref float rotation)
    {
        rotation = getLineRotation(lineDirection);
        for (int i = 0; i < ListDotView.Count; i++)
        {
            if (ListDotView[i].color == color)
            {
                return ListDotView[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns 0 when no entry lists that direction.
    /// </summary>
    private float getLineRotation(LineDirection lineDirection)
    {
        for (int i = 0; i < ListLineView.Count; i++)
        {
            if (ListLineView[i].lineDirection == lineDirection)
            {
                return ListLineView[i].Rotation;
            }
        }

        return 0;
    }
}
