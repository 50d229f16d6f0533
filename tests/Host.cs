// Starts the built host example as its own process (fresh state, as a player's start) with a prefs
// file of its own, feeds it commands and reads back what it printed and the prefs it wrote.
using System.Diagnostics;
using System.Globalization;

public sealed class Host
{
    public string Output;
    public string Prefs;

    public static Host Run(string commands, string prefs = "", string args = "")
    {
        string dir = Directory.CreateTempSubdirectory("host").FullName;
        string prefsFile = Path.Combine(dir, "prefs.txt");
        File.WriteAllText(prefsFile, prefs);
        string program = Path.Combine(AppContext.BaseDirectory, "Example.dll");
        var start = new ProcessStartInfo("dotnet", $"\"{program}\" --prefs \"{prefsFile}\" {args}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            WorkingDirectory = dir,
        };
        using Process process = Process.Start(start);
        process.StandardInput.Write(commands);
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        var host = new Host { Output = output, Prefs = File.ReadAllText(prefsFile) };
        Directory.Delete(dir, true);
        return host;
    }

    // The lines of each printing of a view ("screen", "scene", "prefs", "sounds"), in order.
    public List<string[]> Views(string name)
    {
        var views = new List<string[]>();
        string[] lines = Output.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
        for (int i = 0; i < lines.Length; i++)
            if (lines[i] == name + ":")
                views.Add(lines.Skip(i + 1).TakeWhile(l => l.StartsWith("  ")).Select(l => l.Trim()).ToArray());
        return views;
    }

    // The position an object's line in a scene view gives, or null when it is not in the view.
    public static float[] Position(string[] scene, string path)
    {
        string line = scene.FirstOrDefault(l => l.StartsWith(path + " ("));
        return line?.Substring(path.Length + 2).Split(')')[0].Split(", ").Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
    }
}
