/*
 * Inspector settings for one mode, found through Configure.GetModeConfigure by mode: the level
 * file and count, sprites, ordered unlocking, the stars needed to unlock the mode, and the win
 * gold.
 */
using System;
using UnityEngine;

[Serializable]
public class ModeConfigure
{
    [SerializeField]
    public Mode mode;

    [SerializeField]
    public string FilePath;

    [SerializeField]
    public int LevelCount;

    [SerializeField]
    public Sprite LevelItemFrame;

    public Sprite ModeItemFrame;

    public Sprite ModeIcon;

    public Sprite ModeTitle;

    public Sprite LevelIcon;

    public Sprite GameIcon;

    [Tooltip("是否关卡要一关关打")]
    public bool LevelLock;

    [Tooltip("解锁这个模式需要的星星数量")]
    public int LevelUnlockStar;

    public int WinGold;
}
