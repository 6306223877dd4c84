/*
 * Drives the cashier's info panel through TestScene commands and checks its History, Unclaimed,
 * Result, Summary, Rules, Pay slip and Report tabs against the ticket data the test server loads.
 * Each test logs in as cashier and enters DC1 or TC1. It reaches the panel through Open, then
 * moves between tabs with Load, which clicks and waits until that tab's loading object goes
 * inactive. The static using brings in the path prefixes P, H and Rows and the helpers from
 * PanelSteps, so every path is a plain string under Canvas/InfoPanel. Row objects are named by
 * ticket ID plus a suffix: H for history rows, GS for summary rows, and a row index plus R for
 * results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameUtil;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static PanelSteps;

/// <summary>
/// The cashier panel at a printer terminal, through the host's scene and the stand-in server.
/// </summary>
public class InfoPanelTests
{
    /// <summary>Opens the panel through the header's info button and waits for its first load.</summary>
    static void Open(TestScene scene)
    {
        // Open waits on the history loader and then on the result loader, so it serves both DC1,
        // which opens on the result tab, and TC1, which opens on the history list.
        Load(scene, "Canvas/Header/Info", H + "Loading");
        TestScene.Until(() => !Engine.FindAny(P + "ResultTab/Loading").activeSelf);
    }

    /// <summary>
    /// Turns the All History toggle on and reloads through View. Without this step the DC1 history
    /// lists only 1006H, 1005H and 1001H instead of all seven tickets.
    /// </summary>
    static void ShowAll(TestScene scene)
    {
        scene.Run("set " + H + "AllHistory true");
        Load(scene, H + "View", H + "Loading");
    }

    [Fact]
    public void OpenPicksTabByGameTypeAndCloseSavesPrintChoices()
    {
        using (TestScene scene = new TestScene("cashier", "TC1"))
        {
            // On TC1 the panel opens on the history list and raises the header blocker. Closing it
            // has to hide both again.
            scene.Run("click Canvas/Header/Info");
            Assert.True(TestScene.Visible(H + "List"));
            Assert.True(TestScene.Visible("Canvas/Header/Blocker"));
            // ClaimPrint is switched on before closing so the saved values can be told apart:
            // after close its PlayerPrefs key reads 1 and the other print key reads 0.
            scene.Run("set " + H + "ClaimPrint true");
            scene.Run("click " + P + "Close");
            Assert.False(TestScene.Visible(P));
            Assert.False(TestScene.Visible("Canvas/Header/Blocker"));
            Assert.Equal(1, PlayerPrefs.GetInt("PJPGDcl"));
            Assert.Equal(0, PlayerPrefs.GetInt("PJPGDccl"));

            // The tab picked on opening follows UIManager's gameType at click time. DC1 lands on
            // the result tab, and RT1 lands on history with All History already on.
            UIManager.Instance.gameType = GameType.DC1;
            scene.Run("click Canvas/Header/Info");
            Assert.True(TestScene.Visible(P + "ResultTab"));
            Assert.False(TestScene.Visible(P + "HistoryTab"));
            UIManager.Instance.gameType = GameType.RT1;
            scene.Run("click Canvas/Header/Info");
            Assert.True(TestScene.Visible(P + "HistoryTab"));
            Assert.True(UIManager.Instance.infoPanel.allHistory.isOn);
        }
    }

    [Fact]
    public void HistoryShowsStatusResultTotalsAndDetails()
    {
        using (TestScene scene = new TestScene("cashier", "DC1"))
        {
            Open(scene);
            // Open leaves DC1 on the result tab, so History has to be loaded separately.
            Load(scene, P + "Tabs/History", H + "Loading");
            Assert.Equal(new[] { "1006H", "1005H", "1001H" }, Names(H + Rows));
            ShowAll(scene);
            // After ShowAll the first three tickets keep their place at the top, and the other
            // four follow.
            Assert.Equal(new[] { "1006H", "1005H", "1001H", "1003H", "1002H", "1004H", "1007H" }, Names(H + Rows));
            // ClaimTxt and ResultTxt follow the same row order. 1006H and 1005H have an empty
            // status and result. A result cell joins the number and a marker with " -", as in 27
            // -2X for 1001H, and 1007H has only the marker.
            Assert.Equal(new[] { "", "", "PENDING", "DONE", "NO WIN", "CANCELLED", "UPDATING" }, Column(H + Rows, "ClaimTxt"));
            Assert.Equal(new[] { "", "", "27 -2X", "63 -N", "63 -N", "08 -N", " -N" }, Column(H + Rows, "ResultTxt"));
            // The expected totals keep EndPoints equal to Play minus Won: 105 − 1980 = −1875.
            Assert.Equal(new[] { "105", "1980", "-1875" }, new[] { Text(P + "Totals/Play"), Text(P + "Totals/Won"), Text(P + "Totals/EndPoints") });
            Assert.Equal("1", Text(H + "Pages/Page"));
            // All seven rows fit on one page, so both page buttons are off while ClaimAll stays
            // on.
            Assert.False(On(H + "Pages/Next") || On(H + "Pages/Prev"));
            Assert.True(On(H + "ClaimAll"));

            // Clicking the row's TicketID child selects the ticket, which is enough for Details to
            // show 1001's bets, one line per bet kind.
            scene.Run("click " + H + Rows + "1001H/TicketID");
            scene.Run("click " + H + "Details");
            Assert.True(TestScene.Visible(H + "BetDetails"));
            // Rows ends with a slash, which is trimmed so FindAny gets the content object itself.
            // Each line is read from the first child of a row.
            Assert.Equal(new[] { "Single : 2", "Double : 27" }, Engine.FindAny(H + "BetDetails/" + Rows.TrimEnd('/')).transform.Cast<Transform>()
                .Select(r => r.GetChild(0).GetComponent<Text>().text));
        }
    }

    [Fact]
    public void RowClickSetsClaimAndCancelByTicketState()
    {
        using (TestScene scene = new TestScene("cashier", "DC1"))
        {
            Open(scene);
            Load(scene, P + "Tabs/History", H + "Loading");
            ShowAll(scene);
            // Each tuple holds a ticket, the expected Claim state and the expected Cancel state.
            // Only pending 1001 can be claimed, and only 1005, whose status is still empty, can be
            // cancelled. No-win 1002 and done 1003 allow neither.
            foreach (var (ticket, claim, cancel) in new[] { ("1001", true, false), ("1002", false, false), ("1003", false, false), ("1005", false, true) })
            {
                scene.Run("click " + H + Rows + ticket + "H");
                // A row click stores the bare ticket ID, without the H suffix, in selectedTicket.
                Assert.Equal(ticket, UIManager.Instance.infoPanel.selectedTicket);
                Assert.Equal((claim, cancel), (On(H + "Claim"), On(H + "Cancel")));
            }
        }
    }

    [Fact]
    public void UnclaimedResultsSummaryRulesPaySlipAndReport()
    {
        using (TestScene scene = new TestScene("cashier", "DC1"))
        {
            Open(scene);
            Load(scene, P + "Tabs/Unclaimed", P + "UnclaimedTab/Loading");
            // The Unclaimed tab lists the same three tickets the history list shows before All
            // History is on.
            Assert.Equal(new[] { "1006H", "1005H", "1001H" }, Names(P + "UnclaimedTab/" + Rows));

            Load(scene, P + "Tabs/Result", P + "ResultTab/Loading");
            string r = P + "ResultTab/";
            // Results come 100 rows per page. 113 rows in all give 100 on page one and 13 on page
            // two, where Next turns off.
            Assert.Equal(100, Names(r + Rows).Length);
            Assert.Equal("27", Text(r + Rows + "0R/Result"));
            // Row 0 shows result 27 with the 2X bonus sprite. Row 1 has no bonus, so its Bonus
            // object is hidden.
            Assert.True(TestScene.Visible(r + Rows + "0R/Bonus"));
            Assert.Equal("2X", Engine.FindAny(r + Rows + "0R/Bonus").GetComponent<Image>().sprite.name);
            Assert.False(TestScene.Visible(r + Rows + "1R/Bonus"));
            Assert.True(On(r + "Pages/Next") && !On(r + "Pages/Prev"));
            // Result paging waits on the page blocker instead of the tab's loader.
            Load(scene, r + "Pages/Next", r + "Pages/Blocker");
            Assert.Equal(13, Names(r + Rows).Length);
            Assert.Equal("2", Text(r + "Pages/Page"));
            Assert.True(!On(r + "Pages/Next") && On(r + "Pages/Prev"));

            Load(scene, P + "Tabs/Summary", P + "SummaryTab/Loading");
            string s = P + "SummaryTab/" + Rows;
            // Summary rows are keyed by ticket ID plus GS. 1001 shows its ID, PENDING, the same 27
            // -2X text as in history and a device-type icon. 1005's Won cell is empty.
            Assert.Equal(100, Names(s).Length);
            Assert.Equal(new[] { "1001", "PENDING", "27 -2X" }, new[] { "TicketID", "Status", "Result" }.Select(n => Text(s + "1001GS/" + n)));
            Assert.Equal("DesktopPrint", Engine.FindAny(s + "1001GS/DeviceType").GetComponent<Image>().sprite.name);
            Assert.Equal("", Text(s + "1005GS/Won"));

            scene.Run("click " + P + "Tabs/Rules");
            // The Rules tab image is chosen per game type, here the DC1 sprite.
            Assert.Equal("RulesDC1", Engine.FindAny(P + "RulesTab/Rules").GetComponent<Image>().sprite.name);

            scene.Run("click " + P + "Tabs/PaySlip");
            // The pay slip is filled by calling PopulatePaySlip directly. With 2 as the second
            // argument the slots go to the Double list, and child 1 is the second slot, so that
            // row reads 2, 5 and 45.
            UIManager.Instance.infoPanel.PopulatePaySlip(new List<PayslipSlot> { new PayslipSlot("1", 10, 90), new PayslipSlot("2", 5, 45) }, 2);
            Assert.Equal(new[] { "2", "5", "45" }, new[] { "NumberTxt", "BetTxt", "PrizeTxt" }
                .Select(n => Engine.FindAny(P + "PaySlipTab/Double/Viewport/Content").transform.GetChild(1).Find(n).GetComponent<Text>().text));

            scene.Run("click " + P + "Tabs/Report");
            string rep = P + "ReportTab/";
            // The report loads on opening. The View button becomes interactable again when loading
            // is done, which serves as the wait.
            TestScene.Until(() => On(rep + "View"));
            // Today's report counts six tickets, with 190 played, 1980 won and EndPoints 190 −
            // 1980 = −1790.
            Assert.Equal(new[] { "6", "190", "1980", "-1790" }, new[] { "Tickets", "Played", "Won", "EndPoints" }.Select(n => Text(rep + n)));
            // Moving From back one day raises the ticket count from six to seven.
            PickYesterday(scene, rep + "From");
            scene.Run("click " + rep + "View");
            TestScene.Until(() => On(rep + "View"));
            Assert.Equal("7", Text(rep + "Tickets"));
        }
    }

    [Fact]
    public void ClaimCancelClaimAllAndReprint()
    {
        using (TestScene scene = new TestScene("cashier", "DC1"))
        {
            Open(scene);
            Load(scene, P + "Tabs/History", H + "Loading");
            ShowAll(scene);
            scene.Run("click " + H + Rows + "1001H");
            scene.Run("click " + H + "Claim");
            // Claiming pending 1001 raises the balance to 6080 and marks the row DONE. Both are
            // polled with Until rather than asserted at once.
            TestScene.Until(() => Text("Canvas/Header/Balance") == "6080");
            TestScene.Until(() => Text(H + Rows + "1001H/ClaimTxt") == "DONE");

            scene.Run("click " + H + Rows + "1005H");
            scene.Run("click " + H + "Cancel");
            // Cancelling 1005 adds 60, taking the balance from 6080 to 6140, and marks the row
            // CANCELLED.
            TestScene.Until(() => Text("Canvas/Header/Balance") == "6140");
            TestScene.Until(() => Text(H + Rows + "1005H/ClaimTxt") == "CANCELLED");

            // TestScene's constructor pointed PRINTER_OUT at a fresh temp folder. Printed tickets
            // land there as files named by ticket ID and print kind.
            string printed = Environment.GetEnvironmentVariable("PRINTER_OUT");
            scene.Run("click " + H + Rows + "1002H");
            scene.Run("click " + H + "Reprint");
            Assert.StartsWith("REPRINT", File.ReadAllText(Path.Combine(printed, "1002_REPRINT.txt")));

            // Setting From to yesterday and To to today widens the list so it includes 1008, which
            // is pending.
            PickYesterday(scene, H + "From");
            scene.Run("click " + H + "To");
            scene.Run("click " + H + "To/Picker/Days/" + DateTime.Today.Day);
            Load(scene, H + "View", H + "Loading");
            Assert.Equal("PENDING", Text(H + Rows + "1008H/ClaimTxt"));
            // ClaimPrint is switched on only at this point. ClaimAll therefore prints 1008, while
            // the earlier single claim of 1001 leaves no CLAIM file.
            scene.Run("set " + H + "ClaimPrint true");
            scene.Run("click " + H + "ClaimAll");
            // ClaimAll raises the balance by 450, from 6140 to 6590.
            TestScene.Until(() => Text("Canvas/Header/Balance") == "6590");
            TestScene.Until(() => Text(H + Rows + "1008H/ClaimTxt") == "DONE");
            Assert.StartsWith("ALL_CLAIM", File.ReadAllText(Path.Combine(printed, "1008_ALL_CLAIM.txt")));
            Assert.False(File.Exists(Path.Combine(printed, "1001_CLAIM.txt")));
        }
    }

    [Fact]
    public void RefusedClaimsAndCancelsSendNothingOrShowTheServerError()
    {
        using (TestScene scene = new TestScene("cashier", "DC1"))
        {
            Open(scene);
            Load(scene, P + "Tabs/History", H + "Loading");
            ShowAll(scene);
            // ClaimTicket is called directly because the Claim button is off for these rows: 1007
            // is UPDATING, 1005 has no status and 1003 is DONE. The final balance of 5060 is the
            // cashier's starting 5000 plus only the 60 from the accepted cancel, so none of these
            // claims paid out.
            InfoPanel panel = UIManager.Instance.infoPanel;
            foreach (string ticket in new[] { "1007", "1005", "1003" })
            {
                scene.Run("click " + H + Rows + ticket + "H");
                panel.ClaimTicket();
            }
            scene.Run("click " + H + Rows + "1005H");
            scene.Run("click " + H + "Cancel");
            // The first cancel of 1005 goes through.
            TestScene.Until(() => Text(H + Rows + "1005H/ClaimTxt") == "CANCELLED");
            scene.Run("click " + H + Rows + "1007H");
            scene.Run("click " + H + "Cancel");
            // For UPDATING 1007 nothing happens: after a short wait no alert is shown, and the
            // server's ticket data holds no cancelled 1007.
            scene.Run("wait 0.3");
            Assert.False(TestScene.Visible("Canvas/PopupManager/Alert"));
            Assert.DoesNotContain(scene.server.Data.Tickets, t => t.Id == 1007 && t.Cancelled);
            scene.Run("click " + H + Rows + "1005H");
            scene.Run("click " + H + "Cancel");
            // A second cancel of 1005 does reach the server, and the server's refusal text appears
            // in the alert.
            TestScene.Until(() => TestScene.Visible("Canvas/PopupManager/Alert"));
            Assert.Equal("The ticket is already cancelled", Text("Canvas/PopupManager/Alert/Text"));
            Assert.Equal("5060", Text("Canvas/Header/Balance"));
        }
    }

    [Fact]
    public void HistoryPagesStepBy100ToTheLastTickets()
    {
        using (TestScene scene = new TestScene("cashier", "TC1"))
        {
            Open(scene);
            InfoPanel panel = UIManager.Instance.infoPanel;
            // The TC1 history starts with 3 pages. In steps of 100, page 2 starts at offset 100
            // and page 3 holds the last 33 tickets, 233 in all.
            Assert.Equal(3, panel.totalPages);
            Assert.True(On(H + "Pages/Next") && !On(H + "Pages/Prev"));
            Load(scene, H + "Pages/Next", H + "Pages/Blocker");
            Assert.Equal((2, 100), (panel.currentpageNumber, panel.currentOffset));
            Assert.True(On(H + "Pages/Next") && On(H + "Pages/Prev"));
            Load(scene, H + "Pages/Next", H + "Pages/Blocker");
            Assert.Equal((3, 33), (panel.currentpageNumber, Aptitude.GameController.Instance.gameHistory.Count));
            Assert.True(!On(H + "Pages/Next") && On(H + "Pages/Prev"));
            // Two Prev clicks step back from page 3 to page 1.
            Load(scene, H + "Pages/Prev", H + "Pages/Blocker");
            Load(scene, H + "Pages/Prev", H + "Pages/Blocker");
            Assert.Equal("1", Text(H + "Pages/Page"));
        }
    }
}

/// <summary>
/// Steps shared by the info panel tests.
/// </summary>
static class PanelSteps
{
    /// <summary>
    /// The prefixes each end with a slash, so paths are joined by plain concatenation. Rows is the
    /// scroll content under any list.
    /// </summary>
    public const string P = "Canvas/InfoPanel/";
    public const string H = P + "HistoryTab/";
    public const string Rows = "List/Viewport/Content/";

    /// <summary>
    /// Returns null when nothing is found at the path, because ?. skips the rest of the chain.
    /// </summary>
    public static string Text(string path) { return Engine.FindAny(path)?.GetComponent<Text>().text; }
    /// <summary>
    /// Reads a Selectable's interactable flag. The tests use it to tell enabled buttons from
    /// disabled ones and, for View buttons, to see when a load has ended.
    /// </summary>
    public static bool On(string path) { return Engine.FindAny(path).GetComponent<Selectable>().interactable; }

    /// <summary>Clicks and waits until the loading panel (or page blocker) is down again.</summary>
    public static void Load(TestScene scene, string click, string loading)
    {
        scene.Run("click " + click);
        // The loading object going inactive is the only signal used, and Until fails after its
        // 5-second default.
        TestScene.Until(() => !Engine.FindAny(loading).activeSelf);
    }

    /// <summary>Picks yesterday in a calendar's picker.</summary>
    public static void PickYesterday(TestScene scene, string calendar)
    {
        DateTime y = DateTime.Today.AddDays(-1);
        scene.Run("click " + calendar);
        // When today is the first of the month, yesterday falls in the previous month, so the
        // picker steps back once before the day is clicked. On March 1, for example, it clicks
        // Prev and then 28 or 29.
        if (y.Month != DateTime.Today.Month)
        {
            scene.Run("click " + calendar + "/Picker/Prev");
        }
        scene.Run("click " + calendar + "/Picker/Days/" + y.Day);
    }

    public static string[] Names(string content)
    {
        // Returns the names of the content's direct children in order, which for the lists are row
        // names such as 1006H.
        return Engine.FindAny(content.TrimEnd('/')).transform.Cast<Transform>().Select(t => t.name).ToArray();
    }

    public static string[] Column(string content, string child)
    {
        // Reads one named Text child from each row in row order, which gives one column of the
        // table.
        return Engine.FindAny(content.TrimEnd('/')).transform.Cast<Transform>().Select(t => t.Find(child).GetComponent<Text>().text).ToArray();
    }
}
