using System;
using System.IO;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the host's scenes and commands, as a player types them.
/// </summary>
public static class Game
{
    static Game() => Scenes.AddAll();

    /// <summary>Loads the scene with its own data folder; SSP.txt holds the nickname when one is given.</summary>
    public static string Start(int scene, string nickname = null)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        if (nickname != null)
        {
            File.WriteAllText(Path.Combine(folder, "SSP.txt"), $"{{\"Nickname\":\"{nickname}\",\"Language\":\"en\"}}");
        }
        Run("scene " + scene);
        return folder;
    }

    /// <summary>Runs the commands and gives what they print.</summary>
    public static string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Array.ForEach(commands, Commands.Run);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static string Show() => Run("show");

    public static string Text(string name) => GameObject.Find(name).GetComponent<TextMeshProUGUI>().text;

    public static bool Active(string name) => GameObject.Find(name) != null;
}
