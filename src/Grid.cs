/*
 * A matrix cell holds its position, colour, a block flag and its line's shared list; MoveGrid
 * pairs a movable end cell with its candidate neighbours.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Grid
{
    public int row;
    public int col;
    public int color;
    public bool Block = false;
    public List<Grid> ListFlow = new List<Grid>();

    public void SetBlock()
    {
        Block = true;
    }
}

public class MoveGrid
{
    public Grid grid;
    public List<Grid> ListNeighboing = new List<Grid>();
   
}
