/*
 * Sets up each test's world: a fresh engine, an empty PlayerPrefs file, a GameServer.Server loaded
 * from data.json, and the main scene connected to that server, optionally logged in and inside a
 * game. Tests drive the scene through Run, whose lines go to Commands, and wait with Until.
 * Dispose closes the connection, stops the server and deletes the prefs file. Test parallelization
 * is off because the engine, the PlayerPrefs path, environment variables and GameSettings are
 * shared by all tests.
 */
using System;
using System.IO;
using System.Linq;
using Aptitude;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's main scene against a fresh stand-in server on free ports, driven by typed commands.
/// </summary>
public class TestScene : IDisposable
{
    public readonly Server server;
    /// <summary>
    /// GetTempFileName creates the file. The constructor deletes it so prefs start empty, and
    /// Dispose deletes it again.
    /// </summary>
    public readonly string prefsFile = Path.GetTempFileName();

    public TestScene(string user = null, string room = null)
    {
        Engine.Reset();
        File.Delete(prefsFile);
        PlayerPrefs.path = prefsFile;
        server = new Server(Path.Combine(AppContext.BaseDirectory, "data.json"));
        // The server is started with 0, 0 and its ports are read back afterwards. CP_ORIGIN and
        // GameSettings.port point the scene at them.
        server.Start(0, 0);
        Environment.SetEnvironmentVariable("CP_ORIGIN", "http://127.0.0.1:" + server.HttpPort);
        // Each scene prints into its own new folder.
        Environment.SetEnvironmentVariable("PRINTER_OUT", Path.Combine(Path.GetTempPath(), "printed-" + Guid.NewGuid()));
        GameSettings.Instance.port = server.SfsPort;
        Start();
        if (user != null)
        {
            // After logging in, the first-login alert is dismissed and the settings panel saved,
            // so tests start in a plain lobby.
            LogIn(user, "pass");
            Until(() => Visible("Canvas/Lobby"));
            Run("click Canvas/PopupManager/Alert/OK");
            Run("click Canvas/SettingsPanel/Save");
        }
        if (room != null)
        {
            Run("click Canvas/Lobby/Games/" + room);
            // A game counts as entered once spinID is non-empty. Another 0.1 s of engine time runs
            // after that.
            Until(() => GameController.Instance.spinID != null && GameController.Instance.spinID != string.Empty);
            Engine.RunFor(0.1f);
        }
    }

    /// <summary>
    /// Builds the scene as the host does and waits for the login fields to unlock.
    /// </summary>
    public void Start()
    {
        MainScene.Build();
        // Start returns only once the connection is up and the login button is interactable.
        Until(() => SFSConnect.IsConnected && UIManager.Instance.login.GetComponent<Aptitude.LoginController>().loginButton.interactable);
    }

    public void LogIn(string user, string password)
    {
        Run("type Canvas/Login/Name " + user);
        Run("type Canvas/Login/Password " + password);
        Run("click Canvas/Login/LoginButton");
    }

    public string Run(string line)
    {
        return Commands.Run(line);
    }

    public static bool Visible(string path)
    {
        GameObject go = Engine.FindAny(path);
        // An object under a hidden parent counts as not visible.
        return go != null && go.activeInHierarchy;
    }

    public static string TextOf(string path)
    {
        GameObject go = Engine.FindAny(path);
        // An InputField's text is preferred over a plain Text component.
        return go.GetComponent<UnityEngine.UI.InputField>() != null ? go.GetComponent<UnityEngine.UI.InputField>().text : go.GetComponent<UnityEngine.UI.Text>().text;
    }

    public static void Until(Func<bool> condition, float seconds = 5)
    {
        // On timeout the failure message lists the script exceptions' messages, joined by " | ".
        Assert.True(Engine.RunUntil(condition, seconds), "timed out; script errors: " + string.Join(" | ", Engine.exceptions.Select(e => e.Message)));
    }

    public void Dispose()
    {
        SFSConnect.Instance.OnApplicationQuit();
        server.Stop();
        File.Delete(prefsFile);
    }
}
