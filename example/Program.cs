using System;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Loads the game scene (or with "generate" the generator
/// scene), then reads typed lines from standard input until it ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Engine.DataPath = GameScene.FindDataPath();
        Engine.PrefsPath = Path.Combine(Engine.DataPath, "..", "example", "PlayerPrefs.json");
        Engine.Log = Console.Error;

        if (args.Contains("generate"))
        {
            GameScene.LoadGenerator();
            Engine.Frame();
            Console.WriteLine("level files written under " + Path.Combine(Engine.DataPath, "Resources", "Level"));
            return;
        }

        GameScene.Load(args);
        bool quit = false;
        Application.quitting += () => quit = true;
        Engine.Frame();

        Player player = new Player(Console.Out);
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            player.Execute(line);
        }
    }
}
