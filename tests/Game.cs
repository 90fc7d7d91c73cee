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

    /// <summary>The save file of the test's own data folder.</summary>
    public static string Save { get; private set; }

    /// <summary>Loads the scene with a new data folder, whose SSP.txt holds the nickname when one is given; gives what it prints.</summary>
    public static string Start(int scene, string nickname = null)
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Save = Path.Combine(folder, "SSP.txt");
        if (nickname != null)
        {
            File.WriteAllText(Save, $"{{\"Nickname\":\"{nickname}\",\"Language\":\"en\"}}");
        }
        return Run("scene " + scene);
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
