/*
 * Runs the built Example.dll as a child process in a folder of its own per Player, types
 * semicolon-separated commands into it as input lines and returns everything it printed once it
 * exits. Every run gets an http_proxy variable: either an unreachable loopback port or a shared
 * local listener that answers each request with 200. Pref and Save read and write that folder's
 * playerprefs.txt between runs, while Looks and Count pick apart the printed output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Starts the built example as its own process in one working folder (so with its own
/// playerprefs.txt), types the commands and returns what it printed.
/// </summary>
public class Player
{
    const string Offline = "http://127.0.0.1:1";
    /// <summary>
    /// Lazy starts the listener and its thread once, on the first online Play, and every Player
    /// shares it after that.
    /// </summary>
    static readonly Lazy<string> online = new Lazy<string>(AnsweringOk);
    public readonly string Folder = NewFolder();

    /// <summary>A fresh working folder under the build output.</summary>
    public static string NewFolder() => Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "runs", Guid.NewGuid().ToString("N"))).FullName;

    public string Play(string commands, bool online = false, string unityAds = null)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            WorkingDirectory = Folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        // Setting the variable in both cases overrides any http_proxy the test process itself
        // inherited.
        start.Environment["http_proxy"] = online ? Player.online.Value : Offline;
        if (unityAds != null) start.Environment["UNITY_ADS_RESULT"] = unityAds;
        using Process process = Process.Start(start);
        // The "; " separators become newlines, so each command arrives as its own line; Times(2,
        // "x") gives "x; x", typed as two lines.
        process.StandardInput.Write(commands.Replace("; ", "\n"));
        // Closing input ends the program's stdin; reading all output before WaitForExit keeps a
        // full pipe from blocking both sides.
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    public static string Times(int count, string command) => string.Join("; ", Enumerable.Repeat(command, count));

    public int Pref(string key)
    {
        string file = Path.Combine(Folder, "playerprefs.txt");
        // The first "key=" line wins and a missing key reads as 0, but a missing file throws;
        // "coin=25" with key "coin" parses Substring(5), "25".
        string line = File.ReadAllLines(file).FirstOrDefault(l => l.StartsWith(key + "="));
        return line == null ? 0 : int.Parse(line.Substring(key.Length + 1));
    }

    public void Save(string prefs) => File.WriteAllText(Path.Combine(Folder, "playerprefs.txt"), prefs.Replace("; ", "\n"));

    /// <summary>The trees that `look` printed, from the first root to the scene's last.</summary>
    public static List<string[]> Looks(string output)
    {
        var looks = new List<string[]>();
        List<string> lines = null;
        foreach (string line in output.Split('\n'))
        {
            // A tree opens at an AdsManager line and closes after the next GameManager line; ??=
            // stops a second AdsManager from restarting it, and a GameManager outside a tree is
            // skipped.
            if (line == "AdsManager") lines ??= new List<string>();
            lines?.Add(line);
            if (line != "GameManager" || lines == null) continue;
            looks.Add(lines.ToArray());
            lines = null;
        }
        return looks;
    }

    /// <summary>How many lines of `text` are exactly `line`, indentation aside.</summary>
    public static int Count(IEnumerable<string> text, string line) => text.Count(l => l.Trim() == line);
    /// <summary>
    /// Splitting on '\n' leaves any '\r' on each line, and Trim removes it.
    /// </summary>
    public static int Count(string text, string line) => Count(text.Split('\n'), line);

    /// <summary>A loopback listener that answers every request with 200, for the connectivity check.</summary>
    static string AnsweringOk()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        new Thread(() =>
        {
            while (true)
            {
                using TcpClient client = listener.AcceptTcpClient();
                NetworkStream stream = client.GetStream();
                string request = "";
                byte[] buffer = new byte[4096];
                int read;
                while (!request.Contains("\r\n\r\n") && (read = stream.Read(buffer)) > 0) request += Encoding.ASCII.GetString(buffer, 0, read);
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
            }
        }) { IsBackground = true }.Start();
        // Port 0 let the system pick a free port, which is read back here.
        return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
    }
}
