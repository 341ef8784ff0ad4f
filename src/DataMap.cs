/*
 * Root of a saved map: the square's side length and its lines in order, serialised as JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DataMap 
{
    [SerializeField]
    public int MatrixLength;
    [SerializeField]
    public List<DataLine> ListDataLine = new List<DataLine>();

    public void AddLine(DataLine data)
    {
        ListDataLine.Add(data);
    }
}
