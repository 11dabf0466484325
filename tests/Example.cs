using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>Runs the example's program as a user does: typed commands on standard input, its printout back.</summary>
static class Example
{
    public static string Play(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
        using var process = Process.Start(start)!;
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        process.StandardInput.Close();
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.DoesNotContain("Exception", output);
        Assert.DoesNotContain("Can't run", output);
        return output;
    }

    /// <summary>Commands that win levels 1 to level - 1 from the start, leaving level 'level' playing.</summary>
    public static string[] Reach(int level) =>
        new[] { "click LVL. 1" }.Concat(Enumerable.Range(1, level - 1).SelectMany(n =>
            n == 5 ? new[] { "hit Goal", "frames 30", "click No", "frames 30", "click Next" } : new[] { "hit Goal", "frames 30", "click Next" })).ToArray();

    /// <summary>The numbers printed after each place where key stands, such as "velocity=(0.00, 1.00, 2.00)".</summary>
    public static float[][] Values(string output, string key) =>
        Regex.Matches(output, Regex.Escape(key) + @"\(?(-?[\d.]+)(?:, (-?[\d.]+))?(?:, (-?[\d.]+))?")
            .Select(m => m.Groups.Values.Skip(1).Where(g => g.Success).Select(g => float.Parse(g.Value, CultureInfo.InvariantCulture)).ToArray()).ToArray();

    public static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

    /// <summary>The printout of one level button: its own line and its children's.</summary>
    public static string LevelButton(string output, int id)
    {
        int start = output.LastIndexOf($"LevelID={id} ");
        int end = output.IndexOf("LevelButton(Clone)", start);
        return output[start..(end < 0 ? output.Length : end)];
    }
}
