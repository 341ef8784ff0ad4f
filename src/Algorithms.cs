/*
 * Builds puzzle maps of coloured lines on a square grid, shuffles them, and writes each one to a
 * text file. Start turns the configured weights into running totals, then calls SpawnMap for every
 * map of each configure whose spawn flag is set. SpawnMap picks a colour count by weight and lays
 * out lines that cover the square as rows, a column or nested U-shaped rings. InitMatrix places
 * those lines in a matrix, applies RandomMatrix the configured number of times, and hands the
 * result to SaveFile. Each line grid sits in one line and holds a reference to that line's list,
 * so moving a cell means moving it between lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Algorithms : MonoBehaviour
{
    /// <summary>
    /// Set from the configure in each SpawnMap and read by InitMatrix when it builds the save path.
    /// </summary>
    private string FilePath;

    /// <summary>
    /// Overwritten by each SpawnMap; SaveFile also writes it into the saved map.
    /// </summary>
    private int MatrixLength = 5;//Matrix 长度

    /// <summary>
    /// Overwritten from the picked entry in each SpawnMap, then clamped there.
    /// </summary>
    private int ColorLength = 5;

    private int randomCount = 5;

    private int MapCount = 10;

    /// <summary>
    /// Filled in the Inspector; Start writes the running SumWeight totals into it before any map is
    /// spawned.
    /// </summary>
    public List<MapConfigure> ListMapConfigure = new List<MapConfigure>();

    /// <summary>
    /// Set by InitMatrix and read by the shuffle, search and dump methods, so InitMatrix must run
    /// before them.
    /// </summary>
    private int MatrixRow;
    private int MatrixCol;

    /// <summary>
    /// Cell moved by the previous RandomMatrix call, which the next call will not pick; InitMatrix
    /// resets both to -1 so the first shuffle of each map excludes nothing.
    /// </summary>
    private int LastRow;
    private int LastCol;

    void Start()
    {

        // Each weight becomes a running total so GetRandomConfigure can compare one roll against
        // the totals; weights 2, 3 and 5 give totals 2, 5 and 10, and a configure SumWeight of 10.
        for (int i = 0; i < ListMapConfigure.Count; i++)
        {
            int sum = 0;
            for (int j = 0; j < ListMapConfigure[i].ListColor.Count; j++)
            {
                PerMapConfigure perMap = ListMapConfigure[i].ListColor[j];
                sum += perMap.Weight;
                perMap.SumWeight = sum;
            }
            ListMapConfigure[i].SumWeight = sum;
        }
        // The totals must exist before this loop runs; each map index j becomes part of that map's
        // file name.
        for (int i = 0; i < ListMapConfigure.Count; i++)
        {
            MapConfigure configure = ListMapConfigure[i];
            if (!configure.spawn)
            {
                continue;
            }
            for (int j = 0; j < configure.MapCount; j++)
            {
                SpawnMap(configure, j);
            }
        }
    }

    public void SpawnMap(MapConfigure configure, int index)
    {
        PerMapConfigure perMapConfigure = configure.GetRandomConfigure();
        FilePath = configure.FilePath;
        MatrixLength = configure.MatrixLength;
        ColorLength = perMapConfigure.ColorLength;
        randomCount = configure.RandomCount;
        // Left all zero, so InitMatrix starts every cell as a blocked placeholder before the line
        // grids overwrite it.
        int[,] SrcMatrix = new int[MatrixLength, MatrixLength];

        List<List<Grid>> ListLine = new List<List<Grid>>();

        // A count above the side length is clamped to MatrixLength + 1, the largest layout below;
        // with a side of 5, a count of 8 becomes 6.
        if (ColorLength > MatrixLength)
        {
            ColorLength = MatrixLength + 1;
        }
        // Fewer colours would need rings past the middle row; the fewest the rings below hold is
        // (MatrixLength + 1) / 2.
        if (ColorLength < (MatrixLength + 1) / 2)
        {
            ColorLength = (MatrixLength + 1) / 2;
        }

        //Dot 比 Matrix 还大一格： ColorLength==MatrixLength+1
        if (ColorLength == MatrixLength + 1)
        {
            // Rows of n - 1 cells fill the first n - 1 columns, then one vertical line fills the
            // last column; with n = 5 that is five rows of 4 plus a column of 5, for 6 lines. Each
            // grid stores its own line's list in ListFlow, which RandomMatrix relies on.
            for (int i = 0; i < MatrixLength; i++)
            {
                List<Grid> list = new List<Grid>();

                for (int j = 0; j < MatrixLength - 1; j++)
                {
                    Grid grid = new Grid();
                    grid.row = i;
                    grid.col = j;
                    grid.color = 100 + i;
                    grid.ListFlow = list;
                    list.Add(grid);
                }
                ListLine.Add(list);
            }
            List<Grid> listlast = new List<Grid>();
            for (int i = 0; i < MatrixLength; i++)
            {
                Grid grid = new Grid();
                grid.row = i;
                grid.col = MatrixLength - 1;
                // Colours are 100 plus the line index, so they never equal the 0 of blocked cells.
                grid.color = 100 + MatrixLength;
                grid.ListFlow = listlast;
                listlast.Add(grid);
            }
            ListLine.Add(listlast);
        }
        //Dot 等于 Matrix
        if (ColorLength == MatrixLength)
        {
            // One line per row: n lines of n cells.
            for (int i = 0; i < MatrixLength; i++)
            {
                List<Grid> list = new List<Grid>();

                for (int j = 0; j < MatrixLength; j++)
                {
                    Grid grid = new Grid();
                    grid.row = i;
                    grid.col = j;
                    grid.color = 100 + i;
                    grid.ListFlow = list;
                    list.Add(grid);
                }
                ListLine.Add(list);
            }
        }

        //Dot 比 Matrix 小： ColorLength<MatrixLength
        if (ColorLength < MatrixLength)
        {
            // Each ring stands in for one full row, so there are MatrixLength - ColorLength rings,
            // and rings plus the leftover rows add up to ColorLength lines.
            int circltCount = MatrixLength - ColorLength;
            for (int k = 0; k < circltCount; k++)
            {
                List<Grid> list = new List<Grid>();
                ListLine.Add(list);
                // Ring k is a U open on the left: along row k from column 0 to n-1-k, down column
                // n-1-k, then back along row n-1-k to column 0. For n = 5, ring 0 holds 5 + 3 + 5
                // = 13 cells and ring 1 holds 4 + 1 + 4 = 9.
                for (int i = 0; i < MatrixLength - k; i++)
                {
                    Grid grid = new Grid();
                    grid.row = k;
                    grid.col = i;
                    grid.color = 100 + k;
                    grid.ListFlow = list;
                    list.Add(grid);
                }

                // Starts and stops one row inside the ring, so the corner cells already added by
                // the top and bottom runs are not added twice.
                for (int i = 1 + k; i < MatrixLength - 1 - k; i++)
                {
                    Grid grid = new Grid();
                    grid.row = i;
                    grid.col = MatrixLength - 1 - k;
                    grid.color = 100 + k;
                    grid.ListFlow = list;
                    list.Add(grid);
                }

                // Runs right to left, so the list stays a connected path from the ring's top-left
                // end to its bottom-left end.
                for (int i = MatrixLength - 1 - k; i >= 0; i--)
                {
                    Grid grid = new Grid();
                    grid.row = MatrixLength - 1 - k;
                    grid.col = i;
                    grid.color = 100 + k;
                    grid.ListFlow = list;
                    list.Add(grid);
                }


            }

            // Rows inside the rings, cut short at the innermost ring's column. For n = 5 and
            // ColorLength 3 this is row 2, columns 0 to 2, bringing the total to 13 + 9 + 3 = 25
            // cells. Because i starts at the ring count, colours 100 + i never clash with ring
            // colours 100 + k.
            for (int i = circltCount; i < MatrixLength - circltCount; i++)
            {
                List<Grid> list = new List<Grid>();

                for (int j = 0; j < MatrixLength - circltCount; j++)
                {
                    Grid grid = new Grid();
                    grid.row = i;
                    grid.col = j;
                    grid.color = 100 + i;
                    grid.ListFlow = list;
                    list.Add(grid);
                }
                ListLine.Add(list);
            }
        }

        // index is passed on only to name the saved file.
        InitMatrix(SrcMatrix, ListLine, randomCount, index);
    }

    /// <summary>
    /// The source is square here, so taking the row count from dimension 1 and the column count
    /// from dimension 0 gives the same sizes.
    /// </summary>
    public void InitMatrix(int[,] SrcMatrix, List<List<Grid>> ListLine, int RandomCount, int MapIndex)
    {
        MatrixRow = SrcMatrix.GetLength(1);
        MatrixCol = SrcMatrix.GetLength(0);

        Grid[,] Matrix = new Grid[MatrixRow, MatrixCol];
        //初始化Matrix
        for (int i = 0; i < MatrixRow; i++)
        {
            for (int j = 0; j < MatrixCol; j++)
            {
                // Zero cells become blocked placeholders; any cell that no line covers stays
                // blocked, with colour 0.
                if (SrcMatrix[i, j] == 0)
                {
                    Grid g = new Grid();
                    g.SetBlock();
                    Matrix[i, j] = g;
                }
            }
        }

        //连接matrix与ListLine
        for (int i = 0; i < ListLine.Count; i++)
        {
            List<Grid> listGrid = ListLine[i];
            for (int j = 0; j < listGrid.Count; j++)
            {
                Grid g = listGrid[j];
                // Line grids replace the placeholders, so a matrix cell and its line share one
                // Grid object, and later colour changes show in the matrix without rewriting it.
                Matrix[g.row, g.col] = g;
            }
        }

        LastRow = -1;
        LastCol = -1;

        DumpMatix(Matrix, ListLine);

        // Each call moves at most one cell, and a call that finds no valid move changes nothing,
        // so RandomCount is an upper bound on moves.
        for (int i = 0; i < RandomCount; i++)
        {
            RandomMatrix(Matrix, ListLine);
        }
        DumpMatix(Matrix, ListLine);

        // The path is the project data folder, then the configured path, then the map index;
        // SaveFile appends .txt.
        SaveFile(Application.dataPath + FilePath + MapIndex.ToString(), ListLine);

    }

    /// <summary>
    /// Moves one end cell of a line onto the matching end of an adjacent line, so both lines stay
    /// connected paths.
    /// </summary>
    public void RandomMatrix(Grid[,] Matrix, List<List<Grid>> ListLine)
    {

        // Stops only when a cell is null; blocked cells count as filled.
        if (!IsFullMatrix(Matrix))
        {
            Debug.Log("未满");
            return;
        }
        List<MoveGrid> ListMove = new List<MoveGrid>();
        for (int i = 0; i < ListLine.Count; i++)
        {
            List<Grid> list = ListLine[i];
            // Only lines longer than 3 may give up a cell, so the donor keeps at least 3;
            // IsNeighboring requires the receiver to have at least 3 as well.
            if (list.Count <= 3)//  before、after、target > 3
            {
                continue;
            }
            // Only the two ends are candidates, because removing an end leaves the rest of the
            // path connected.
            Grid firstGrid = list[0];
            Grid lastGrid = list[list.Count - 1];

            List<Grid> firstGridNeighboring = FindNeighboringDot(firstGrid, Matrix);
            List<Grid> lastGridNeighboring = FindNeighboringDot(lastGrid, Matrix);
            if (firstGridNeighboring.Count > 0)
            {
                MoveGrid move = new MoveGrid();
                move.grid = firstGrid;
                move.ListNeighboing = firstGridNeighboring;
                ListMove.Add(move);
            }
            if (lastGridNeighboring.Count > 0)
            {
                MoveGrid move = new MoveGrid();
                move.grid = lastGrid;
                move.ListNeighboing = lastGridNeighboring;
                ListMove.Add(move);
            }
        }
        if (ListMove.Count == 0)
        {
            Debug.Log("没有找到邻居");
            return;
        }

        int targetIndex;
        bool AlreadyFind = false;
        // Draws random candidates until one move succeeds. Rejected candidates are removed, so the
        // loop ends once the list is empty, and in that case the call moves nothing.
        while (!AlreadyFind && ListMove.Count > 0)
        {
            targetIndex = UnityEngine.Random.Range(0, ListMove.Count);

            MoveGrid target = ListMove[targetIndex];

            // The cell moved by the previous call is dropped, so it does not move again straight
            // away.
            if (target.grid.row == LastRow && target.grid.col == LastCol)
            {
                ListMove.RemoveAt(targetIndex);
                continue;
            }

            List<Grid> listTarget = target.ListNeighboing;

            bool Find = false;

            int index;
            Grid targetNe = null;
            //在移动的列表中选择
            while (!Find)
            {
                if (listTarget.Count == 0)
                {
                    break;
                }
                index = UnityEngine.Random.Range(0, listTarget.Count);
                targetNe = listTarget[index];



                int targetColor = targetNe.color;


                //有两个以上颜色一样,抛弃掉这个area
                int count = 0;
                // Counts the moving cell's four neighbours that already have the receiving colour.
                // The chosen neighbour always counts once, so count > 1 means the cell would touch
                // the receiving line at two points. For example, a cell at (2,2) with colour 101
                // at both (2,3) and (1,2) gives a count of 2, and that neighbour is dropped.
                int row = target.grid.row;
                int col = target.grid.col;
                if (row > 0 && Matrix[row - 1, col].color == targetColor)
                {
                    count++;
                }
                if (row < MatrixRow - 1 && Matrix[row + 1, col].color == targetColor)
                {
                    count++;
                }
                if (col > 0 && Matrix[row, col - 1].color == targetColor)
                {
                    count++;
                }
                if (col < MatrixCol - 1 && Matrix[row, col + 1].color == targetColor)
                {
                    count++;
                }

                if (count > 1)
                {
                    // This shrinks the candidate's ListNeighboing, so a rejected neighbour is not
                    // drawn again for this candidate.
                    listTarget.RemoveAt(index);
                }
                else
                {
                    Find = true;
                    break;
                }


            }

            
            // No neighbour passed the check, so this candidate is discarded and another is drawn.
            if (!Find)
            {
                ListMove.RemoveAt(targetIndex);//移除这个
                continue;
            }

            #region 在两个列表之间做移除和添加
            //交换颜色和列表
            Grid new_grid = target.grid;
            // The cell leaves its old line before it takes the new colour and list; since it is an
            // end cell, the old line stays contiguous.
            new_grid.ListFlow.Remove(new_grid);
            new_grid.color = targetNe.color;
            new_grid.ListFlow = targetNe.ListFlow;

            // targetNe is an end cell of its line, so if it is not the head it is the tail. The
            // moved cell goes on the same side, which keeps it next to targetNe in path order.
            if (targetNe == targetNe.ListFlow[0])
            {
                targetNe.ListFlow.Insert(0, new_grid);
            }
            else
            {
                targetNe.ListFlow.Add(new_grid);
            }
            #endregion
            AlreadyFind = true;
            // Recorded so the next call skips this cell.
            LastRow = new_grid.row;
            LastCol = new_grid.col;
            break;
        }

    }


    /// <summary>
    /// Returns true unless some cell is null; the Block branch continues either way, so blocked
    /// cells and line cells are treated alike.
    /// </summary>
    private bool IsFullMatrix(Grid[,] Matrix)
    {
        for (int i = 0; i < MatrixRow; i++)
        {
            for (int j = 0; j < MatrixCol; j++)
            {
                Grid grid = Matrix[i, j];
                if (grid == null)
                {
                    return false;
                }
                else
                {
                    if (grid.Block)
                    {
                        continue;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// 查找可移动的相邻点
    /// </summary>
    /// <param name="grid"></param>
    /// <param name="Matrix"></param>
    /// <returns></returns>
    private List<Grid> FindNeighboringDot(Grid grid, Grid[,] Matrix)
    {
        //比较的元素
        int row = grid.row;
        int col = grid.col;
        // Checks up, down, left and right within bounds and keeps each neighbour that
        // IsNeighboring accepts, so the result holds zero to four grids.
        List<Grid> FindList = new List<Grid>();
        if (row > 0)
        {
            Grid target = Matrix[row - 1, col];
            if (IsNeighboring(target, Matrix))
            {
                FindList.Add(target);
            }
        }
        if (row < MatrixRow - 1)
        {
            Grid target = Matrix[row + 1, col];
            if (IsNeighboring(target, Matrix))
            {
                FindList.Add(target);
            }
        }
        if (col > 0)
        {
            Grid target = Matrix[row, col - 1];
            if (IsNeighboring(target, Matrix))
            {
                FindList.Add(target);
            }
        }
        if (col < MatrixCol - 1)
        {
            Grid target = Matrix[row, col + 1];
            if (IsNeighboring(target, Matrix))
            {
                FindList.Add(target);
            }
        }

        return FindList;
    }

    /// <summary>
    /// Accepts only a non-null, unblocked grid that is at either end of a line of at least 3 cells.
    /// </summary>
    private bool IsNeighboring(Grid target, Grid[,] Matrix)
    {
        if (target != null)
        {
            if (target.Block)
            {
                return false;
            }
            if (target.ListFlow.Count < 3)
            {
                return false;
            }
            int count = target.ListFlow.Count;
            {
                if (target == target.ListFlow[0] || target == target.ListFlow[count - 1])
                {
                    return true;
                }
            }

        }
        return false;
    }



    /// <summary>
    /// Logs every cell's colour row by row: 0 for blocked cells, 100 or more for line cells.
    /// </summary>
    private void DumpMatix(Grid[,] Matrix, List<List<Grid>> ListLine)
    {
        Debug.Log("///////////////////");

        string str = string.Empty;
        for (int i = 0; i < MatrixRow; i++)
        {
            for (int j = 0; j < MatrixCol; j++)
            {
                Grid grid = Matrix[i, j];
                str += " " + grid.color;
            }
            str += '\n';
        }
        Debug.Log(str);

        Debug.Log("///////////////////");
    }

    /// <summary>
    /// Row-major index to cell: with 5 columns, index 13 gives row 2 and column 3.
    /// </summary>
    private void ConvertIndexToRowCol(int MatrixRow, int MatrixCol, int index, ref int row, ref int col)
    {
        row = index / MatrixCol;
        col = index % MatrixCol;
    }

    /// <summary>
    /// Cell to row-major index: row 2, column 3 with 5 columns gives 2 * 5 + 3 = 13.
    /// </summary>
    private void ConvertRowColToIndex(int MatrixRow, int MatrixCol, ref int index, int row, int col)
    {
        index = row * MatrixCol + col;
    }

    /// <summary>
    /// Each line is stored as its ordered list of cells. Colours are not written, so a line is
    /// identified by its position in the list and its path by the order of its cells.
    /// </summary>
    private void SaveFile(string FilePath, List<List<Grid>> ListLine)
    {
        DataMap map = new DataMap();
        map.MatrixLength = MatrixLength;
        for (int i = 0; i < ListLine.Count; i++)
        {
            DataLine line = new DataLine();
            map.AddLine(line);
            for (int j = 0; j < ListLine[i].Count; j++)
            {
                Grid grid = ListLine[i][j];
                RowCol data = new RowCol(grid.row, grid.col);
                line.AddRowCol(data);
            }
        }
        String jsonStr = JsonUtility.ToJson(map);
        Debug.Log("SaveFile ");
        Debug.Log(jsonStr);

        String str = Encryption.EncryString(jsonStr);
        Debug.Log(str);

        // The encrypted text is what gets written; the decrypted copy is only logged.
        string str2 = Encryption.DecryString(str);
        Debug.Log(str2);

        Debug.Log("FilePath:" + FilePath + ".txt");
        // WriteAllText creates the file or overwrites an existing one.
        System.IO.File.WriteAllText(FilePath + ".txt", str);
    }
}
