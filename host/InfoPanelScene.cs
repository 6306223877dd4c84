// The host's part for the two info panels: builds each panel and its row prefabs from the real
// components with the children the code finds by name and index, wired as the scene's inspector would.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Both public builders share the private helpers below. Each creates the panel under the given
/// parent and its row prefabs in a holder outside it, then builds the tabs one by one. Every
/// element comes from UI&lt;T&gt;, so each has a RectTransform and keeps local values when
/// parented. Tabs and loading panels start inactive.
/// </summary>
public static class InfoPanelScene
{
    /// <summary>
    /// The cashier panel of a printer terminal ("InfoPanel").
    /// </summary>
    public static InfoPanel BuildPrinter(Transform parent)
    {
        // The root is a plain RectTransform object; the InfoPanel component goes on it, and each
        // field below is filled directly.
        Transform root = UI<RectTransform>("InfoPanel", parent);
        InfoPanel p = root.gameObject.AddComponent<InfoPanel>();
        // Prefabs returns the history row and passes the other four rows out; true selects the
        // printer layout of the history row.
        p.gameHistoryPrefab = Prefabs("InfoPanelPrefabs", true, out p.resultPrefab, out p.summaryPrefab, out p.BetDetailsItem, out p.paySlipSlotPrefab);
        // The assignment inside the call both stores the BonusSprites holder on the panel and lets
        // Sprites fill it, while the four card and sign arrays come back through the out
        // parameters.
        Sprites(p.powerValSprites = UI<BonusSprites>("BonusSprites", root), out p.resultImages, out p.resultImagesFC, out p.resultImagesAB, out p.resultImagesRashi);
        p.TabPressedSprite = Blank("TabPressed");
        p.TabNormalSprite = Blank("TabNormal");

        Transform tabs = UI<RectTransform>("Tabs", root);
        // The tab buttons get no listeners here, unlike the history and unclaimed buttons below.
        p.rulesBtn = Btn("Rules", tabs);
        p.payBtn = Btn("PaySlip", tabs);
        p.historyBtn = Btn("History", tabs);
        p.unclaimedBtn = Btn("Unclaimed", tabs);
        p.ResultBtn = Btn("Result", tabs);
        p.summaryBtn = Btn("Summary", tabs);
        p.ReportBtn = Btn("Report", tabs);
        p.closeBtn = Btn("Close", root);

        // The four totals sit under one Totals holder at the root, not inside a tab.
        Transform totals = UI<RectTransform>("Totals", root);
        p.playTotalT = Txt("Play", totals);
        p.wonTotalT = Txt("Won", totals);
        p.endPTotalT = Txt("EndPoints", totals);
        p.commTotalTxt = Txt("Comm", totals);

        // The assignment inside the call stores the tab on the panel and hands on its transform,
        // so the Rules image becomes a child of RulesTab.
        p.rulesImg = UI<Image>("Rules", (p.rulesTab = Tab("RulesTab", root)).transform);
        PaySlipTab(p.payCheckTab = Tab("PaySlipTab", root), out p.singlePaySlipCont, out p.doublePaySlipCont, out p.triplePaySlipCont);

        // h is the history tab's transform, and the controls below become its children in this
        // order.
        Transform h = (p.historyTab = Tab("HistoryTab", root)).transform;
        // From comes first and To second, each an open button with a hidden picker under it.
        p.gameHistory0 = Calendar("From", h);
        p.gameHistory1 = Calendar("To", h);
        p.historyViewButton = Btn("View", h);
        p.gameHistoryCont = List("List", h);
        p.gameHistoryLoadingPanel = Loading(h);
        p.historyPageControl = Pages(h);
        // These buttons call panel methods directly; Reprint has no field and is reached only
        // through its listener.
        p.claimButtonGH = Btn("Claim", h, p.ClaimTicket);
        p.cancelButtonGH = Btn("Cancel", h, p.DeleteTicket);
        p.allClaimButtonGH = Btn("ClaimAll", h, p.AllClaimTicket);
        p.detailsButtonGH = Btn("Details", h, p.DetailsPressed);
        Btn("Reprint", h, p.PrintTicket);
        // Tgl wraps the panel method, so any change of the toggle calls it and the new value is
        // dropped.
        p.claimPrintT = Tgl("ClaimPrint", h, p.ClaimPrint);
        p.cancelPrintT = Tgl("CancelPrint", h, p.CancelPrint);
        p.allHistory = Tgl("AllHistory", h, p.AllHistory);
        p.betDetailsTab = BetDetails(h, out p.betDetailsConstant);

        // The unclaimed tab repeats the history layout under the same child names and wires its
        // buttons to the same Claim, Cancel, ClaimAll, Details and Reprint methods.
        Transform u = (p.unclaimTab = Tab("UnclaimedTab", root)).transform;
        p.unclaimed0 = Calendar("From", u);
        p.unclaimed1 = Calendar("To", u);
        p.unclaimedViewButton = Btn("View", u);
        p.unclaimedCont = List("List", u);
        p.unclaimedLoadingPanel = Loading(u);
        p.unclaimedPageControl = Pages(u);
        p.claimButton_UC_GH = Btn("Claim", u, p.ClaimTicket);
        p.cancelButton_UC_GH = Btn("Cancel", u, p.DeleteTicket);
        p.allClaimButton_UC_GH = Btn("ClaimAll", u, p.AllClaimTicket);
        p.detailsButton_UC_GH = Btn("Details", u, p.DetailsPressed);
        Btn("Reprint", u, p.PrintTicket);
        // These three toggles get null, so they change state without calling anything.
        p.unclaimClaimPrintT = Tgl("ClaimPrint", u, null);
        p.unclaimCancelPrintT = Tgl("CancelPrint", u, null);
        p.unclaimAllHistory = Tgl("AllHistory", u, null);
        p.betDetailsUNTab = BetDetails(u, out p.betDetailsUNConstant);

        // ResultTab fills five fields at once through out parameters, in the order calendar, view
        // button, list, loading panel, pages.
        ResultTab(p.ResultTab = Tab("ResultTab", root), out p.resultCalendar, out p.resultViewButton, out p.resultCont, out p.resultLoadingPanel, out p.resultPageControl);

        SummaryTab(p.summaryTab = Tab("SummaryTab", root), out p.summaryCont, out p.summaryLoadingPanel, out p.summaryPageControl,
            out p.summPlayTotalT, out p.summWonTotalT, out p.summEndPTotalT, out p.summCommTotalTxt);

        p.reportTab = Tab("ReportTab", root);
        // Report is added to the tab object itself, so ReportTab parents its controls directly to
        // the tab.
        ReportTab(p.reportTab.AddComponent<Report>());
        return p;
    }

    /// <summary>
    /// The info panel of a normal terminal ("InfoPanelNormal").
    /// </summary>
    public static InfoPanelNormal BuildNormal(Transform parent)
    {
        // This follows the printer panel's outline with its own field names, adds background
        // sprites and has no unclaimed tab.
        Transform root = UI<RectTransform>("InfoPanelNormal", parent);
        InfoPanelNormal p = root.gameObject.AddComponent<InfoPanelNormal>();
        // false puts SNoTxt first in the history row and leaves out CommTxt and ClaimTxt.
        p.gameHistoryPrefab = Prefabs("InfoPanelNormalPrefabs", false, out p.resultPrefab, out p.summaryPrefab, out p.BetDetailsItem, out p.paySlipSlotPrefab);
        Sprites(p.powerValSprites = UI<BonusSprites>("BonusSprites", root), out p.resultImages, out p.resultImagesFC, out p.resultImagesAB, out p.resultImagesRashi);
        p.pressedSprite = Blank("TabPressed");
        p.normalSprite = Blank("TabNormal");
        // infoBG is an Image child of the root, whereas historyBG and helpBG are only sprites with
        // no object.
        p.infoBG = UI<Image>("Background", root);
        p.historyBG = Blank("HistoryBG");
        p.helpBG = Blank("HelpBG");

        Transform tabs = UI<RectTransform>("Tabs", root);
        // TabBG is created before the tab buttons, so it is child 0 of Tabs and the buttons start
        // at index 1.
        p.buttonBG = UI<Image>("TabBG", tabs).transform;
        p.rulesBtn = Btn("Rules", tabs);
        // PaySlip has no field on this panel, and its click reaches the panel only through
        // OnPayCheckPressed.
        Btn("PaySlip", tabs, p.OnPayCheckPressed);
        p.historyBtn = Btn("History", tabs);
        p.resultBtn = Btn("Result", tabs);
        p.summaryBtn = Btn("Summary", tabs);
        p.reportBtn = Btn("Report", tabs);
        p.closeBtn = Btn("Close", root);

        p.rulesImg = UI<Image>("Rules", (p.rulesTab = Tab("RulesTab", root)).transform);
        PaySlipTab(p.payCheckTab = Tab("PaySlipTab", root), out p.singlePaySlipCont, out p.doublePaySlipCont, out p.triplePaySlipCont);

        // This history tab has no calendars, print toggles or claim buttons, and its totals sit
        // inside the tab rather than in a root Totals holder.
        Transform h = (p.historyTab = Tab("HistoryTab", root)).transform;
        p.gameHistoryCont = List("List", h);
        p.gameHistoryloadingPanel = Loading(h);
        p.historyPageControl = Pages(h);
        p.detailsBtn = Btn("Details", h);
        p.playTotalT = Txt("Play", h);
        p.wonTotalT = Txt("Won", h);
        p.endPTotalT = Txt("EndPoints", h);
        p.betDetailsTab = BetDetails(h, out p.betDetailsConstant);

        ResultTab(p.resultTab = Tab("ResultTab", root), out p.resultCalendar, out p.resultViewBtn, out p.resultCont, out p.resultLoadingPanel, out p.resultPageControl);

        SummaryTab(p.summaryTab = Tab("SummaryTab", root), out p.summaryCont, out p.summaryLoadingPanel, out p.summaryPageControl,
            out p.summPlayTotalT, out p.summWonTotalT, out p.summEndPTotalT, out p.summCommTotalTxt);

        // ReportTab takes a Report, so the ReportNormal passed here is one, and it gets the same
        // calendars, button and texts.
        p.reportPanel = Tab("ReportTab", root);
        ReportTab(p.reportPanel.AddComponent<ReportNormal>());
        return p;
    }

    /// <summary>
    /// The row prefabs, kept under an inactive holder outside the Canvas; returns the history row.
    /// </summary>
    static GameObject Prefabs(string name, bool printer, out GameObject result, out GameObject summary, out GameObject bet, out GameObject slot)
    {
        // The holder has no parent, so the rows sit outside the Canvas; being inactive also keeps
        // them and their components from running or drawing.
        GameObject holder = new GameObject(name);
        holder.SetActive(false);
        result = ResultRow(holder.transform);
        summary = SummaryRow(holder.transform);
        bet = BetRow(holder.transform);
        slot = SlotRow(holder.transform);
        // The history row is built last and returned, while the other four leave through the out
        // parameters.
        return HistoryRow(holder.transform, printer);
    }

    static GameObject HistoryRow(Transform holder, bool printer)
    {
        // Row sets the RectTransform size, here 1200 by 60.
        Transform row = Row("HistoryRow", holder, 1200f, 60f);
        GameHistoryItem item = row.gameObject.AddComponent<GameHistoryItem>();
        // The two layouts differ at both ends. The normal row starts with SNoTxt, which shifts
        // every later child index up by one. The printer row ends with CommTxt and ClaimTxt, which
        // get no fields.
        if (!printer)
        {
            item.sNoTxt = Txt("SNoTxt", row);
        }
        item.ticketIdTxt = Txt("TicketID", row);
        item.gameIDTxt = Txt("GameIdTxt", row);
        item.startCTxt = Txt("startPTxt", row);
        item.playTxt = Txt("BetTxt", row);
        item.winTxt = Txt("WonTxt", row);
        item.endCTxt = Txt("endPTxt", row);
        // endPTxt and EndPTxt differ only in case and back different fields, endCTxt and endPTxt.
        item.endPTxt = Txt("EndPTxt", row);
        item.resultTxt = ResultTxt("ResultTxt", row);
        item.drawTimeTxt = Txt("DrawTimeTxt", row);
        item.ticketTimeTxt = Txt("TicketTimeTxt", row);
        if (printer)
        {
            Txt("CommTxt", row);
            Txt("ClaimTxt", row);
        }
        return row.gameObject;
    }

    static GameObject ResultRow(Transform holder)
    {
        // The result row carries no item component, only the children Time, Bonus and Result in
        // that order.
        Transform row = Row("ResultRow", holder, 743f, 60f);
        Txt("Time", row);
        UI<Image>("Bonus", row);
        ResultTxt("Result", row);
        return row.gameObject;
    }

    static GameObject SummaryRow(Transform holder)
    {
        Transform row = Row("SummaryRow", holder, 1400f, 60f);
        GameSummaryItem item = row.gameObject.AddComponent<GameSummaryItem>();
        item.deviceType = UI<Image>("DeviceType", row);
        item.timerType = Txt("TimerType", row);
        item.gamenameTxt = Txt("GameName", row);
        item.ticketId = Txt("TicketID", row);
        item.gameId = Txt("GameId", row);
        item.startPoint = Txt("StartPoint", row);
        item.bet = Txt("Bet", row);
        item.won = Txt("Won", row);
        item.endPoint = Txt("EndPoint", row);
        item.endNPoint = Txt("EndNPoint", row);
        item.status = Txt("Status", row);
        item.result = ResultTxt("Result", row);
        item.drawTime = Txt("DrawTime", row);
        item.ticketTime = Txt("TicketTime", row);
        // The four device sprites are loose blanks, not children, so they add nothing to the row's
        // hierarchy.
        item.desktop = Blank("Desktop");
        item.desktopPrint = Blank("DesktopPrint");
        item.mobile = Blank("Mobile");
        item.mobilePrint = Blank("MobilePrint");
        return row.gameObject;
    }

    /// <summary>
    /// Children by index: 0 the seat label (its child 0 a card image), 1 the chips, 2 the prize.
    /// </summary>
    static GameObject BetRow(Transform holder)
    {
        Transform row = Row("BetDetailsRow", holder, 600f, 60f);
        // The hidden card image is created inside Seat before the other texts, so it is Seat's
        // child 0 while Chips and Prize are the row's children 1 and 2.
        UI<Image>("Image", Txt("Seat", row).transform).gameObject.SetActive(false);
        Txt("Chips", row);
        Txt("Prize", row);
        return row.gameObject;
    }

    static GameObject SlotRow(Transform holder)
    {
        // The slot is 89 by 69, and its three texts are children 0 to 2.
        Transform row = Row("PaySlipSlot", holder, 89f, 69f);
        Txt("NumberTxt", row);
        Txt("BetTxt", row);
        Txt("PrizeTxt", row);
        return row.gameObject;
    }

    /// <summary>
    /// A result Text whose child 0 is the card image and child 1 the bonus suffix.
    /// </summary>
    static Text ResultTxt(string name, Transform parent)
    {
        Text t = Txt(name, parent);
        // The card is created first and hidden, and the suffix is created second with empty text.
        UI<Image>("Card", t.transform).gameObject.SetActive(false);
        Txt("Suffix", t.transform);
        return t;
    }

    // Panel parts.

    static CalendarController Calendar(string name, Transform parent)
    {
        // The open button is the calendar itself: the controller sits on the button's object, the
        // date label is its child, and the hidden picker hangs under it.
        Button open = Btn(name, parent);
        CalendarController c = open.gameObject.AddComponent<CalendarController>();
        c.openBtn = open;
        Transform picker = UI<RectTransform>("Picker", open.transform);
        picker.gameObject.SetActive(false);
        c.dateTxt = Txt("Date", open.transform);
        c.monthTxt = Txt("Month", picker);
        c.prevBtn = Btn("Prev", picker);
        c.nextBtn = Btn("Next", picker);
        Transform days = UI<RectTransform>("Days", picker);
        // There are 31 day buttons, enough for the longest month; dayBtns[i] is named and stands
        // for day i + 1.
        c.dayBtns = new Button[31];
        for (int i = 0; i < 31; i++)
        {
            c.dayBtns[i] = Btn((i + 1).ToString(), days);
        }
        return c;
    }

    static PageControl Pages(Transform parent)
    {
        // The page control's own object holds Prev, Page, Next and a hidden Blocker as children 0
        // to 3.
        PageControl pc = UI<PageControl>("Pages", parent);
        pc.decreaseBtn = Btn("Prev", pc.transform);
        pc.pageNumberTxt = Txt("Page", pc.transform);
        pc.increaseBtn = Btn("Next", pc.transform);
        pc.blocker = UI<Image>("Blocker", pc.transform).gameObject;
        pc.blocker.SetActive(false);
        return pc;
    }

    static void PaySlipTab(GameObject tab, out GameObject single, out GameObject dbl, out GameObject triple)
    {
        // There is one list per slip kind, each with its own Viewport/Content.
        single = List("Single", tab.transform);
        dbl = List("Double", tab.transform);
        triple = List("Triple", tab.transform);
    }

    static void ResultTab(GameObject tab, out CalendarController date, out Button view, out GameObject list, out GameObject loading, out PageControl pages)
    {
        // The result tab has a single calendar named Date, unlike the From and To pair in the
        // history tabs.
        date = Calendar("Date", tab.transform);
        view = Btn("View", tab.transform);
        list = List("List", tab.transform);
        loading = Loading(tab.transform);
        pages = Pages(tab.transform);
    }

    static void SummaryTab(GameObject tab, out GameObject list, out GameObject loading, out PageControl pages, out Text play, out Text won, out Text endP, out Text comm)
    {
        list = List("List", tab.transform);
        loading = Loading(tab.transform);
        pages = Pages(tab.transform);
        play = Txt("Play", tab.transform);
        won = Txt("Won", tab.transform);
        endP = Txt("EndPoints", tab.transform);
        comm = Txt("Comm", tab.transform);
    }

    static GameObject BetDetails(Transform parent, out GameObject list)
    {
        // Bet details is a hidden tab nested inside the history or unclaimed tab; the lambda
        // captures the tab, so its Close button hides only this tab.
        GameObject tab = Tab("BetDetails", parent);
        list = List("List", tab.transform);
        Btn("Close", tab.transform, () => tab.SetActive(false));
        return tab;
    }

    static void ReportTab(Report report)
    {
        report.fromCalendar = Calendar("From", report.transform);
        report.toCalendar = Calendar("To", report.transform);
        report.viewBtn = Btn("View", report.transform);
        report.ticketsTxt = Txt("Tickets", report.transform);
        report.playedTxt = Txt("Played", report.transform);
        report.wonTxt = Txt("Won", report.transform);
        report.endPointsTxt = Txt("EndPoints", report.transform);
        report.commissionTxt = Txt("Commission", report.transform);
    }

    /// <summary>
    /// The scroll list the panels fill: the rows go under child(0).child(0), "Viewport/Content".
    /// </summary>
    static GameObject List(string name, Transform parent)
    {
        Transform list = UI<RectTransform>(name, parent);
        // Only Content gets a size, 1200 wide with zero height.
        UI<RectTransform>("Content", UI<RectTransform>("Viewport", list)).GetComponent<RectTransform>().sizeDelta = new Vector2(1200f, 0f);
        return list.gameObject;
    }

    static GameObject Tab(string name, Transform parent)
    {
        GameObject tab = UI<RectTransform>(name, parent).gameObject;
        tab.SetActive(false);
        return tab;
    }

    static GameObject Loading(Transform parent)
    {
        GameObject loading = UI<Image>("Loading", parent).gameObject;
        loading.SetActive(false);
        return loading;
    }

    /// <summary>
    /// Blank placeholder sprites named as the panels look them up: bonus n at n - 1, the JJ/SC
    /// faces (rank then suit letter), the 52 cards (suit letter then rank), the Andar Bahar codes
    /// (side, suit, rank) and the 12 Rashi signs.
    /// </summary>
    static void Sprites(BonusSprites bonus, out Sprite[] faces, out Sprite[] cards, out Sprite[] ab, out Sprite[] rashi)
    {
        // The suit order H, S, D, C fixes every array position, since suit index s drives the
        // outer loop.
        string[] suits = { "H", "S", "D", "C" };
        string[] ranks = { "A", "2", "3", "4", "5", "6", "7", "8", "9", "10", "J", "Q", "K" };
        List<Sprite> f = new List<Sprite>(), c = new List<Sprite>(), a = new List<Sprite>();
        // bonusSprites[i] is named (i + 1)X, so 3X sits at index 2.
        bonus.bonusSprites = new Sprite[10];
        rashi = new Sprite[12];
        for (int i = 0; i < 12; i++)
        {
            rashi[i] = Blank("Rashi" + (i + 1));
        }
        for (int i = 0; i < 10; i++)
        {
            bonus.bonusSprites[i] = Blank((i + 1) + "X");
        }
        // Each suit adds four faces, then 13 cards and 28 codes, which totals 16 faces, 52 cards
        // and 112 codes.
        for (int s = 0; s < 4; s++)
        {
            foreach (string face in new[] { "A", "J", "Q", "K" })
            {
                f.Add(Blank(face + suits[s]));
            }
            // r runs one past the last rank, so r = 13 adds only the two codes; s = 1 with r = 9
            // gives the card S10 and the codes 019 and 119, and r = 13 gives 0113 and 1113.
            for (int r = 0; r < 14; r++)
            {
                if (r < 13)
                {
                    c.Add(Blank(suits[s] + ranks[r]));
                }
                a.Add(Blank("0" + s + r));
                a.Add(Blank("1" + s + r));
            }
        }
        // Card index is s * 13 + r, so D4 is 2 * 13 + 3 = 29; face index is s * 4 plus its place
        // in A, J, Q, K, so QS is 6; code index is s * 28 + r * 2 + side.
        faces = f.ToArray();
        cards = c.ToArray();
        ab = a.ToArray();
    }

    // Helpers.

    static Transform Row(string name, Transform holder, float width, float height)
    {
        Transform row = UI<RectTransform>(name, holder);
        row.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        return row;
    }

    static Sprite Blank(string name)
    {
        // The sprite has no texture and a 1 by 1 rect, and its name is what show prints for an
        // image.
        Sprite sprite = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    static Text Txt(string name, Transform parent)
    {
        Text t = UI<Text>(name, parent);
        // Texts start empty, so show leaves them out until something writes to them.
        t.text = string.Empty;
        return t;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick = null)
    {
        // UI creates the object with its Image first, then the Button is added to the same object;
        // a listener is added only when one is given.
        Button b = UI<Image>(name, parent).gameObject.AddComponent<Button>();
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        return b;
    }

    static Toggle Tgl(string name, Transform parent, UnityAction onChange)
    {
        Toggle t = UI<Toggle>(name, parent);
        if (onChange != null)
        {
            t.onValueChanged.AddListener(v => onChange());
        }
        return t;
    }

    static T UI<T>(string name, Transform parent) where T : Component
    {
        // Every element gets a RectTransform at creation, so asking for RectTransform returns that
        // one and any other T is added.
        GameObject o = new GameObject(name, typeof(RectTransform));
        o.transform.SetParent(parent, false);
        return o.GetComponent<T>() ?? o.AddComponent<T>();
    }
}
