// Stand-in game server: the SmartFox side (newline-delimited JSON frames over TCP, see stubs/Lib/Sfs2X.cs)
// and the REST side the info panels call (a small HTTP server), both on 127.0.0.1 and both working on
// the in-memory data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    public class Server
    {
        const int PageSize = 100;
        static readonly DateTime Epoch = new DateTime(1970, 1, 1);

        public readonly Data Data;
        /// <summary>
        /// Milliseconds the server waits before answering the connection handshake (a slow line).
        /// </summary>
        public int Lag;
        public int SfsPort { get { return ((IPEndPoint)sfs.LocalEndpoint).Port; } }
        public int HttpPort { get { return ((IPEndPoint)http.LocalEndpoint).Port; } }

        TcpListener sfs, http;
        readonly List<Session> sessions = new List<Session>();

        class Session
        {
            public TcpClient Client;
            public StreamWriter Writer;
            public User User;
            public string Room;
        }

        public Server(string dataPath) { Data = Data.Load(dataPath); }

        /// <summary>
        /// Starts listening; port 0 takes a free port (see SfsPort and HttpPort).
        /// </summary>
        public void Start(int sfsPort, int httpPort)
        {
            sfs = new TcpListener(IPAddress.Loopback, sfsPort);
            http = new TcpListener(IPAddress.Loopback, httpPort);
            sfs.Start();
            http.Start();
            Accept(sfs, c => Run(() => Serve(c)));
            Accept(http, c => Run(() => ServeHttp(c)));
        }

        public void Stop()
        {
            sfs.Stop();
            http.Stop();
            lock (sessions)
            {
                foreach (Session s in sessions) s.Client.Dispose();
                sessions.Clear();
            }
        }

        /// <summary>
        /// Typed commands: "kick USER" removes the user from the room, "lag MS" slows the handshake.
        /// </summary>
        public string Command(string line)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 2 && w[0] == "kick")
            {
                int n = 0;
                lock (sessions)
                {
                    foreach (Session s in sessions.Where(s => s.User != null && s.User.Name == w[1] && s.Room != null))
                    {
                        Send(s, Frame("leave", "user", w[1], "room", s.Room));
                        s.Room = null;
                        n++;
                    }
                }
                return n > 0 ? w[1] + " left the room" : w[1] + " is in no room";
            }
            if (w.Length == 2 && w[0] == "lag" && int.TryParse(w[1], out int ms))
            {
                Lag = ms;
                return "lag " + ms + " ms";
            }
            return "commands: kick USER, lag MS, quit";
        }

        static void Accept(TcpListener listener, Action<TcpClient> serve)
        {
            Run(() =>
            {
                try
                {
                    while (true) serve(listener.AcceptTcpClient());
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// Each blocking loop gets a thread of its own, so none waits for the thread pool.
        /// </summary>
        static void Run(ThreadStart loop)
        {
            new Thread(loop) { IsBackground = true }.Start();
        }

        #region SmartFox side

        void Serve(TcpClient client)
        {
            Session s = new Session { Client = client };
            s.Writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            lock (sessions) sessions.Add(s);
            try
            {
                StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JsonData f = JsonMapper.ToObject(line);
                    if ((string)f["t"] == "hello")
                    {
                        Thread.Sleep(Lag);
                        Send(s, Frame("hello"));
                        continue;
                    }
                    lock (Data) Handle(s, (string)f["t"], f);
                }
            }
            catch (Exception)
            {
            }
            lock (sessions) sessions.Remove(s);
            client.Dispose();
        }

        void Handle(Session s, string type, JsonData f)
        {
            switch (type)
            {
                case "login":
                    Login(s, (string)f["user"], (string)f["pass"], f["p"]);
                    break;
                case "logout":
                    if (s.User == null) return;
                    s.User = null;
                    s.Room = null;
                    Send(s, Frame("logout"));
                    break;
                case "udp":
                    Send(s, Frame("udp", "ok", s.User != null));
                    break;
                case "join":
                    string room = (string)f["room"];
                    if (s.User == null || !s.User.Rooms.Split(',').Contains(room))
                    {
                        Send(s, Frame("joinError", "msg", "Room " + room + " is not assigned"));
                        return;
                    }
                    s.Room = room;
                    Game game = Data.GameOf(room);
                    Send(s, Frame("join", "room", room));
                    Send(s, Ext("init", "spin_id", game.Current.ToString(), "bonus", game.Bonus));
                    break;
                case "ext":
                    if (s.User != null) Extension(s, (string)f["cmd"], f["p"]);
                    break;
            }
        }

        void Login(Session s, string name, string pass, JsonData p)
        {
            Data.Users.TryGetValue(name, out User u);
            if (p.Keys.Contains("new_pass"))
            {
                if (u == null || u.Password != pass)
                {
                    Send(s, Frame("loginError", "msg", "The old password is incorrect", "code", 209));
                    return;
                }
                u.Password = (string)p["new_pass"];
                u.Expired = false;
                Send(s, Frame("loginError", "msg", "Password changed", "code", 210));
                return;
            }
            string build = p.Keys.Contains("build") ? (string)p["build"] : "";
            if (!Version.TryParse(build, out Version v) || v < Version.Parse(Data.MinBuild))
            {
                Send(s, Frame("loginError", "msg", "A newer version is required (" + Data.MinBuild + ")", "code", 204));
            }
            else if (u == null || u.Password != pass)
            {
                Send(s, Frame("loginError", "msg", "Invalid username or password", "code", 3));
            }
            else if (u.Error != 0)
            {
                Send(s, Frame("loginError", "msg", u.Message, "code", u.Error));
            }
            else if (u.Expired)
            {
                Send(s, Frame("loginError", "msg", "Your password has expired", "code", 208));
            }
            else
            {
                s.User = u;
                Send(s, Frame("login", "user", u.Name));
                Send(s, Ext("lobby", "username", u.Name, "balance", u.Balance, "rooms", u.Rooms, "device", u.Device));
            }
        }

        void Extension(Session s, string cmd, JsonData p)
        {
            long id = p.Keys.Contains("ticket_id") ? ToLong(p["ticket_id"]) : 0;
            Ticket t = Data.Tickets.Find(x => x.Id == id && x.User == s.User.Name);
            string error = null;
            switch (cmd)
            {
                case "PRINTER_CLAIM_TICKET":
                    error = t == null ? "Ticket not found" : t.Cancelled ? "The ticket is cancelled" : t.Draw == null ? "This ticket has no result yet."
                        : t.Claimed ? "The ticket is already claimed" : t.Win <= 0 ? "The ticket has no win" : null;
                    if (error == null) Claim(t);
                    break;
                case "PRINTER_CLAIM_TODAY_TICKETS":
                    DateTime from = Day(ToLong(p["from_date"]).ToString(), DateTime.Today), to = Day(ToLong(p["to_date"]).ToString(), DateTime.Today).AddDays(1);
                    foreach (Ticket x in Data.Tickets.Where(x => x.User == s.User.Name && x.Game == s.Room && x.Time >= from && x.Time < to
                        && x.Win > 0 && !x.Claimed && !x.Cancelled))
                    {
                        Claim(x);
                    }
                    break;
                case "PRINTER_DELETE":
                    error = t == null ? "Ticket not found" : t.Cancelled ? "The ticket is already cancelled"
                        : t.DrawId != Data.GameOf(t.Game).Current ? "Only a ticket of the current draw can be cancelled." : null;
                    if (error == null)
                    {
                        t.Cancelled = true;
                        s.User.Balance += t.Played;
                    }
                    break;
                default:
                    return;
            }
            JsonData r = Ext(cmd, "balance", s.User.Balance);
            if (p.Keys.Contains("ticket_id")) r["p"]["ticket_id"] = id;
            if (error != null) r["p"]["error"] = error;
            Send(s, r);
        }

        void Claim(Ticket t)
        {
            t.Claimed = true;
            Data.Users[t.User].Balance += (int)t.Win;
        }

        static JsonData Obj(params object[] kv)
        {
            JsonData o = new JsonData();
            o.SetJsonType(JsonType.Object);
            for (int i = 0; i < kv.Length; i += 2) o[(string)kv[i]] = kv[i + 1] as JsonData ?? new JsonData(kv[i + 1]);
            return o;
        }

        static JsonData Frame(string type, params object[] kv) { return Obj(new object[] { "t", type }.Concat(kv).ToArray()); }

        static JsonData Ext(string cmd, params object[] kv) { return Frame("ext", "cmd", cmd, "p", Obj(kv)); }

        static void Send(Session s, JsonData f)
        {
            try
            {
                lock (s) s.Writer.WriteLine(f.ToJson());
            }
            catch (Exception)
            {
            }
        }

        static long ToLong(JsonData v) { return v.IsLong ? (long)v : (int)v; }

        #endregion

        #region REST side

        void ServeHttp(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string[] request = reader.ReadLine().Split(' ');
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    string body;
                    lock (Data) body = Rest(request[1]);
                    byte[] bytes = Encoding.UTF8.GetBytes(body ?? "{\"error\":\"not found\"}");
                    string head = "HTTP/1.1 " + (body == null ? "404 Not Found" : "200 OK") + "\r\nContent-Type: application/json\r\nContent-Length: "
                        + bytes.Length + "\r\nConnection: close\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(head));
                    stream.Write(bytes);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Answers one REST path with query; null when the path is unknown.
        /// </summary>
        public string Rest(string target)
        {
            string[] parts = target.Split('?', 2);
            Dictionary<string, string> q = new Dictionary<string, string>();
            foreach (string pair in parts.Length > 1 ? parts[1].Split('&') : new string[0])
            {
                string[] kv = pair.Split('=', 2);
                q[kv[0]] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
            }
            string Q(string k) { return q.TryGetValue(k, out string v) ? v : ""; }
            DateTime from = Day(Q("fromDate"), DateTime.Today), to = Day(Q("toDate"), from).AddDays(1);
            int.TryParse(Q("offset"), out int offset);
            IEnumerable<Ticket> mine = Data.Tickets.Where(t => t.User == Q("username") && t.Time >= from && t.Time < to)
                .OrderByDescending(t => t.Time).ThenByDescending(t => t.Id);
            string game = Q("game");
            switch (parts[0].Substring(parts[0].IndexOf("/pelnetia/") + 1))
            {
                case "pelnetia/printerGameResultREST/index":
                    return Page(mine.Where(t => t.Game == game), offset, WriteTicket);
                case "pelnetia/printerGameResultREST/unclaimedList":
                    return Page(mine.Where(t => t.Game == game && !t.Claimed && !t.Cancelled && (t.Win > 0 || t.Draw == null)), offset, WriteTicket);
                case "pelnetia/gameHistoryREST/index":
                    return Page(mine.Where(t => t.Game == Q("gameName")), offset, WriteTicket);
                case "pelnetia/gameHistoryREST/playerGamesNew":
                    return Page(mine, offset, WriteTicket);
                case "pelnetia/printerGameResultREST/listTodayGames":
                    return Page(Data.GameOf(game).Draws.Where(d => d.Time >= from && d.Time < to).OrderByDescending(d => d.Id), offset, (w, d) =>
                    {
                        w.WriteObjectStart();
                        Prop(w, "gameId", d.Id);
                        Prop(w, "luckyNo", d.Lucky);
                        Prop(w, "bonusSpinVal", d.Bonus);
                        Prop(w, "spinTime", Time(d.Time));
                        w.WriteObjectEnd();
                    });
                case "pelnetia/printerGameResultREST/report":
                    List<Ticket> list = mine.Where(t => t.Game == game && !t.Cancelled).ToList();
                    int played = list.Sum(t => t.Played), won = list.Sum(t => (int)t.Win);
                    JsonWriter r = new JsonWriter();
                    r.WriteObjectStart();
                    Prop(r, "tickets", list.Count);
                    Prop(r, "played", played);
                    Prop(r, "won", won);
                    Prop(r, "endPoints", played - won);
                    Prop(r, "commission", list.Sum(t => Comm(t)));
                    r.WriteObjectEnd();
                    return r.ToString();
            }
            return null;
        }

        static string Page<T>(IEnumerable<T> all, int offset, Action<JsonWriter, T> write)
        {
            List<T> list = all.ToList();
            JsonWriter w = new JsonWriter();
            w.WriteObjectStart();
            w.WritePropertyName("data");
            w.WriteArrayStart();
            foreach (T item in list.Skip(Math.Max(0, offset)).Take(PageSize)) write(w, item);
            w.WriteArrayEnd();
            Prop(w, "totalCount", list.Count);
            w.WriteObjectEnd();
            return w.ToString();
        }

        /// <summary>
        /// One ticket in the fields and number types the panels read (winChips, startChips, endChips
        /// and prizes as doubles; ids and chips as ints).
        /// </summary>
        void WriteTicket(JsonWriter w, Ticket t)
        {
            User u = Data.Users[t.User];
            w.WriteObjectStart();
            Prop(w, "ticketId", t.Id);
            Prop(w, "gameId", t.DrawId);
            Prop(w, "gameName", Data.GameOf(t.Game).Name);
            Prop(w, "gameType", t.Timer);
            Prop(w, "deviceType", u.Device == "PRINT" ? "P" : "D");
            Prop(w, "playedChips", t.Played);
            Prop(w, "winChips", t.Win);
            Prop(w, "startChips", (double)t.Start);
            Prop(w, "endChips", t.Start - t.Played + t.Win);
            Prop(w, "stokezPoints", Comm(t));
            Prop(w, "claimed", t.Claimed);
            Prop(w, "cancelled", t.Cancelled);
            Prop(w, "bonusSpin", t.HasBonus);
            Prop(w, "luckyNo", t.Draw == null ? "" : t.Draw.Lucky);
            Prop(w, "bonusSpinVal", t.Draw == null ? 0 : t.Draw.Bonus);
            Prop(w, "spinTime", t.Draw == null ? "" : Time(t.Draw.Time));
            Prop(w, "ticketTime", Time(t.Time));
            foreach (string key in new[] { "bets", "groupBets" })
            {
                w.WritePropertyName(key);
                w.WriteArrayStart();
                foreach (Bet b in key == "bets" ? t.Bets : t.GroupBets)
                {
                    w.WriteObjectStart();
                    if (key == "groupBets") Prop(w, "group", b.Group);
                    Prop(w, "seatNo", b.Seat);
                    Prop(w, "chips", b.Chips);
                    Prop(w, "prize", b.Prize);
                    w.WriteObjectEnd();
                }
                w.WriteArrayEnd();
            }
            w.WriteObjectEnd();
        }

        double Comm(Ticket t) { return Math.Round(t.Played * Data.Users[t.User].Commission / 100, 2); }

        static void Prop(JsonWriter w, string key, object v)
        {
            w.WritePropertyName(key);
            switch (v)
            {
                case int i: w.Write(i); break;
                case double d: w.Write(d); break;
                case bool b: w.Write(b); break;
                default: w.Write((string)v); break;
            }
        }

        static string Time(DateTime t) { return t.ToString("yyyy-MM-dd HH:mm:ss"); }

        /// <summary>
        /// A day given as the milliseconds of its local midnight since 1970 (no time-zone shift, as the panels count).
        /// </summary>
        static DateTime Day(string ms, DateTime otherwise)
        {
            return long.TryParse(ms, out long v) ? Epoch.AddMilliseconds(v).Date : otherwise;
        }

        #endregion
    }
}
