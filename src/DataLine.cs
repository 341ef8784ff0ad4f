/*
 * One saved line: its cells in path order, serialisable to JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DataLine
{
    [SerializeField]
    public List<RowCol> ListRowCol = new List<RowCol>();

    public void AddRowCol(RowCol rowCol)
    {
        ListRowCol.Add(rowCol);
    }
}
