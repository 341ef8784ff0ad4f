/*
 * Serializable plain data for a level's lines. Each DotData records a grid cell and its color,
 * each LineData is an ordered list of those cells, and a FlowLineData collects several lines so
 * Unity can serialize the whole set.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DotData
{
    public int Row;
    public int Col;
    public ColorType colorType;

    public DotData(int row, int col, ColorType type)
    {
        Row = row;
        Col = col;
        colorType = type;
    }
}

[System.Serializable]
public class LineData
{
    public List<DotData> ListDot = new List<DotData>();

    public void AddDot(DotData data)
    {
        ListDot.Add(data);
    }

    /// <summary>
    /// Head, tail and color all index ListDot directly, so each of them throws on an empty line.
    /// </summary>
    public DotData GetHead()
    {
        return ListDot[0];
    }

    public DotData GetTail()
    {
        return ListDot[ListDot.Count - 1];
    }

    public ColorType GetColorType()
    {
        return ListDot[0].colorType;
    }

    public void Dump()
    {
        Debug.Log("--------- LineData Dump --------- ");
        for (int i = 0; i < ListDot.Count; i++)
        {
            Debug.Log("Row:" + ListDot[i].Row + " Col:" + ListDot[i].Col);
        }
        Debug.Log("---------");
    }
    
}

[System.Serializable]
public class FlowLineData
{
    public List<LineData> ListLine = new List<LineData>();

    public void AddLine(LineData data)
    {
        ListLine.Add(data);
    }
}
