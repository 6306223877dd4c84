using System;
using System.Collections.Generic;
using System.IO;
using GameServer;
using LitJson;
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

/// <summary>
/// SFSConnect against the stand-in server in-process (free ports), and the server's REST side
/// through the WWW stand-in.
/// </summary>
public class ServerTests : IDisposable
{
    static readonly long Today = (long)(DateTime.Today - new DateTime(1970, 1, 1)).TotalMilliseconds;
    readonly Server server;
    readonly SFSConnect sfs;
    readonly List<string> seen = new List<string>();

    public ServerTests()
    {
        Engine.Reset();
        server = new Server(Path.Combine(AppContext.BaseDirectory, "data.json"));
        server.Start(0, 0);
        Environment.SetEnvironmentVariable("CP_ORIGIN", "http://127.0.0.1:" + server.HttpPort);
        GameSettings.Instance.useTestServer = false;
        GameSettings.Instance.host = "127.0.0.1";
        GameSettings.Instance.port = server.SfsPort;
        sfs = new GameObject("Main Camera").AddComponent<SFSConnect>();
        Engine.Frame(Engine.frameTime);
        sfs.onConnection += ok => seen.Add("connection " + ok);
        sfs.onLoginSuccess += () => seen.Add("login");
        sfs.onLoginError += (msg, code) => seen.Add(code + " " + msg);
        sfs.onLobbyDataRecieved += (user, balance, rooms, config) => seen.Add(string.Join(" ", "lobby", user, balance, rooms, config.deviceType));
        sfs.onUDPInitSuccess += () => seen.Add("udp");
        sfs.onRoomJoined += room => seen.Add("joined " + room);
        sfs.onUserLeaveRoom += () => seen.Add("left");
        sfs.onLogout += () => seen.Add("logout");
        sfs.onExtensionResponse += (cmd, o) => seen.Add(cmd + " " + o.ToJson());
        sfs.InitSmartFox();
        sfs.Connect();
        Await("connection True");
    }

    public void Dispose()
    {
        sfs.OnApplicationQuit();
        server.Stop();
    }

    void Await(string entry)
    {
        Assert.True(Engine.RunUntil(() => seen.Contains(entry), 5), entry + " not in: " + string.Join(" | ", seen));
    }

    void LogIn(string user, string room)
    {
        sfs.SendLoginRequest(user, "pass");
        Await("udp");
        sfs.JoinRoom(room);
        Await("joined " + room);
    }

    void Send(string cmd, string key, long value)
    {
        SFSObject o = new SFSObject();
        o.PutLong(key, value);
        sfs.SendExtensionRequest(cmd, o);
    }

    static JsonData Get(string path)
    {
        WWW www = new WWW("https://cp.elveren.example/pelnetia/" + path);
        Assert.True(Engine.RunUntil(() => www.isDone, 5));
        Assert.Null(www.error);
        return JsonMapper.ToObject(www.text);
    }

    [Fact]
    public void LoginLobbyJoinKickAndLogout()
    {
        LogIn("cashier", "DC1");
        Await("init {\"spin_id\":\"5021\",\"bonus\":true}");
        Assert.Equal(new[] { "connection True", "login", "lobby cashier 5000 DC1,TC1,STW1 PRINT", "udp", "joined DC1",
            "init {\"spin_id\":\"5021\",\"bonus\":true}" }, seen);
        server.Command("kick cashier");
        Await("left");
        sfs.SendLogoutRequest();
        Await("logout");
    }

    [Fact]
    public void WrongPasswordGivesTheServerMessage()
    {
        sfs.SendLoginRequest("cashier", "nope");
        Await("3 Invalid username or password");
    }

    [Fact]
    public void OldBuildAsksForAnUpdate()
    {
        string build = GameSettings.Instance.buildName;
        GameSettings.Instance.buildName = "0.9.0";
        sfs.SendLoginRequest("cashier", "pass");
        GameSettings.Instance.buildName = build;
        Await("204 A newer version is required (1.0.0)");
    }

    [Fact]
    public void ExpiredPasswordIsChangedThroughTheForm()
    {
        sfs.SendLoginRequest("expired", "pass");
        Await("208 Your password has expired");
        sfs.SendChangePassword("expired", "wrong", "fresh");
        Await("209 The old password is incorrect");
        sfs.SendChangePassword("expired", "pass", "fresh");
        Await("210 Password changed");
        sfs.SendLoginRequest("expired", "fresh");
        Await("login");
    }

    [Fact]
    public void SlowHandshakeCountsAsSlowConnectivity()
    {
        server.Command("lag " + (SFSConnect.SLOW_LAG_MS + 100));
        seen.Clear();
        sfs.InitSmartFox();
        sfs.Connect();
        Await("connection True");
        Assert.True(sfs.IsSlowInternetConnectivity);
    }

    [Fact]
    public void ClaimPaysTheWinOnce()
    {
        LogIn("cashier", "DC1");
        Send("PRINTER_CLAIM_TICKET", "ticket_id", 1001);
        Await("PRINTER_CLAIM_TICKET {\"balance\":6080,\"ticket_id\":1001}");
        Send("PRINTER_CLAIM_TICKET", "ticket_id", 1001);
        Await("PRINTER_CLAIM_TICKET {\"balance\":6080,\"ticket_id\":1001,\"error\":\"The ticket is already claimed\"}");
        Assert.True((bool)Get("printerGameResultREST/index?username=cashier&game=DC1&offset=0")["data"][2]["claimed"]);
    }

    [Fact]
    public void CancelRefundsOnlyCurrentDrawTickets()
    {
        LogIn("cashier", "DC1");
        Send("PRINTER_DELETE", "ticket_id", 1005);
        Await("PRINTER_DELETE {\"balance\":5060,\"ticket_id\":1005}");
        Send("PRINTER_DELETE", "ticket_id", 1002);
        Await("PRINTER_DELETE {\"balance\":5060,\"ticket_id\":1002,\"error\":\"Only a ticket of the current draw can be cancelled.\"}");
    }

    [Fact]
    public void ClaimAllTakesTheWinsOfTheRange()
    {
        LogIn("cashier", "DC1");
        SFSObject o = new SFSObject();
        o.PutLong("from_date", Today - 86400000);
        o.PutLong("to_date", Today - 86400000);
        sfs.SendExtensionRequest("PRINTER_CLAIM_TODAY_TICKETS", o);
        Await("PRINTER_CLAIM_TODAY_TICKETS {\"balance\":5450}");
        Assert.Equal(4, (int)Get("printerGameResultREST/unclaimedList?username=cashier&game=DC1&fromDate=" + (Today - 86400000) + "&toDate=" + Today)["totalCount"]);
    }

    [Fact]
    public void HistoryPagesHoldTheFieldsThePanelsRead()
    {
        string query = "?username=cashier&game=TC1&gametype=2&fromDate=" + Today + "&toDate=" + Today + "&time=" + Today + "&offset=";
        JsonData first = Get("printerGameResultREST/index" + query + "0");
        Assert.Equal(233, (int)first["totalCount"]);
        Assert.Equal(100, first["data"].Count);
        Assert.Equal(33, Get("printerGameResultREST/index" + query + "200")["data"].Count);
        JsonData t = first["data"][1];
        Assert.Equal(1101, (int)t["ticketId"]);
        Assert.Equal(7011, (int)t["gameId"]);
        Assert.Equal(25, (int)t["playedChips"]);
        Assert.Equal(4590.0, (double)t["winChips"]);
        Assert.Equal(5000.0, (double)t["startChips"]);
        Assert.Equal(9565.0, (double)t["endChips"]);
        Assert.Equal(0.62, (double)t["stokezPoints"]);
        Assert.Equal("472", (string)t["luckyNo"]);
        Assert.Equal(1, (int)t["bonusSpinVal"]);
        Assert.Equal("47", (string)t["bets"][1]["seatNo"]);
        Assert.Equal(4500.0, (double)t["bets"][2]["prize"]);
        Assert.Equal("", (string)first["data"][0]["spinTime"]);
        Assert.Equal(0, first["data"][0]["groupBets"].Count);
    }

    [Fact]
    public void ListsFollowTheirFilters()
    {
        Assert.Equal(5, (int)Get("printerGameResultREST/unclaimedList?username=cashier&game=DC1&fromDate=" + (Today - 86400000) + "&toDate=" + Today)["totalCount"]);
        JsonData results = Get("printerGameResultREST/listTodayGames?username=cashier&game=DC1&gametype=2&time=2026-01-01%2010:00:00.000&offset=100");
        Assert.Equal(113, (int)results["totalCount"]);
        Assert.Equal(13, results["data"].Count);
        JsonData normal = Get("gameHistoryREST/index?username=player&gameName=DC1&gametype=2&fromDate=" + Today + "&toDate=" + Today + "&offset=0");
        Assert.Equal("EVEN", (string)normal["data"][2]["groupBets"][0]["group"]);
        JsonData summary = Get("gameHistoryREST/playerGamesNew?username=player&game=DC1&fromDate=" + Today + "&toDate=" + Today + "&offset=0");
        Assert.Equal(214, (int)summary["totalCount"]);
        Assert.Equal("D", (string)summary["data"][0]["deviceType"]);
        Assert.Equal(2, (int)summary["data"][0]["gameType"]);
    }

    [Fact]
    public void ReportSumsTheUncancelledTicketsOfTheRange()
    {
        JsonData r = Get("printerGameResultREST/report?username=cashier&game=DC1&gametype=2&fromDate=" + Today + "&toDate=" + Today);
        Assert.Equal(6, (int)r["tickets"]);
        Assert.Equal(190, (int)r["played"]);
        Assert.Equal(1980, (int)r["won"]);
        Assert.Equal(-1790, (int)r["endPoints"]);
        Assert.Equal(4.75, (double)r["commission"]);
    }
}
