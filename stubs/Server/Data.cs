// Stand-in game server: the users, games, draws and tickets read from the JSON data file and kept
// in memory (claims and cancels change them here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    public class User
    {
        public string Name, Password, Rooms, Device, Message;
        public int Balance, Error;
        public bool Expired;
        public double Commission;
    }

    public class Bet
    {
        public string Group, Seat;
        public int Chips;
        public double Prize;
    }

    public class Draw
    {
        public int Id, Bonus;
        public DateTime Time;
        public string Lucky;
    }

    public class Game
    {
        public string Room, Name;
        public int Current;
        public bool Bonus;
        public List<Draw> Draws = new List<Draw>();
    }

    public class Ticket
    {
        public int Id, DrawId, Start, Timer = 2;
        public string User, Game;
        public DateTime Time;
        public bool Claimed, Cancelled, HasBonus;
        public List<Bet> Bets = new List<Bet>(), GroupBets = new List<Bet>();
        public Draw Draw;

        public int Played { get { return Bets.Concat(GroupBets).Sum(b => b.Chips); } }
        public double Win { get { return Draw == null ? 0 : Bets.Concat(GroupBets).Sum(b => b.Prize); } }
    }

    public class Data
    {
        public string MinBuild;
        public Dictionary<string, User> Users = new Dictionary<string, User>();
        public Dictionary<string, Game> Games = new Dictionary<string, Game>();
        public List<Ticket> Tickets = new List<Ticket>();

        /// <summary>
        /// Reads the file; times are minutes before now ("ago") on today ("day" 0) or an earlier day.
        /// </summary>
        public static Data Load(string path)
        {
            JsonData j = JsonMapper.ToObject(File.ReadAllText(path));
            DateTime now = DateTime.Now;
            double maxAgo = 1;
            Action<JsonData, int> longest = (x, k) => maxAgo = Num(x, "day") < 0 ? maxAgo : Math.Max(maxAgo, Ago(x, k));
            Each(j["games"], g => ForEachCopy(g["draws"], longest));
            ForEachCopy(j["tickets"], longest);
            double squeeze = Math.Min(1, (now - now.Date).TotalMinutes / (maxAgo + 1));
            Func<JsonData, int, DateTime> time = (x, k) => Num(x, "day") < 0
                ? now.Date.AddDays(Num(x, "day")).AddHours(12).AddMinutes(-Ago(x, k))
                : now.AddMinutes(-Ago(x, k) * squeeze);

            Data data = new Data { MinBuild = (string)j["minBuild"] };
            foreach (JsonData u in j["users"])
            {
                data.Users[(string)u["name"]] = new User
                {
                    Name = (string)u["name"], Password = (string)u["password"], Rooms = Str(u, "rooms"),
                    Device = Str(u, "device") ?? "NORMAL", Balance = (int)Num(u, "balance"), Error = (int)Num(u, "error"),
                    Message = Str(u, "message"), Expired = Flag(u, "expired"), Commission = Num(u, "commission")
                };
            }
            Each(j["games"], g =>
            {
                Game game = new Game { Room = (string)g["room"], Name = (string)g["name"], Current = (int)g["current"], Bonus = Flag(g, "bonus") };
                ForEachCopy(g["draws"], (d, k) =>
                {
                    string[] lucky = ((string)d["lucky"]).Split(',');
                    game.Draws.Add(new Draw { Id = (int)d["id"] - k, Time = time(d, k), Bonus = (int)Num(d, "bonus"), Lucky = lucky[k % lucky.Length] });
                });
                data.Games[game.Room] = game;
            });
            ForEachCopy(j["tickets"], (t, k) =>
            {
                Ticket ticket = new Ticket
                {
                    Id = (int)t["id"] + k, User = (string)t["user"], Game = (string)t["game"], DrawId = (int)t["draw"],
                    Time = time(t, k), Claimed = Flag(t, "claimed"), Cancelled = Flag(t, "cancelled"), HasBonus = Flag(t, "hasBonus"),
                    Start = t.Keys.Contains("start") ? (int)t["start"] : data.Users[(string)t["user"]].Balance
                };
                ticket.Bets = ReadBets(t, "bets");
                ticket.GroupBets = ReadBets(t, "groupBets");
                ticket.Draw = data.GameOf(ticket.Game).Draws.Find(d => d.Id == ticket.DrawId);
                data.Tickets.Add(ticket);
            });
            return data;
        }

        /// <summary>
        /// The room's game; a room the file doesn't list gets an empty game.
        /// </summary>
        public Game GameOf(string room)
        {
            if (!Games.TryGetValue(room, out Game g))
            {
                Games[room] = g = new Game { Room = room, Name = room, Current = 1 };
            }
            return g;
        }

        static List<Bet> ReadBets(JsonData t, string key)
        {
            List<Bet> bets = new List<Bet>();
            if (!t.Keys.Contains(key)) return bets;
            foreach (JsonData b in t[key])
            {
                bets.Add(new Bet { Group = Str(b, "group"), Seat = (string)b["seat"], Chips = (int)b["chips"], Prize = Num(b, "prize") });
            }
            return bets;
        }

        static void Each(JsonData list, Action<JsonData> a) { for (int i = 0; i < list.Count; i++) a(list[i]); }

        static void ForEachCopy(JsonData list, Action<JsonData, int> a)
        {
            foreach (JsonData x in list)
            {
                for (int k = 0; k < Math.Max(1, (int)Num(x, "repeat")); k++) a(x, k);
            }
        }

        static double Ago(JsonData x, int k)
        {
            return Num(x, "ago") + k * (x.Keys.Contains("every") ? Num(x, "every") : 0.1);
        }

        static double Num(JsonData x, string key)
        {
            if (!x.Keys.Contains(key)) return 0;
            JsonData v = x[key];
            return v.IsInt ? (int)v : v.IsLong ? (long)v : (double)v;
        }

        static string Str(JsonData x, string key) { return x.Keys.Contains(key) ? (string)x[key] : null; }

        static bool Flag(JsonData x, string key) { return x.Keys.Contains(key) && (bool)x[key]; }
    }
}
