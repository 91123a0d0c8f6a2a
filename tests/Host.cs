// Runs the host program as a user would: its commands on standard input, in a working folder of its
// own, so that the saved data of each run stays apart.
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class Host
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "rc-tests-" + Guid.NewGuid().ToString("N"));
    public string SaveDir => Path.Combine(Dir, "save");
    public string Prefs => File.ReadAllText(Path.Combine(SaveDir, "playerprefs.txt"));

    public Host() { Directory.CreateDirectory(Dir); }

    /// <summary>Asserts that the output holds each part.</summary>
    public static void Has(string o, params string[] parts) { foreach (var p in parts) Assert.Contains(p, o); }

    /// <summary>Starts the game with the given arguments, types each command, and returns what it printed.</summary>
    public string Run(string args, params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "example.dll") + "\" " + args)
        {
            WorkingDirectory = Dir,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using var p = Process.Start(info);
        var output = p.StandardOutput.ReadToEndAsync();
        foreach (var c in commands) p.StandardInput.WriteLine(c);
        p.StandardInput.Close();
        if (!p.WaitForExit(60000)) p.Kill();
        return output.Result;
    }
}
