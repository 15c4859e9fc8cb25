using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

/// <summary>
/// Runs the game as a player starts it: the example as its own process, with a command script on
/// its standard input and a PlayerPrefs file of its own, and gives back what it printed.
/// </summary>
static class Game
{
    // From the first frame to level 1 in play.
    public const string Level1 = "frames 1\nsend UI OnPlayClick\nsend UI stageLevel UI/stage/button1/button00\nframes 1\n";
    // From a level in play to parked: the car put in the bay and the brake held past the 3 s hold.
    public const string Park = "move Car 0 0.5 40\nsend UI OnBrakeDown\nframes 155\n";

    public static string NewPrefs(string saved = null)
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        if (saved != null)
            File.WriteAllText(path, saved + "\n");
        return path;
    }

    public static string Run(string script, string prefs = null)
    {
        ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet",
            Path.Combine(AppContext.BaseDirectory, "Example.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["PLAYER_PREFS"] = prefs ?? NewPrefs();
        using Process process = Process.Start(start);
        process.StandardInput.Write(script);
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    /// <summary>What each "show" printed: "\n" and the active UI objects a line each, then the figures.</summary>
    public static string[] Shows(string output)
    {
        List<string> shows = new List<string>();
        string block = "\n";
        foreach (string line in output.Split('\n'))
        {
            if (line.StartsWith("UI"))
                block += line + "\n";
            else if (line.StartsWith("state="))
            {
                shows.Add(block + line + "\n");
                block = "\n";
            }
        }
        return shows.ToArray();
    }

    public static string Figure(string show, string name) => Regex.Match(show, @"\b" + name + @"=(\([^)]*\)|\S+)").Groups[1].Value;

    public static float Number(string show, string name) => float.Parse(Figure(show, name), System.Globalization.CultureInfo.InvariantCulture);

    public static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;
}
