/*
 * Test harness that loads scenes in-process, advances frames through Host, and inspects the log,
 * the saved-data folder and the requests received by a WebApiServer. Every test class goes through
 * these static members. The scene, log, saved data and server are all global, which is why
 * parallel test runs are disabled. Fresh resets that shared state, Load and MainMenu build on
 * Fresh, and Until polls in real time for answers that arrive asynchronously.
 */
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using PlayFab;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scenes as the player does, with the tests' own saved data and web API.
static class Play
{
    /// <summary>
    /// One server serves the whole run. Fresh resets its messages, location and requests between
    /// tests.
    /// </summary>
    public static readonly WebApiServer api = new WebApiServer();

    static Play()
    {
        // A per-process temp folder keeps the tests' saved data apart from other runs, and Fresh
        // deletes it.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
        Scenes.Register();
    }

    // A new player: no saved data, no servers' settings, an empty log.
    public static void Fresh()
    {
        // ServerManager objects survive a scene reload, so they are destroyed here so that the
        // next load creates a new one.
        foreach (ServerManager server in UnityEngine.Object.FindObjectsOfType<ServerManager>())
            UnityEngine.Object.Destroy(server.gameObject);
        if (Directory.Exists(Application.persistentDataPath))
            Directory.Delete(Application.persistentDataPath, true);
        api.messages.Clear();
        api.location = "VN";
        // Taken under the same lock that Request uses when it searches the list.
        lock (api.requests)
            api.requests.Clear();
        PlayFabClientAPI.titleData.Clear();
        // Points the game at this server. A test that wants a silent server overwrites apiUrl
        // after Fresh.
        Scenes.apiUrl = api.url;
        Debug.logged.Clear();
    }

    public static void Load(string scene, bool fresh = true)
    {
        if (fresh)
            Fresh();
        Application.LoadLevel(scene);
        // Three frames after loading let the scene's start-up run before anything is asserted.
        Frames(3 * Host.Frame);
    }

    // The main menu once the web API has answered its start.
    public static void MainMenu(bool fresh = true)
    {
        Load("MainMenu", fresh);
        // Returns once the language flag is saved and the server has seen at least three requests,
        // or after 10 s.
        Until(() => ES2.Exists("VietNamese") && api.requests.Count >= 3);
    }

    public static void Frames(float seconds)
    {
        // Until passes true instead, for its real-time frames.
        new Host(false).Frames(seconds);
    }

    // Frames in real time until the condition holds, or 10 s.
    public static void Until(Func<bool> condition)
    {
        Host host = new Host(true);
        Stopwatch clock = Stopwatch.StartNew();
        // The condition is checked before each frame, so a condition that already holds costs no
        // waiting frame. The timeout ends the loop without failing and leaves the caller's
        // assertion to fail.
        while (!condition() && clock.Elapsed.TotalSeconds < 10)
            host.Frames(Host.Frame);
        // Three more frames let the game react to whatever made the condition true.
        host.Frames(3 * Host.Frame);
    }

    public static void Type(params string[] lines)
    {
        Host host = new Host(false);
        // Each line goes to Host.Run in order. A line names an object, then a member and its
        // arguments, as in "txtActiveCode text ABCD".
        foreach (string line in lines)
            host.Run(line);
    }

    public static Dictionary<string, string> Request(string action)
    {
        Func<Dictionary<string, string>> last = () =>
        {
            lock (api.requests)
                return api.requests.LastOrDefault(r => r["Action"] == action);
        };
        // Waits up to 10 s for a request with this Action and then returns the latest one, or null
        // if none arrived.
        Until(() => last() != null);
        return last();
    }

    public static GameObject Find(string name)
    {
        return GameObject.Find(name);
    }

    public static string Text(string name)
    {
        Text text = Find(name).GetComponent<Text>();
        // Reads a Text label when the object has one, otherwise the InputField's text.
        return text != null ? text.text : Find(name).GetComponent<InputField>().text;
    }

    public static bool Locked(int lesson)
    {
        // lesson is 1-based: lesson 2 reads lockDay[1], and an active lock object means locked.
        return GameManager.Instance.lockDay[lesson - 1].activeSelf;
    }

    public static int Count(string line)
    {
        lock (Debug.logged)
            return Debug.logged.Count(l => l == line);
    }

    public static T One<T>() where T : UnityEngine.Object
    {
        // Single throws unless exactly one object of the type exists in the scene.
        return UnityEngine.Object.FindObjectsOfType<T>().Single();
    }
}
