/*
 * Inspector entry of sprites and a tap colour for one dot colour; Configure finds it by matching
 * color.
 */
using System;
using UnityEngine;

[Serializable]
public class DotViewData
{
    public Sprite HeadStay;

    public Sprite HeadLining_Circle;

    public Sprite HeadLining_Middle;

    public Sprite HeadConnect_Circle;

    public Sprite HeadConnect_Middle;

    public Sprite LineSprite;

    public ColorType color;

    public Color TapColor;
}
