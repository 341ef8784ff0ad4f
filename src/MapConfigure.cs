using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MapConfigure
{
    public string FilePath;

    public int MatrixLength;

    public int RandomCount;

    public int MapCount;

    public bool spawn = true;

    [HideInInspector]
    public int SumWeight = 0;

    public List<PerMapConfigure> ListColor = new List<PerMapConfigure>();


    /// <summary>
    /// Picks an entry by weight using the cumulative SumWeight values filled in by
    /// Algorithms.Start. With weights 2 and 3, the sums are 2 and 5; a roll in 0..1 picks the first
    /// entry, and 2..4 picks the second.
    /// </summary>
    public PerMapConfigure GetRandomConfigure()
    {
        // This returns null when the list is empty, because SumWeight stays 0 and no entry is
        // checked.
        int random = UnityEngine.Random.Range(0, SumWeight);
        for (int i = 0; i < ListColor.Count; i++)
        {
            PerMapConfigure perMapConfigure = ListColor[i];
            if (random < perMapConfigure.SumWeight)
            {
                return perMapConfigure;
            }
        }
        return null;
    }
}

[System.Serializable]
public class PerMapConfigure
{
    public int ColorLength;

    public int Weight;

    [HideInInspector]
    public int SumWeight = 0;
}
