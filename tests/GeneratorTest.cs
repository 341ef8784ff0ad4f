/*
 * Checks level generation from end to end: fresh files come out of a temporary data folder, every
 * mode ships the number of levels it declares, and weighted picking follows the random rolls. Each
 * level is loaded through LoadCovering, which reads the Resources text asset, passes it through
 * Encryption.DecryString and parses the JSON into a DataMap. It then asserts that the lines tile
 * the square grid. Generation runs during an Engine.Frame after the scene is loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GeneratorTest : SceneTest
{
    /// <summary>The level file as the game reads it, checked to cover the grid once.</summary>
    private static DataMap LoadCovering(string path)
    {
        DataMap map = JsonUtility.FromJson<DataMap>(Encryption.DecryString(Resources.Load<TextAsset>(path).text));
        List<(int, int)> cells = map.ListDataLine.SelectMany(line => line.ListRowCol.Select(cell => (cell.row, cell.col))).ToList();
        // Distinct cells must number MatrixLength squared, so a 7-wide board needs all 49 cells.
        // The next check, total count equal to distinct count, rules out any cell used twice.
        Assert.Equal(map.MatrixLength * map.MatrixLength, cells.Distinct().Count());
        Assert.Equal(cells.Count, cells.Distinct().Count());
        Assert.All(map.ListDataLine, line => Assert.True(line.ListRowCol.Count >= 3));
        return map;
    }

    [Fact]
    public void GeneratorWritesLevelFilesThatLoadThroughResources()
    {
        // Engine.DataPath points at a fresh folder so generated files land there, and the finally
        // block deletes the folder even when an assertion fails.
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Engine.DataPath = folder;
        try
        {
            GameScene.LoadGenerator();
            Engine.Frame();
            Assert.Equal(7, LoadCovering("Level/Hard/4").MatrixLength);
            Assert.Equal(5, LoadCovering("Level/Easy/9").MatrixLength);

            MapConfigure twoColours = GameScene.Map("/Resources/Level/Two/", 5, 1, 2);
            // The target directory under the temporary data path is created before the generator
            // scene is loaded.
            Directory.CreateDirectory(folder + twoColours.FilePath);
            Engine.LoadScene(() => new GameObject("Algorithms").AddComponent<Algorithms>().ListMapConfigure.Add(twoColours));
            Engine.Frame();
            Assert.Equal(3, LoadCovering("Level/Two/0").ListDataLine.Count);
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void EachModeHasItsLevelCountOfShippedLevels()
    {
        Load();
        foreach (ModeConfigure mode in Configure.Instance.ListModeConfigure)
        {
            for (int i = 0; i < mode.LevelCount; i++)
            {
                LoadCovering(mode.FilePath + i);
            }
            // Looking up index LevelCount must return nothing, so each mode has exactly the levels
            // 0 to LevelCount-1.
            Assert.Null(Resources.Load<TextAsset>(mode.FilePath + mode.LevelCount));
        }
    }

    [Fact]
    public void AnEntryIsPickedForExactlyItsWeightsShareOfTheRolls()
    {
        // The weights 0, 2 and 3 total 5. ColorLength is set to the weight, which makes each entry
        // easy to identify.
        MapConfigure map = new MapConfigure { spawn = false };
        foreach (int weight in new[] { 0, 2, 3 })
        {
            map.ListColor.Add(new PerMapConfigure { ColorLength = weight, Weight = weight });
        }
        Engine.LoadScene(() => new GameObject("Algorithms").AddComponent<Algorithms>().ListMapConfigure.Add(map));
        Engine.Frame();

        // Reseeding with the same value replays the generator, so each pick can be matched to its
        // roll from Random.Range(0, 5). Rolls 0 and 1 select weight 2, rolls 2 to 4 select weight
        // 3, and the weight-0 entry is never chosen.
        UnityEngine.Random.InitState(3);
        List<int> picks = Enumerable.Range(0, 200).Select(i => map.GetRandomConfigure().Weight).ToList();
        UnityEngine.Random.InitState(3);
        List<int> rolls = Enumerable.Range(0, 200).Select(i => UnityEngine.Random.Range(0, 5)).ToList();
        Assert.Equal(rolls.Select(roll => roll < 2 ? 2 : 3), picks);
        // All five roll values occur, so both boundaries of the weighted ranges are exercised.
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, rolls.Distinct().OrderBy(roll => roll));
    }
}
