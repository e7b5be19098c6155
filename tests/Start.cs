using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the built start as a player would: a fresh prefs file, typed commands on standard input.
/// The scripts' static state lasts for one run, as in the engine, so each test is one run.
/// </summary>
static class Start {
    /// <summary>Logo and menu pass, Play is clicked; the Game scene runs from time 6.12 s.</summary>
    public const string ToGame = "wait 6\nclick Canvas/ButtonPlay\nwait 0.1\n";

    public static (string output, Dictionary<string, string> prefs) Run (string commands, string prefs = "") {
        string file = Path.GetTempFileName ();
        File.WriteAllText (file, prefs);
        var info = new ProcessStartInfo ("dotnet", new [] { Path.Combine (AppContext.BaseDirectory, "host.dll"), file }) {
            RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
        };
        using Process p = Process.Start (info);
        var reading = p.StandardOutput.ReadToEndAsync ();
        p.StandardInput.Write (commands);
        p.StandardInput.Close ();
        if (!p.WaitForExit (60000)) p.Kill ();
        string output = reading.Result;
        var saved = File.ReadAllLines (file).Select (l => l.Split (' ', 3)).ToDictionary (w => w [1], w => w [2]);
        File.Delete (file);
        return (output, saved);
    }

    /// <summary>What each "show" printed, in order, up to the next command.</summary>
    public static string [] Screens (string output) =>
        output.Split ("> show").Skip (1).Select (s => s.Split ("\n> ") [0]).ToArray ();

    /// <summary>The line of a screen for one object path and kind.</summary>
    public static string Line (string screen, string path) =>
        screen.Split ('\n').FirstOrDefault (l => l.StartsWith (path + ": ")) ?? "";

    public static string TicksAgo (long ticks) => (DateTime.Now.Ticks - ticks).ToString ();
}
