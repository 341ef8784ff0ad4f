/*
 * Inspector entry pairing a line direction with the rotation Configure returns for it.
 */
using System;
using UnityEngine;

[Serializable]
public class DotLineView
{
    public LineDirection lineDirection;

    public float Rotation = 0;
}
