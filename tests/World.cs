using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test's world: the server stand-in on a free port of 127.0.0.1, and Player as the example sets it up against it,
// on an emptied stand-in engine with a PlayerPrefs file of its own. What the stand-in prints is kept as the screen.
sealed class World : IDisposable
{
    static readonly string root = FindRoot();
    readonly int port;
    readonly StringWriter screen = new();
    readonly TextWriter console = Console.Out;
    readonly List<string> heard = new();
    Process server;
    public readonly Player Player;

    public World(bool withServer = true, Action prefs = null)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Engine.Reset();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        prefs?.Invoke();
        if (withServer)
            StartServer();
        Console.SetOut(screen);
        Player = Program.Setup("http://127.0.0.1:" + port);
    }

    // The answer colours of src/Player.json.
    public static readonly Color Green = new(0.2f, 0.8f, 0.3f, 1), Red = new(0.9f, 0.2f, 0.2f, 1), Select = new(1, 0.8f, 0.2f, 1);

    // The director's CheckTimePlayer line, its start counted in minutes as Player.cs counts them, from now in UTC.
    public static string TimeLine(string players, string viewers, int minutesFromNow)
    {
        var time = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMinute + minutesFromNow;
        return $"CheckTimePlayer {{\"state\":\"true\",\"PlayersEnable\":\"{players}\",\"ViewersEnable\":\"{viewers}\",\"time\":{time}}}";
    }

    public static string Scene => SceneManager.GetActiveScene().name;

    public static T Get<T>(string path) where T : Component, new() => GameObject.Find(path).GetComponent<T>();

    public static string Text(string path) => Get<Text>(path).text;

    public static string Sprite(string path) => Get<Image>(path).sprite?.ToString();

    public static bool Plays(string path, string state) => Get<Animator>(path).GetCurrentAnimatorStateInfo(0).IsName(state);

    public static byte[] Picture(int n) => File.ReadAllBytes(Path.Combine(root, "stubs/server/PROFILE", n + ".jpg"));

    // How many lines of the screen hold the text.
    public int Shown(string text) => screen.ToString().Split('\n').Count(l => l.Contains(text));

    // How many lines the server stand-in printed that hold the text ("<- Event" for what it received).
    public int Heard(string text)
    {
        lock (heard)
            return heard.Count(l => l.Contains(text));
    }

    public void StartServer()
    {
        var start = new ProcessStartInfo("node", "stubs/server/server.js " + port)
        {
            WorkingDirectory = root,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardInputEncoding = new UTF8Encoding(false),
            StandardOutputEncoding = Encoding.UTF8,
        };
        server = Process.Start(start);
        server.OutputDataReceived += (_, e) =>
        {
            lock (heard)
                heard.Add(e.Data ?? "");
        };
        server.BeginOutputReadLine();
        Until(() => Heard("listening") > 0);
    }

    // The director's line: `Event {json}` sent to every client.
    public void Direct(string line) => server.StandardInput.WriteLine(line);

    // Runs frames until done, failing after the time limit.
    public void Until(Func<bool> done, double seconds = 15)
    {
        var watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed.TotalSeconds < seconds)
            Frame();
        Assert.True(done(), "timed out; the screen ends with:\n" + string.Join("\n", screen.ToString().Split('\n').TakeLast(25)));
    }

    public void Run(double seconds)
    {
        var watch = Stopwatch.StartNew();
        while (watch.Elapsed.TotalSeconds < seconds)
            Frame();
    }

    public void Type(string line) => Program.Command(Player, line);

    public void Login(string user = "1", string pass = "1111")
    {
        Until(() => Heard("connected") > 0);
        Run(0.2);
        Type("type Canvas/Login/Username " + user);
        Type("type Canvas/Login/Password " + pass);
        Type("LoginB");
    }

    // Logged in as player 1, with the 8 pictures downloaded (the menu's buttons wait for them).
    public void InMenu()
    {
        Login();
        Until(() => Get<Image>("Canvas/Menu/info/pic/Image").sprite?.texture != null);
    }

    public void Dispose()
    {
        var exceptions = Engine.Exceptions;
        Engine.Reset();
        Console.SetOut(console);
        server?.Kill();
        server?.WaitForExit();
        File.Delete(PlayerPrefs.path);
        Assert.True(exceptions == 0, "the stand-in printed exceptions:\n" + screen);
    }

    static void Frame()
    {
        Engine.Frame();
        Thread.Sleep(2);
    }

    static string FindRoot()
    {
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "stubs/server/server.js")))
            dir = Path.GetDirectoryName(dir);
        return dir;
    }
}
