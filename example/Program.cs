// The start: does Unity's part for src/Player.cs and no more. It loads the login scene, makes the object with the
// socket, the music and the Player, fills the Player's inspector fields from Player.json, runs the frame loop
// about 60 times a second until Exit, and turns each typed line into a tap.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using SocketIO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static Player Setup(string address)
    {
        SceneManager.LoadScene("login");
        var game = new GameObject("Player");
        var socket = game.AddComponent<SocketIOComponent>();
        socket.url = address;
        var music = game.AddComponent<AudioSource>();
        var player = game.AddComponent<Player>();
        JsonUtility.FromJsonOverwrite(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Player.json")), player);
        player.SIC = socket;
        player.MusicSound = music;
        player.PicAddress = address;
        music.Play(); // the scene's music plays on awake
        return player;
    }

    // `<public method of Player> [number]` taps that button; `type <path> <text>` puts the text into that InputField.
    public static void Command(Player player, string line)
    {
        var words = line.Trim().Split(' ', 3);
        try
        {
            if (words[0] == "type")
                GameObject.Find(words[1]).GetComponent<InputField>().text = words[2];
            else
                typeof(Player).GetMethod(words[0]).Invoke(player, words.Length > 1 ? new object[] { int.Parse(words[1]) } : null);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
        catch (Exception)
        {
            Console.WriteLine("usage: <button of Player> [number] | type <path> <text>");
        }
    }

    static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        var player = Setup(args.Length > 0 ? args[0] : "http://127.0.0.1:3000");
        var typed = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;)
                typed.Enqueue(line);
        }) { IsBackground = true }.Start();
        while (!Engine.QuitRequested)
        {
            while (typed.TryDequeue(out var line))
                Command(player, line);
            Engine.Frame();
            Thread.Sleep(16);
        }
    }
}
