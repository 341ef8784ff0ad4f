/*
 * One saved cell position; the constructor sets the row and column.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RowCol
{
    [SerializeField]
    public int row;

    [SerializeField]
    public int col;

    public RowCol(int Row,int Col)
    {
        row = Row;
        col = Col;
    }
}
