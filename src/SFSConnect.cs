using System;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using GameUtil;

/// <summary>
/// Keeps the SmartFox connection: sends the player's requests and hands the server's events on to
/// the game as C# events, dispatched from Update on the main thread.
/// </summary>
public class SFSConnect : MonoBehaviour
{
    /// <summary>
    /// A connection whose handshake round trip takes longer than this (milliseconds) is slow.
    /// </summary>
    public const int SLOW_LAG_MS = 500;

    public static SFSConnect Instance;

    public static bool IsInitialized { get { return Instance != null && Instance.sfs != null; } }
    public static bool IsConnected { get { return IsInitialized && Instance.sfs.IsConnected; } }

    public bool IsSlowInternetConnectivity;

    public event Action<bool> onConnection;
    public event Action<string> onConnectionLost;
    public event Action onLogout;
    public event Action onUDPInitSuccess;
    public event Action<string> onUDPInitFailure;
    public event Action<string> onError;
    public event Action<string, string> onLoginError;
    public event Action onLoginSuccess;
    public event Action<string, string, string, DeviceConfig> onLobbyDataRecieved;
    public event Action<string> onRoomJoined;
    public event Action<string> onConStatusUpdate;
    public event Action onUserLeaveRoom;
    public event Action<string, SFSObject> onExtensionResponse;

    private SmartFox sfs;
    private string host;
    private int port;
    private string zone;
    private string userName;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (sfs != null)
        {
            sfs.ProcessEvents();
        }
    }

    public void InitSmartFox()
    {
        if (sfs != null)
        {
            sfs.RemoveAllEventListeners();
            sfs.Disconnect();
        }
        sfs = new SmartFox();
        sfs.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        sfs.AddEventListener(SFSEvent.CONNECTION_LOST, e => onConnectionLost?.Invoke((string)e.Params["reason"]));
        sfs.AddEventListener(SFSEvent.LOGIN, OnLogin);
        sfs.AddEventListener(SFSEvent.LOGIN_ERROR, e => onLoginError?.Invoke((string)e.Params["errorMessage"], e.Params["errorCode"].ToString()));
        sfs.AddEventListener(SFSEvent.LOGOUT, e => onLogout?.Invoke());
        sfs.AddEventListener(SFSEvent.ROOM_JOIN, e => onRoomJoined?.Invoke((string)e.Params["room"]));
        sfs.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, e => onError?.Invoke((string)e.Params["errorMessage"]));
        sfs.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
        sfs.AddEventListener(SFSEvent.UDP_INIT, OnUDPInit);
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    /// <summary>
    /// Connects to the host and port of the settings asset (its test server when useTestServer).
    /// </summary>
    public void Connect()
    {
        GameSettings settings = GameSettings.Instance;
        host = settings.useTestServer ? settings.testHost : settings.host;
        port = settings.useTestServer ? settings.testPort : settings.port;
        zone = settings.useTestServer ? settings.testZone : settings.zone;
        onConStatusUpdate?.Invoke("Connecting to " + host + ":" + port);
        sfs.Connect(host, port);
    }

    /// <summary>
    /// The client's build name travels with the login so the server can ask for an update (204).
    /// </summary>
    public void SendLoginRequest(string name, string pass)
    {
        SFSObject o = new SFSObject();
        o.PutUtfString("build", GameSettings.Instance.buildName);
        sfs.Send(new LoginRequest(name, pass, zone, o));
    }

    /// <summary>
    /// The expired-password form: the server answers on the login error path, 209 or 210.
    /// </summary>
    public void SendChangePassword(string user, string oldPass, string newPass)
    {
        SFSObject o = new SFSObject();
        o.PutUtfString("new_pass", newPass);
        sfs.Send(new LoginRequest(user, oldPass, zone, o));
    }

    public void SendLogoutRequest()
    {
        sfs.Send(new LogoutRequest());
    }

    public void SendExtensionRequest(string cmd, SFSObject o)
    {
        sfs.Send(new ExtensionRequest(cmd, o));
    }

    public void JoinRoom(string roomName)
    {
        sfs.Send(new JoinRoomRequest(roomName));
    }

    public void OnApplicationQuit()
    {
        if (sfs != null && sfs.IsConnected)
        {
            sfs.Disconnect();
        }
    }

    private void OnConnection(BaseEvent e)
    {
        bool success = (bool)e.Params["success"];
        if (success)
        {
            IsSlowInternetConnectivity = (int)e.Params["lag"] > SLOW_LAG_MS;
        }
        onConnection?.Invoke(success);
    }

    private void OnLogin(BaseEvent e)
    {
        userName = (string)e.Params["user"];
        onLoginSuccess?.Invoke();
    }

    private void OnUserExitRoom(BaseEvent e)
    {
        if ((string)e.Params["user"] == userName)
        {
            onUserLeaveRoom?.Invoke();
        }
    }

    private void OnUDPInit(BaseEvent e)
    {
        if ((bool)e.Params["success"])
        {
            onUDPInitSuccess?.Invoke();
        }
        else
        {
            onUDPInitFailure?.Invoke("UDP initialization failed");
        }
    }

    /// <summary>
    /// The lobby data follows the login; once it is handed on, UDP is set up, whose success
    /// shows the lobby. Every other response goes to onExtensionResponse.
    /// </summary>
    private void OnExtensionResponse(BaseEvent e)
    {
        string cmd = (string)e.Params["cmd"];
        SFSObject data = (SFSObject)e.Params["params"];
        if (cmd == "lobby")
        {
            DeviceConfig config = new DeviceConfig((GameDeviceType)Enum.Parse(typeof(GameDeviceType), data.GetUtfString("device")));
            onLobbyDataRecieved?.Invoke(data.GetUtfString("username"), data.GetInt("balance").ToString(), data.GetUtfString("rooms"), config);
            sfs.InitUDP(host, port);
        }
        else
        {
            onExtensionResponse?.Invoke(cmd, data);
        }
    }
}
