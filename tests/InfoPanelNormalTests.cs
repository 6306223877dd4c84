using System.Collections.Generic;
using System.Linq;
using GameUtil;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PanelSteps;

/// <summary>
/// The info panel at a normal terminal, through the host's scene and the stand-in server.
/// </summary>
public class InfoPanelNormalTests
{
    /// <summary>
    /// Path prefixes for the panel and its history tab. Row paths are built by appending
    /// PanelSteps.Rows and a row name.
    /// </summary>
    const string N = "Canvas/InfoPanelNormal/";
    const string NH = N + "HistoryTab/";

    /// <summary>
    /// Opens the panel from the header's Info button, passing the history tab's Loading object to
    /// PanelSteps.Load.
    /// </summary>
    static void Open(TestScene scene)
    {
        Load(scene, "Canvas/Header/Info", NH + "Loading");
    }

    [Fact]
    public void OpensOnHistoryAndCloses()
    {
        using (TestScene scene = new TestScene("player", "TC1"))
        {
            Assert.False(TestScene.Visible(N));
            Open(scene);
            Assert.True(TestScene.Visible(NH + "List"));
            Assert.False(On(NH + "Details"));
            scene.Run("click " + N + "Close");
            Assert.False(TestScene.Visible(N));
        }
    }

    [Fact]
    public void HistoryRowsTotalsPagesAndDetails()
    {
        using (TestScene scene = new TestScene("player", "TC1"))
        {
            Open(scene);
            // The first page holds 100 rows. Row 0 shows a ticket with 20 played and 900 won, so
            // its end points are 20 - 900 = -880. The totals follow the same rule: 1010 - 900 =
            // 110.
            Assert.Equal(100, Names(NH + Rows).Length);
            Assert.Equal(new[] { "1", "70TC11", "20", "900", "-880", "472" }, new[] { "SNoTxt", "GameIdTxt", "BetTxt", "WonTxt", "EndPTxt", "ResultTxt" }
                .Select(n => Text(NH + Rows + "0H/" + n)));
            Assert.Equal(new[] { "1010", "900", "110" }, new[] { "Play", "Won", "EndPoints" }.Select(n => Text(NH + n)));
            Assert.True(On(NH + "Pages/Next") && !On(NH + "Pages/Prev"));

            scene.Run("click " + NH + Rows + "0H/ResultTxt");
            Assert.True(On(NH + "Details"));
            scene.Run("click " + NH + "Details");
            Assert.Equal(new[] { "Single : 2", "Single : 7", "Double : 47" }, Column(NH + "BetDetails/" + Rows, "Seat"));

            // Two pages of 100 and a last page of 11 rows make 211 tickets. Details opened from a
            // row on page 2 are no longer shown once page 3 is loaded.
            Load(scene, NH + "Pages/Next", NH + "Pages/Blocker");
            Assert.Equal("2", Text(NH + "Pages/Page"));
            Assert.True(On(NH + "Pages/Next") && On(NH + "Pages/Prev"));
            scene.Run("click " + NH + Rows + "90H/ResultTxt");
            Load(scene, NH + "Pages/Next", NH + "Pages/Blocker");
            Assert.Equal(11, Names(NH + Rows).Length);
            Assert.True(!On(NH + "Pages/Next") && On(NH + "Pages/Prev"));
            Assert.False(On(NH + "Details"));

            scene.Run("click " + N + "Close");
            // With the game type changed to AB1, the same first ticket's id reads "7011" instead
            // of "70TC11", so the id text follows the current game type.
            UIManager.Instance.gameType = GameType.AB1;
            Open(scene);
            Assert.Equal("7011", Text(NH + Rows + "0H/GameIdTxt"));
            Assert.Empty(Engine.exceptions);
        }
    }

    [Fact]
    public void GroupBetsResultsSummaryRulesReportAndPaySlip()
    {
        using (TestScene scene = new TestScene("player", "DC1"))
        {
            Open(scene);
            // On DC1 the newest tickets come first, so the first three ids count down.
            Assert.Equal(new[] { "50DC21", "50DC20", "50DC19" }, Column(NH + Rows, "GameIdTxt"));
            scene.Run("click " + NH + Rows + "2H");
            scene.Run("click " + NH + "Details");
            Assert.Equal(new[] { "12D", "ED" }, Names(NH + "BetDetails/" + Rows));
            Assert.Equal(new[] { "20", "10" }, Column(NH + "BetDetails/" + Rows, "Chips"));
            Transform seat = Engine.FindAny(NH + "BetDetails/" + Rows + "12D").transform;
            // The "ED" row sits below "12D" by that row's height plus a gap of 10.
            Assert.Equal(seat.localPosition.y - seat.GetComponent<RectTransform>().sizeDelta.y - 10, Engine.FindAny(NH + "BetDetails/" + Rows + "ED").transform.localPosition.y);

            string r = N + "ResultTab/";
            Load(scene, N + "Tabs/Result", r + "Loading");
            Assert.Equal(100, Names(r + Rows).Length);
            Assert.Equal("27", Text(r + Rows + "0R/Result"));
            Assert.True(TestScene.Visible(r + Rows + "0R/Bonus"));
            // For the default date the result tab holds 113 draws: 100 on the first page and 13 on
            // the next. Picking yesterday leaves a single draw with lucky number 55.
            Load(scene, r + "Pages/Next", r + "Pages/Blocker");
            Assert.Equal(13, Names(r + Rows).Length);
            PickYesterday(scene, r + "Date");
            Load(scene, r + "View", r + "Loading");
            Assert.Equal(new[] { "55" }, Column(r + Rows, "Result"));

            string s = N + "SummaryTab/";
            Load(scene, N + "Tabs/Summary", s + "Loading");
            Transform rows = Engine.FindAny(s + Rows.TrimEnd('/')).transform;
            Assert.Equal(100, rows.childCount);
            // Row 0 has ticket id "0", game id "5021" and empty won and status. Row 1 has no
            // ticket id text, 900 won, -880 end points, a result marked "-N" and a Desktop device
            // sprite.
            Assert.Equal(new[] { "0", "5021", "", "" }, new[] { "TicketID", "GameId", "Won", "Status" }.Select(n => rows.GetChild(0).Find(n).GetComponent<Text>().text));
            Assert.Equal(new[] { "", "7011", "900", "-880", "472 -N" }, new[] { "TicketID", "GameId", "Won", "EndNPoint", "Result" }
                .Select(n => rows.GetChild(1).Find(n).GetComponent<Text>().text));
            Assert.Equal("Desktop", rows.GetChild(1).Find("DeviceType").GetComponent<Image>().sprite.name);
            Load(scene, s + "Pages/Next", s + "Pages/Blocker");
            Assert.True(On(s + "Pages/Next") && On(s + "Pages/Prev"));

            scene.Run("click " + N + "Tabs/Rules");
            Assert.Equal("RulesDC1", Engine.FindAny(N + "RulesTab/Rules").GetComponent<Image>().sprite.name);

            scene.Run("click " + N + "Tabs/Report");
            // The report tab is read once its View button is on. Its figures give end points of 45
            // - 450 = -405 and no commission.
            TestScene.Until(() => On(N + "ReportTab/View"));
            Assert.Equal(new[] { "3", "45", "450", "-405", "0" }, new[] { "Tickets", "Played", "Won", "EndPoints", "Commission" }
                .Select(n => Text(N + "ReportTab/" + n)));

            scene.Run("click " + N + "Tabs/PaySlip");
            // The pay slip is filled directly through PopulatePaySlip, not from the server, with
            // one single bet on 7 of 10 chips paying 90.
            UIManager.Instance.infoPanelNormal.PopulatePaySlip(new List<PayslipSlot> { new PayslipSlot("7", 10, 90) }, 1);
            Assert.Equal(new[] { "7", "10", "90" }, new[] { "NumberTxt", "BetTxt", "PrizeTxt" }
                .Select(n => Engine.FindAny(N + "PaySlipTab/Single/Viewport/Content").transform.GetChild(0).Find(n).GetComponent<Text>().text));
        }
    }
}
