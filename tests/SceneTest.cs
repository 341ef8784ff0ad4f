using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the game scene as the example does, with its own saved progress, and plays typed lines.
/// A test fails if anything logged an error or an exception.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    protected SceneTest()
    {
        Engine.DataPath = GameScene.FindDataPath();
        Engine.PrefsPath = prefs;
        Engine.Log = TextWriter.Null;
    }

    protected void Load(params string[] overrides)
    {
        GameScene.Load(overrides);
        Engine.Frame();
    }

    protected static string Do(params string[] lines)
    {
        StringWriter output = new StringWriter();
        Player player = new Player(output);
        foreach (string line in lines)
        {
            player.Execute(line);
        }
        return output.ToString();
    }

    protected static void StartLevel(int mode, int level)
    {
        Do("UIManager.OnClickStartToMode", "wait 3", "ModeItem#" + mode + ".Btn", "wait 3", "LevelItem#" + level + ".Btn", "wait 2");
    }

    /// <summary>The finger's lines that draw each line of the level as its file lays it.</summary>
    protected static string[] Solution(Mode mode, int level)
    {
        DataMap map = JsonUtility.FromJson<DataMap>(Encryption.DecryString(Resources.Load<TextAsset>("Level/" + mode + "/" + (level - 1)).text));
        List<string> lines = new List<string>();
        foreach (DataLine line in map.ListDataLine)
        {
            lines.Add("touch " + line.ListRowCol[0].row + " " + line.ListRowCol[0].col);
            lines.Add("drag" + string.Concat(line.ListRowCol.Skip(1).Select(cell => " " + cell.row + " " + cell.col)));
            lines.Add("lift");
        }
        return lines.ToArray();
    }

    /// <summary>Plays a level from the start screen to its complete panel.</summary>
    protected static void Win(int mode, int level)
    {
        StartLevel(mode, level);
        Do(Solution((Mode)mode, level));
        Do("wait 2");
    }

    protected static T Active<T>() where T : Component
    {
        return Engine.AllObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public void Dispose()
    {
        File.Delete(prefs);
        Assert.Empty(Engine.Errors);
    }
}
