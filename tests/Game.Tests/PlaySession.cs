using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using GameServer;

/// <summary>
/// Runs the host example in a process of its own, typing the player's commands, against the game
/// server stand-in that this test process holds on 127.0.0.1.
/// </summary>
static class Play
{
    public static readonly StandInServer Server = StandInServer.Start();

    /// <summary>The page CheckInternetAccess opens; null for the server stand-in.</summary>
    public static string ConnectionCheckUrl;

    public static Screen Run(params string[] commands)
    {
        return RunWith(null, commands);
    }

    public static Screen RunWith(string prefsFile, params string[] commands)
    {
        return Session(prefsFile, commands, null, new string[0]);
    }

    /// <summary>
    /// Types the first commands, waits until their shows are printed, runs between (a change on the
    /// server while the player looks at the screen), then types the rest.
    /// </summary>
    public static Screen Run(string[] first, Action between, params string[] then)
    {
        return Session(null, first, between, then);
    }

    static Screen Session(string prefsFile, string[] first, Action between, string[] then)
    {
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Play.dll") + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        start.Environment["GAME_SERVER_URL"] = Server.Url;
        start.Environment["CONNECTION_CHECK_URL"] = ConnectionCheckUrl ?? Server.Url;
        if (prefsFile != null)
            start.Environment["UNITY_PLAYERPREFS"] = prefsFile;
        using var process = Process.Start(start);
        var output = new StringBuilder();
        var shown = new SemaphoreSlim(0);
        process.OutputDataReceived += (sender, line) =>
        {
            if (line.Data == null) return;
            lock (output) output.AppendLine(line.Data);
            if (line.Data.StartsWith("scene: ")) shown.Release();
        };
        process.BeginOutputReadLine();
        foreach (var command in first)
            process.StandardInput.WriteLine(command);
        if (between != null)
        {
            for (int i = first.Count(c => c.StartsWith("show")); i > 0; i--)
                shown.Wait(60000);
            between();
        }
        foreach (var command in then.Append("quit"))
            process.StandardInput.WriteLine(command);
        process.StandardInput.Close();
        if (!process.WaitForExit(180000))
        {
            process.Kill(true);
            throw new TimeoutException("the session did not end");
        }
        process.WaitForExit();
        lock (output) return new Screen(output.ToString());
    }
}

/// <summary>What a session printed, read back by the `show` lines.</summary>
class Screen
{
    public readonly string Output;
    private readonly List<string> lines;

    public Screen(string output)
    {
        Output = output;
        lines = output.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
    }

    /// <summary>The scene named by each show, in order.</summary>
    public List<string> Scenes => lines.Where(l => l.StartsWith("scene: ")).Select(l => l.Substring(7)).ToList();

    /// <summary>The texts shown at this path (or path ending), in order.</summary>
    public List<string> All(string path) => lines
        .Where(l => l.StartsWith(path + ": ") || l.Contains("/" + path + ": "))
        .Select(l => l.Substring(l.IndexOf(path + ": ", StringComparison.Ordinal) + path.Length + 2))
        .ToList();

    /// <summary>The text last shown at this path, or null.</summary>
    public string this[string path] => All(path).LastOrDefault();

    public override string ToString() => Output;
}
