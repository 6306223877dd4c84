// Stand-in for the SmartFox client API (Sfs2X, Sfs2X.Core, Sfs2X.Requests): the client talks to the
// stand-in game server over a loopback TCP socket in newline-delimited JSON frames ("t" names the
// frame). Events arrive on a reader thread and are dispatched by ProcessEvents on the caller's thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X.Core
{
    public class SFSEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string USER_EXIT_ROOM = "userExitRoom";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string UDP_INIT = "udpInit";
    }

    public class BaseEvent
    {
        public string Type;
        public Dictionary<string, object> Params = new Dictionary<string, object>();

        public BaseEvent(string type) { Type = type; }
    }

    public delegate void EventListenerDelegate(BaseEvent evt);
}

namespace Sfs2X.Requests
{
    public interface IRequest
    {
        JsonData Frame { get; }
    }

    public abstract class BaseRequest : IRequest
    {
        public JsonData Frame { get; } = new JsonData();

        protected BaseRequest(string type) { Frame["t"] = type; }

        protected void PutParams(ISFSObject p) { Frame["p"] = JsonMapper.ToObject(p != null ? p.ToJson() : "{}"); }
    }

    public class LoginRequest : BaseRequest
    {
        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters) : base("login")
        {
            Frame["user"] = userName;
            Frame["pass"] = password;
            Frame["zone"] = zoneName;
            PutParams(parameters);
        }
    }

    public class LogoutRequest : BaseRequest
    {
        public LogoutRequest() : base("logout") { }
    }

    public class JoinRoomRequest : BaseRequest
    {
        public JoinRoomRequest(string roomName) : base("join") { Frame["room"] = roomName; }
    }

    /// <summary>
    /// Goes to the extension of the room the user is in (the server keeps it).
    /// </summary>
    public class ExtensionRequest : BaseRequest
    {
        public ExtensionRequest(string cmd, ISFSObject parameters) : base("ext")
        {
            Frame["cmd"] = cmd;
            PutParams(parameters);
        }
    }
}

namespace Sfs2X
{
    public class SmartFox
    {
        private readonly ConcurrentQueue<BaseEvent> events = new ConcurrentQueue<BaseEvent>();
        private readonly Dictionary<string, EventListenerDelegate> listeners = new Dictionary<string, EventListenerDelegate>();
        private TcpClient client;
        private StreamWriter writer;
        private volatile bool connected;
        private volatile bool closing;

        public bool IsConnected { get { return connected; } }

        /// <summary>
        /// The round trip of the connection handshake in milliseconds, also sent as the CONNECTION event's "lag".
        /// </summary>
        public int Lag { get; private set; }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            listeners.TryGetValue(eventType, out EventListenerDelegate d);
            listeners[eventType] = d + listener;
        }

        public void RemoveAllEventListeners() { listeners.Clear(); }

        /// <summary>
        /// Connects and shakes hands in the background; CONNECTION ("success", "lag") follows.
        /// </summary>
        public void Connect(string host, int port)
        {
            closing = false;
            new Thread(() =>
            {
                StreamReader reader;
                try
                {
                    client = new TcpClient();
                    client.Connect(host, port);
                    NetworkStream stream = client.GetStream();
                    writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                    reader = new StreamReader(stream, Encoding.UTF8);
                    Stopwatch watch = Stopwatch.StartNew();
                    writer.WriteLine("{\"t\":\"hello\"}");
                    if (reader.ReadLine() == null) throw new IOException("Connection closed by the server");
                    Lag = (int)watch.ElapsedMilliseconds;
                }
                catch (Exception e)
                {
                    client?.Dispose();
                    Enqueue(SFSEvent.CONNECTION, "success", false, "errorMessage", e.Message);
                    return;
                }
                connected = true;
                Enqueue(SFSEvent.CONNECTION, "success", true, "lag", Lag);
                Read(reader);
            }) { IsBackground = true }.Start();
        }

        public void Disconnect()
        {
            closing = true;
            connected = false;
            client?.Dispose();
        }

        public void Send(IRequest request)
        {
            if (connected) Write(request.Frame.ToJson());
        }

        /// <summary>
        /// The stand-in answers the UDP handshake over its one TCP connection.
        /// </summary>
        public void InitUDP(string host, int port)
        {
            if (connected) Write("{\"t\":\"udp\"}");
            else Enqueue(SFSEvent.UDP_INIT, "success", false);
        }

        public void ProcessEvents()
        {
            while (events.TryDequeue(out BaseEvent evt))
            {
                if (listeners.TryGetValue(evt.Type, out EventListenerDelegate d)) d?.Invoke(evt);
            }
        }

        private void Write(string line)
        {
            try
            {
                lock (writer) writer.WriteLine(line);
            }
            catch (Exception)
            {
            }
        }

        private void Read(StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JsonData f = JsonMapper.ToObject(line);
                    switch ((string)f["t"])
                    {
                        // The "user" param here is the name string, where the SmartFox client
                        // gives a User object. Likewise, ROOM_JOIN's "room" and USER_EXIT_ROOM's
                        // "user" and "room" params are names, not Room and User objects.
                        case "login": Enqueue(SFSEvent.LOGIN, "user", (string)f["user"]); break;
                        case "loginError": Enqueue(SFSEvent.LOGIN_ERROR, "errorMessage", (string)f["msg"], "errorCode", (short)(int)f["code"]); break;
                        case "logout": Enqueue(SFSEvent.LOGOUT); break;
                        case "join": Enqueue(SFSEvent.ROOM_JOIN, "room", (string)f["room"]); break;
                        case "joinError": Enqueue(SFSEvent.ROOM_JOIN_ERROR, "errorMessage", (string)f["msg"]); break;
                        case "leave": Enqueue(SFSEvent.USER_EXIT_ROOM, "user", (string)f["user"], "room", (string)f["room"]); break;
                        case "udp": Enqueue(SFSEvent.UDP_INIT, "success", (bool)f["ok"]); break;
                        case "ext": Enqueue(SFSEvent.EXTENSION_RESPONSE, "cmd", (string)f["cmd"], "params", SFSObject.FromJson(f["p"])); break;
                    }
                }
            }
            catch (Exception)
            {
            }
            connected = false;
            // A Disconnect call sets closing, so it raises no CONNECTION_LOST here. The SmartFox
            // client reports one with reason "manual". Every other end of the read loop, including
            // a frame that fails to parse, reports reason "unknown".
            if (!closing) Enqueue(SFSEvent.CONNECTION_LOST, "reason", "unknown");
        }

        private void Enqueue(string type, params object[] kv)
        {
            BaseEvent evt = new BaseEvent(type);
            for (int i = 0; i < kv.Length; i += 2) evt.Params[(string)kv[i]] = kv[i + 1];
            events.Enqueue(evt);
        }
    }
}
