/*
 * Runs an info panel with tabs for rules, a pay check, play history, draw results, a report, bet
 * details and a per-game summary. Start wires each tab button to a handler. The handler swaps the
 * visible tab through TabsActivate and highlights its own button. For the data tabs it also builds
 * a query string and starts a coroutine that waits on a WWW download, parses the JSON with
 * JsonMapper and rebuilds a scrolling list from a prefab. The history and summary loaders both
 * refill the shared GameController.Instance.gameHistory list, and DetailsPressed reads one entry
 * of it by the row key that GHClicked stores. The history, result and summary tabs share the
 * paging fields, so each tab's opening handler resets them to page 1 and offset 0 before its
 * arrows move them in steps of 100.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.XPath;
using SFSLitJson;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;
using ABC1;
using Aptitude;
using PayslipSlot = GameUtil.PayslipSlot;

public class InfoPanelNormal : MonoBehaviour
{
    /// <summary>
    /// Game id set by EnablePanel and sent as the game parameter of every history, result and
    /// summary request.
    /// </summary>
    public string currentGameID;
    public GameObject rulesTab;
    public GameObject payCheckTab;
    public GameObject historyTab;
    public GameObject resultTab;
    public GameObject betDetailsTab;
    public GameObject reportPanel;
    /// <summary>
    /// The calendar's date string is sent as both fromDate and toDate when results are viewed or
    /// paged, so those requests cover a single chosen day.
    /// </summary>
    [Header("Calenders")] public CalendarController resultCalendar;
    [Space] public Button resultViewBtn;
    [Header("Prefabs")] public GameObject paySlipSlotPrefab;
    public GameObject gameHistoryPrefab;
    public GameObject resultPrefab;
    public GameObject BetDetailsItem;
    [Space] public GameObject singlePaySlipCont;
    [Space] public Image rulesImg;
    public GameObject doublePaySlipCont;
    public GameObject triplePaySlipCont;
    public GameObject gameHistoryCont;
    public GameObject resultCont;
    public GameObject betDetailsConstant;
    public GameObject resultLoadingPanel;
    public GameObject gameHistoryloadingPanel;

    /// <summary>
    /// Draw results of the current result page, refilled by loadResult and drawn by
    /// PopulateResultHistory.
    /// </summary>
    private List<GameUtil.ResultHistory> resulthistory = new List<GameUtil.ResultHistory>();

    public Button rulesBtn;
    public Button historyBtn;
    public Button resultBtn;
    public Button detailsBtn;
    public Button reportBtn;
    public Button closeBtn;
    public Transform buttonBG;
    [Space] public Sprite pressedSprite;
    public Sprite normalSprite;

    /// <summary>
    /// Row key stored by GHClicked; DetailsPressed parses it as an int index into
    /// GameController.Instance.gameHistory.
    /// </summary>
    public string selectedTicket;

    [Header("Roulette")] public Image infoBG;
    public Sprite historyBG;
    public Sprite helpBG;

    /// <summary>
    /// Paging state shared by the history, result and summary tabs. totalPages is the server's
    /// totalCount divided by 100 and rounded up, and currentpageNumber counts from 1. currentOffset
    /// stays equal to (currentpageNumber - 1) × 100, because both are reset together and always
    /// step together. totalCurrentEntry is reset by the loaders and only logged.
    /// </summary>
    public int totalPages;
    public int currentpageNumber;
    public int totalCurrentEntry;
    public int currentOffset;

    /// <summary>
    /// Each PageControl supplies the arrow buttons, the page number text and a blocker, which Start
    /// hides and the page handlers show until their loader finishes.
    /// </summary>
    public PageControl historyPageControl;
    public PageControl resultPageControl;

    /// <summary>
    /// bonusSprites is indexed by the bonus value minus 1 in PopulateResultHistory.
    /// </summary>
    [Space] public BonusSprites powerValSprites;
    [Space, Header("Summary Components")] public GameObject summaryTab;
    public GameObject summaryPrefab;

    public GameObject summaryCont;
    public Button summaryBtn;
    /// <summary>
    /// Raw text of the last finished download, overwritten by each loader before parsing.
    /// </summary>
    private string data;
    public GameObject summaryLoadingPanel;
    public PageControl summaryPageControl;
    public Text playTotalT;
    public Text wonTotalT;
    public Text endPTotalT;
    /// <summary>
    /// Running totals recomputed from zero by both PopulateGameHistory and PopulateSummary; each
    /// writes them to its own set of Text fields.
    /// </summary>
    private int playTotal;
    private int wonTotal;
    private int endPTotal;
    /// <summary>
    /// Sprites are matched by name in three of these arrays: resultImages by JJResultProcess,
    /// resultImagesFC by the 24- and 52-card helpers, and resultImagesAB by ABC_CResultProcess.
    /// resultImagesRashi is instead indexed by the numeric result minus 1.
    /// </summary>
    public Sprite[] resultImages;
    [Space] public Sprite[] resultImagesFC;
    public Sprite[] resultImagesAB;
    public Sprite[] resultImagesRashi;

    /// <summary>
    /// Totals of the summary tab, written by PopulateSummary.
    /// </summary>
    public Text summPlayTotalT;
    public Text summWonTotalT;
    public Text summEndPTotalT;
    public Text summCommTotalTxt;

    // Use this for initialization
    void Start()
    {
        // RemoveAllListeners clears only listeners added from script, not those set in the
        // Inspector, so each tab button then runs the handler added below. closeBtn and
        // resultViewBtn are not cleared first.
        rulesBtn.onClick.RemoveAllListeners();
        historyBtn.onClick.RemoveAllListeners();
        reportBtn.onClick.RemoveAllListeners();
        resultBtn.onClick.RemoveAllListeners();
        summaryBtn.onClick.RemoveAllListeners();
        detailsBtn.onClick.RemoveAllListeners();
        rulesBtn.onClick.AddListener(OnRulesPressed);
        // The history button goes through a lambda to OnHistoryPressed, which restarts the history
        // tab at page 1.
        historyBtn.onClick.AddListener(() =>
        {
            OnHistoryPressed();
        });
        reportBtn.onClick.AddListener(OnReportPressed);
        resultBtn.onClick.AddListener(OnResultPressed);
        summaryBtn.onClick.AddListener(OnSummaryPressed);
        detailsBtn.onClick.AddListener(DetailsPressed);
        closeBtn.onClick.AddListener(OnCloseInfoDialog);
        resultViewBtn.onClick.AddListener(viewResultPressed);
        // The result and summary loading panels start hidden; the tab handlers show them and the
        // populate methods hide them again once the rows are built.
        resultLoadingPanel.SetActive(false);
        summaryLoadingPanel.SetActive(false);

        // The three page controls get the same set-up: the blocker is hidden, and each arrow is
        // bound to its tab's page handler with true for forward and false for back.
        summaryPageControl.blocker.SetActive(false);
        summaryPageControl.increaseBtn.onClick.RemoveAllListeners();
        summaryPageControl.decreaseBtn.onClick.RemoveAllListeners();

        summaryPageControl.increaseBtn.onClick.AddListener(() => { ChangeSummaryPage(true); });
        summaryPageControl.decreaseBtn.onClick.AddListener(() => { ChangeSummaryPage(false); });

        historyPageControl.blocker.SetActive(false);
        historyPageControl.increaseBtn.onClick.RemoveAllListeners();
        historyPageControl.decreaseBtn.onClick.RemoveAllListeners();

        historyPageControl.increaseBtn.onClick.AddListener(() => { ChangeReportPage(true); });
        historyPageControl.decreaseBtn.onClick.AddListener(() => { ChangeReportPage(false); });

        resultPageControl.blocker.SetActive(false);
        resultPageControl.increaseBtn.onClick.RemoveAllListeners();
        resultPageControl.decreaseBtn.onClick.RemoveAllListeners();

        resultPageControl.increaseBtn.onClick.AddListener(() => { ChangeResultPage(true); });
        resultPageControl.decreaseBtn.onClick.AddListener(() => { ChangeResultPage(false); });
    }

    /// <summary>
    /// Prepares the panel for a game. It stores the rules sprite and game id, shows or hides the
    /// panel, and empties every list so rows from an earlier game do not show. ClearPayslip only
    /// acts for GameType.TC1. When v is true the panel opens on the history tab, which starts a
    /// history request at page 1.
    /// </summary>
    internal void EnablePanel(bool v, string cGameID, Sprite rules)
    {
        rulesImg.sprite = rules;
        currentGameID = cGameID;
        gameObject.SetActive(v);
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        // ClearGameHistory and ClearResultHistory expect the container to have a first child whose
        // own first child holds the rows; unlike ClearPayslip they do not check for a missing
        // container.
        ClearGameHistory(gameHistoryCont);
        ClearResultHistory(resultCont);
        ClearGameHistory(summaryCont);
        betDetailsTab.SetActive(false);

        if (v)
        {
            OnHistoryPressed();
        }
    }

    //Hisotry next page
    public void ChangeReportPage(bool increase)
    {
        // fromdate and toDate are the milliseconds from the Unix epoch to the start of today in
        // local time. The "####" format prints them as a whole number without separators. Both
        // values are equal, so the request asks for today only: a day 19,000 days after the epoch
        // gives 19,000 × 86,400,000 = 1,641,600,000,000.
        var epoch = new DateTime(1970, 1, 1);
        var Today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        var timeSpan = Today - epoch;
        var fromdate = timeSpan.TotalMilliseconds.ToString("####");
        var toDate = timeSpan.TotalMilliseconds.ToString("####");


        // Forward moves only from pages 1 to totalPages - 1, and back only from pages 1 to
        // totalPages, each by one page and 100 entries. On page 2 of 3 at offset 100, forward
        // gives page 3 at offset 200. When the condition fails the counters stay and the same page
        // is requested again.
        if (increase)
        {
            if ((currentpageNumber < totalPages) && (currentpageNumber > 0))
            {
                currentOffset += 100;
                currentpageNumber++;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber--;
            }
        }

        // The query carries the user name, game id, timer index from UIManager, the one-day range,
        // and the offset that picks which block of 100 entries the server returns.
        string url = "https://cp.elveren.example/pelnetia/gameHistoryREST/index?username=" +
                     GameController.Instance.userName + "&gameName=" +
                     currentGameID + "&gametype=" +
                     UIManager.Instance.gameTimerIndex+ "&fromDate=" + fromdate + "&toDate=" +
                     toDate + "&offset=" + currentOffset  ;
        Debug.Log(url);
        // The download starts when the WWW object is created; loadData waits for it, and the
        // blocker shown below stays up until loadData hides it after the page is drawn.
        WWW r = new WWW(url);
        StartCoroutine(loadData(r));
        historyPageControl.blocker.SetActive(true);
    }

    // Result next page
    public void ChangeResultPage(bool increase)
    {
        // The loading panel is hidden again at the end of PopulateResultHistory.
        resultLoadingPanel.SetActive(true);
        // Same stepping rule as ChangeReportPage, applied to the same shared counters, so opening
        // a tab first is what puts them at page 1.
        if (increase)
        {
            if ((currentpageNumber < totalPages) && (currentpageNumber > 0))
            {
                currentOffset += 100;
                currentpageNumber++;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber--;
            }
        }

        // The time parameter is the current UTC clock in the fixed "yyyy-MM-dd HH:mm:ss.fff" form;
        // the invariant culture keeps the digits and separators the same on every device locale.
        string now = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff",
            System.Globalization.CultureInfo.InvariantCulture);

        // The day currently selected in the calendar is sent as both ends of the range, so paging
        // stays within one day.
        string myresultdate = resultCalendar.date;


        string url = "https://cp.elveren.example/pelnetia/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=" +
                      currentGameID +
                       "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + myresultdate + "&toDate=" + myresultdate +
                      "&time=" + now + "&offset=" + currentOffset;
        Debug.Log(url);
        WWW o = new WWW(url);
        // loadResult rebuilds the result list, then resets the arrows, the page text and the
        // blocker.
        StartCoroutine(loadResult(o));
        resultPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Hides the panel and leaves its lists and paging state as they are.
    /// </summary>
    public void Init()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows only the rules tab, with the help background when infoBG is assigned. Unlike the
    /// history, result and report handlers, it does not move the buttonBG highlight.
    /// </summary>
    public void OnRulesPressed()
    {
        reportBtn.interactable = true;
        rulesBtn.GetComponent<Image>().sprite = pressedSprite;
        reportBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = normalSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;
        gameObject.SetActive(true);
        if (infoBG)
        {
            infoBG.sprite = helpBG;
        }
        TabsActivate(true, false, false, false, false, false);
    }

    /// <summary>
    /// Shows only the pay-check tab without fetching anything. It resets four button sprites but
    /// leaves reportBtn's sprite as it was.
    /// </summary>
    public void OnPayCheckPressed()
    {
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = normalSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;
        gameObject.SetActive(true);
        TabsActivate(false, true, false, false, false, false);
    }

    /// <summary>
    /// Moves the buttonBG highlight under the report button, at the same fixed height the history
    /// and result handlers use. It passes the press on to the ReportNormal component of
    /// reportPanel, then shows reportPanel alone through TabsActivate.
    /// </summary>
    public void OnReportPressed()
    {
        if (buttonBG)
        {
            buttonBG.localPosition = new Vector3(reportBtn.transform.localPosition.x, -3.999988f, 0f);
        }
        reportPanel.GetComponent<ReportNormal>().OnReportPressed();
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = normalSprite;
        reportBtn.GetComponent<Image>().sprite = pressedSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;
        TabsActivate(false, false, false, false, true, false);
    }

    /// <summary>
    /// Returns the downloaded text once the request is done, or the text "not loaded" otherwise.
    /// The loaders call it only after their isDone wait, so they receive the response body.
    /// </summary>
    private string jsonData(WWW url)
    {
        if (url.isDone)
        {
            return url.text;
        }
        else
        {
            return "not loaded";
        }
    }
    //Game history

   IEnumerator loadData(WWW url)
    {
        // Loads one page of play history. It waits for the download and replaces
        // GameController.Instance.gameHistory with the page's entries. It then updates totalPages
        // and the arrows and redraws the list through PrepareGameHistory.
        Debug.Log(url.url);
        // Yielding null resumes the coroutine once per frame, so the UI keeps running while the
        // request is in flight.
        while (!url.isDone)
            yield return null;
        data = jsonData(url);

        // The response must be a JSON object with a "data" array and an int "totalCount"; the
        // explicit JsonData casts below require those exact types.
        JsonData sData = JsonMapper.ToObject(data);

        // The shared list is cleared first, so after this load it holds only this page's entries
        // and the indexes used by DetailsPressed refer to this page.
        GameController.Instance.gameHistory.Clear();

        totalCurrentEntry = 0;
        JsonData historData = sData["data"];
        int totalEntrys = (int)sData["totalCount"];

        totalPages = 0;
        Debug.Log(totalEntrys+ " total entrys");
        // This is ceiling division by 100, the server's page size, done by subtraction. 250
        // entries give two full pages and one partial page, so totalPages is 3; a totalCount of 0
        // leaves it at 0.
        while (totalEntrys > 100)
        { totalPages++;
          totalEntrys-=100;
        }

        if (totalEntrys > 0)
            totalPages++;

        // winChips, startChips and endChips are read as double and truncated toward zero by the
        // int cast, so 12.75 becomes 12. playedChips, gameId, bonusSpinVal and ticketId must
        // already be ints in the JSON.
        for (int a = 0; a < historData.Count; a++)
        {
            int playedChips = (int)historData[a]["playedChips"];
            int wonChips = (int)(double)historData[a]["winChips"];
            int gameIdd = (int)historData[a]["gameId"];
            int PSV = (int)historData[a]["bonusSpinVal"];
            string LN = (string)historData[a]["luckyNo"];
            int spoint = (int)(double)historData[a]["startChips"];
            int ePoint = (int)(double)historData[a]["endChips"];
            string ticketTime = (string)historData[a]["ticketTime"];
            string spinTime = (string)historData[a]["spinTime"];
            int ticketID =(int) historData[a]["ticketId"];

            List<GameUtil.Bets> singleBets = new List<GameUtil.Bets>();
            List<GameUtil.Bets> doubleBets = new List<GameUtil.Bets>();
            List<GameUtil.Bets> tripleBets = new List<GameUtil.Bets>();

            // The shown game id splits the digits at half their count, rounded down, and puts a
            // tag for the current game type between the halves. Under GameType.TC1, 123456 becomes
            // "123TC456" and the odd-length 12345 becomes "12TC345". Game types not listed keep
            // the plain digits.
            string gameid = gameIdd.ToString();
            var halfOfIt = gameid.Length / 2;
            var firstHalf = gameid.Substring(0, halfOfIt);
            var secondHalf = gameid.Substring(halfOfIt, gameid.Length - halfOfIt);
            switch (UIManager.Instance.gameType)
            {
                case GameType.TC1:
                    gameid = firstHalf + "TC" + secondHalf;
                    break;
                case GameType.DC1:
                    gameid = firstHalf + "DC" + secondHalf;
                    break;
                case GameType.STW2:
                case GameType.STW1:
                    gameid = firstHalf + "SW" + secondHalf;
                    break;
                case GameType.JJ1:
                    gameid = firstHalf + "JJ" + secondHalf;
                    break;
                case GameType.SC1:
                    gameid = firstHalf + "SC" + secondHalf;
                    break;
                case GameType.FC1:
                    gameid = firstHalf + "FC" + secondHalf;
                    break;
                case GameType.RT1:
                    gameid = firstHalf + "RT" + secondHalf;
                    break;
                case GameType.TFC1:
                    gameid = firstHalf + "TFC" + secondHalf;
                    break;
                case GameType.TWC1:
                    gameid = firstHalf + "TWC" + secondHalf;
                    break;
            }

            // Bets are split by the length of seatNo into one-, two- and three-character lists; a
            // seat of any other length is left out of all three.
            for (int i = 0; i < historData[a]["bets"].Count; i++)
            {
                string seatno = (string)historData[a]["bets"][i]["seatNo"];
                int chips = (int)historData[a]["bets"][i]["chips"];
                double prize = (double)historData[a]["bets"][i]["prize"];


                GameUtil.Bets bet = new GameUtil.Bets(seatno, chips, prize);
                if (seatno.Length == 1)
                {
                    singleBets.Add(bet);
                }
                else if (seatno.Length == 2)
                {
                    doubleBets.Add(bet);
                }
                else if (seatno.Length == 3)
                {
                    tripleBets.Add(bet);
                }
            }

            // Sorting uses the culture-aware string CompareTo. For GameType.AB1, single bets
            // compare only their first character, and because List.Sort is not stable, ties keep
            // no fixed order.
            switch (UIManager.Instance.gameType)
            {
                case GameType.AB1:
                    singleBets.Sort((GameUtil.Bets x, GameUtil.Bets y) => { return x.seatNo.Substring(0,1).CompareTo(y.seatNo.Substring(0, 1)); });
                    doubleBets.Sort((GameUtil.Bets x, GameUtil.Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                    tripleBets.Sort((GameUtil.Bets x, GameUtil.Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                    break;
                default:
                    singleBets.Sort((GameUtil.Bets x, GameUtil.Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                    doubleBets.Sort((GameUtil.Bets x, GameUtil.Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                    tripleBets.Sort((GameUtil.Bets x, GameUtil.Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                    break;
            }
            // Group bets are copied in the order the server sends them; DetailsPressed sorts them
            // in place for some game types.
            List<GameUtil.GroupBets> groupB = new List<GameUtil.GroupBets>();

            for (int i = 0; i < historData[a]["groupBets"].Count; i++)
            {
                string group = (string)historData[a]["groupBets"][i]["group"];
                string seatno = (string)historData[a]["groupBets"][i]["seatNo"];
                int chips = (int)historData[a]["groupBets"][i]["chips"];
                double prize = (double)historData[a]["groupBets"][i]["prize"];

                GameUtil.GroupBets bet = new GameUtil.GroupBets(group, seatno, chips, prize);

                groupB.Add(bet);
            }


            // This GameHistory constructor takes the history-tab field order; LoadSummaryData uses
            // a different overload with the summary fields.
            GameUtil.GameHistory ticket = new GameUtil.GameHistory(playedChips, wonChips, gameid, PSV,LN, singleBets, doubleBets, tripleBets,
                groupB, spoint, ePoint, ticketTime, spinTime,ticketID);
            GameController.Instance.gameHistory.Add(ticket);
        }

        // On page 1 the back arrow is disabled, and on the last page the forward arrow is
        // disabled. A page holding no entry disables both.
        if (GameController.Instance.gameHistory.Count > 0)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                historyPageControl.decreaseBtn.interactable = false;
                historyPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                historyPageControl.decreaseBtn.interactable = false;
                historyPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                historyPageControl.decreaseBtn.interactable = true;
                historyPageControl.increaseBtn.interactable = false;
            }
            else
            {
                historyPageControl.decreaseBtn.interactable = true;
                historyPageControl.increaseBtn.interactable = true;
            } 
        }
        else
        {
            historyPageControl.decreaseBtn.interactable = false;
            historyPageControl.increaseBtn.interactable = false;
            historyPageControl.pageNumberTxt.text ="0";
        }
        historyPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        // The blocker is hidden and the list is then rebuilt in the same frame from the freshly
        // filled shared list.
        historyPageControl.blocker.SetActive(false);
        PrepareGameHistory();
    }

    /// <summary>
    /// Opens the history tab at page 1 for today. It sets the background and highlight, resets the
    /// shared paging fields, shows the loading panel and starts loadData.
    /// </summary>
    public void OnHistoryPressed()
    {
        if (infoBG)
        {
            infoBG.sprite = historyBG;
        }

        if (buttonBG)
        {
            buttonBG.localPosition = new Vector3(historyBtn.transform.localPosition.x, -3.999988f, 0f);
        }

        reportBtn.interactable = true;
        // The details button stays disabled until a row is clicked and GHClicked enables it.
        detailsBtn.interactable = false;
        // PopulateGameHistory hides this panel once the rows are built.
        gameHistoryloadingPanel.SetActive(true);
        var epoch = new DateTime(1970, 1, 1);
        var Today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        var timeSpan = Today - epoch;
        var fromdate = timeSpan.TotalMilliseconds.ToString("####");
        var todate = timeSpan.TotalMilliseconds.ToString("####");
        // Page 1 and offset 0 are set here because the result and summary tabs move the same
        // counters.
        currentOffset = 0;
        currentpageNumber = 1;

        Debug.Log(fromdate + ' ' + todate);

        //history
        historyBtn.GetComponent<Image>().sprite = pressedSprite;
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = normalSprite;
        reportBtn.GetComponent<Image>().sprite = normalSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;


        // The panel is activated before StartCoroutine, since Unity does not start a coroutine on
        // an inactive GameObject.
        gameObject.SetActive(true);
        TabsActivate(false, false, true, false, false, false);

        // Same query as ChangeReportPage, at offset 0.
        string url = "https://cp.elveren.example/pelnetia/gameHistoryREST/index?username=" +
                     GameController.Instance.userName + "&gameName=" +
                     currentGameID + "&gametype=" +
                     UIManager.Instance.gameTimerIndex + "&fromDate=" + fromdate + "&toDate=" +
                     todate + "&offset=" + currentOffset;

        WWW r = new WWW(url);
        StartCoroutine(loadData(r));
    }


    /// <summary>
    /// Fetches results for the calendar's day, starting from page 1. The view button stays disabled
    /// until loadResult finishes, so one press starts one request.
    /// </summary>
    public void viewResultPressed()
    {
        currentOffset = 0;
        currentpageNumber = 1;
        resultViewBtn.interactable = false;
        resultLoadingPanel.SetActive(true);

        string myresultdate = resultCalendar.date;
        // Hides the calendar's first child object once the date has been taken.
        resultCalendar.transform.GetChild(0).gameObject.SetActive(false);

        string now = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff",
            System.Globalization.CultureInfo.InvariantCulture);

        string url = "https://cp.elveren.example/pelnetia/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=" + currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + myresultdate + "&toDate=" + myresultdate + "&time=" + now + "&offset=" + currentOffset;
        WWW o = new WWW(url);
        StartCoroutine(loadResult(o));
    }

    /// <summary>
    /// Waits for the result download and rebuilds resulthistory from the "data" array. It computes
    /// totalPages the same way as loadData, draws the rows, then sets the arrows, the page text and
    /// the view button.
    /// </summary>
    IEnumerator loadResult(WWW url)
    {
        while (!url.isDone)
            yield return null;
        Debug.Log(url.url);
        // Only the stored list is cleared here; rows of the previous page stay on screen until
        // PrepareResultHistory replaces them.
        resulthistory.Clear();
        data = jsonData(url);
        JsonData rData = JsonMapper.ToObject(data);

        totalCurrentEntry = 0;
        JsonData resultData = rData["data"];
        // Same ceiling division by 100 as in loadData: 250 entries give 3 pages, and 0 entries
        // give 0 pages.
        int totalEntrys = (int)rData["totalCount"];

        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys -= 100;
        }

        if (totalEntrys > 0)
            totalPages++;

        // Each result reads spinTime, luckyNo and bonusSpinVal; bonusSpinVal must be an int in the
        // JSON.
        for (int a = 0; a < resultData.Count; a++)
        {
            string drawTime = (string)resultData[a]["spinTime"];

            string LN = (string)resultData[a]["luckyNo"];
            int PSV = (int)resultData[a]["bonusSpinVal"];

            GameUtil.ResultHistory resultH = new GameUtil.ResultHistory(drawTime, LN, PSV);
            resulthistory.Add(resultH);
        }

        // Unlike loadData, the rows are drawn before the arrow states are set; both happen in the
        // same frame.
        PrepareResultHistory();
        if (resulthistory.Count > 0)
        {
            // On page 1 of several only forward is enabled, on the single page neither arrow is,
            // on the last page only back is, and on any page in between both are.
            if (currentpageNumber == 1 && totalPages > 1)
            {
                resultPageControl.decreaseBtn.interactable = false;
                resultPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                resultPageControl.decreaseBtn.interactable = false;
                resultPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                resultPageControl.decreaseBtn.interactable = true;
                resultPageControl.increaseBtn.interactable = false;
            }
            else
            {
                resultPageControl.decreaseBtn.interactable = true;
                resultPageControl.increaseBtn.interactable = true;
            } 
        }
        else
        {
            resultPageControl.decreaseBtn.interactable = false;
            resultPageControl.increaseBtn.interactable = false;
            resultPageControl.pageNumberTxt.text ="0";
        }
        resultPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        resultPageControl.blocker.SetActive(false);
        // Re-enables the view button that viewResultPressed and OnResultPressed disabled.
        resultViewBtn.interactable = true;
    }

    /// <summary>
    /// Opens the result tab at page 1 with the calendar reset. Its request carries only the UTC
    /// time and offset, with no fromDate or toDate, while viewResultPressed and ChangeResultPage
    /// send the calendar day.
    /// </summary>
    public void OnResultPressed()
    {
        if (buttonBG)
        {
            buttonBG.localPosition = new Vector3(resultBtn.transform.localPosition.x, -3.999988f, 0f);
        }
        resultCalendar.Reset();
        // The view button is re-enabled by loadResult when the first load completes.
        resultViewBtn.interactable = false;
        reportBtn.interactable = true;
        resultLoadingPanel.SetActive(true);
        TabsActivate(false, false, false, true, false, false);

        string now = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff",
            System.Globalization.CultureInfo.InvariantCulture);
        currentOffset = 0;
        currentpageNumber = 1;
        string url = "https://cp.elveren.example/pelnetia/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName + "&game=" +
                       currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex + "&time=" + now + "&offset=" + currentOffset;
        WWW o = new WWW(url);
        StartCoroutine(loadResult(o));
        reportBtn.GetComponent<Image>().sprite = normalSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = pressedSprite;
    }

    /// <summary>
    /// Opens the panel on history with the details tab closed. OnHistoryPressed repeats the sprite
    /// and tab set-up and then starts the page-1 request.
    /// </summary>
    public void OnInfoPressed()
    {
        reportBtn.interactable = true;
        reportBtn.GetComponent<Image>().sprite = normalSprite;
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        historyBtn.GetComponent<Image>().sprite = pressedSprite;
        resultBtn.GetComponent<Image>().sprite = normalSprite;
        summaryBtn.GetComponent<Image>().sprite = normalSprite;
        gameObject.SetActive(true);
        TabsActivate(false, false, true, false, false, false);
        betDetailsTab.SetActive(false);
        detailsBtn.interactable = false;
        OnHistoryPressed();
    }

    /// <summary>
    /// Deactivating the panel also stops its running coroutines in Unity. A pending load then never
    /// finishes, and its loading panel or blocker stays as it was until a later load hides it.
    /// </summary>
    public void OnCloseInfoDialog()
    {
        gameObject.SetActive(false);
    }


    //details panel

    public void DetailsPressed()
    {
        //details panel
        betDetailsTab.SetActive(true);
        // Shows the bets of the selected entry as rows in betDetailsConstant: single, double,
        // triple and group bets one below another, then sizes the content to the row count.
        // Destroy runs at the end of the frame, but the new rows are placed by rowIndex, so the
        // old ones do not shift them.
        ClearGameHistory(betDetailsConstant);
        // rowIndex counts rows across all the bet lists, so each list continues below the
        // previous one.
        int rowIndex = 0;
        // cont.y is one row's height plus the gap of 10; it sets the content height at the end.
        Vector2 cont = new Vector2(betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, BetDetailsItem.GetComponent<RectTransform>().sizeDelta.y + 10);

        List<GameObject> gameObjects = new List<GameObject>();
        int selectedBet = 0;
        // int.TryParse leaves selectedBet at 0 when the key is not a number, so the first entry is
        // shown. The index refers to whichever loader last filled gameHistory, history or summary,
        // and summary entries carry empty bet lists.
        int.TryParse(selectedTicket,out selectedBet);
        Debug.Log(selectedBet+ "selected bet");
        // Scrolls the content back to the top before rows are added.
        betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        foreach (GameUtil.Bets bet in GameController.Instance.gameHistory[selectedBet].BetS)
        {
            GameObject bets = Instantiate(BetDetailsItem);
            bets.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);

            string type = string.Empty;
            if (bet.seatNo.Length == 1)
            {
                type = "Single : ";
            }
            else if (bet.seatNo.Length == 2)
            {
                type = "Double : ";
            }
            else if (bet.seatNo.Length == 3)
            {
                type = "Triple :";
            }

            bets.transform.GetChild(1).GetComponent<Text>().text = bet.chips.ToString();
            bets.transform.GetChild(2).GetComponent<Text>().text = bet.prize.ToString();
            bets.name = bet.seatNo + "D";
            gameObjects.Add(bets);

            bets.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            // Rows sit at x 322 and y = -(rowIndex × height + rowIndex × 10 + 20); with a 40-high
            // row, rowIndex 2 gives -(80 + 20 + 20) = -120.
            bets.transform.localPosition =
                new Vector3(322f,-(rowIndex * bets.GetComponent<RectTransform>().sizeDelta.y + rowIndex*10+20), 0f);
            rowIndex++;
            // GameType.LC12_2 replaces the seat text with the resultImagesRashi sprite at seatNo
            // minus 1, so seat "1" uses index 0. GameType.ABC_C1 shows one side label for seat "0"
            // and the other for any other seat. The rest show the type prefix and the seat.
            switch (UIManager.Instance.gameType)
            {
                case GameType.LC12_2:
                    bets.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                    bets.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    bets.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(bet.seatNo) - 1];
                    break;
                case GameType.ABC_C1:
                    bets.transform.GetChild(0).GetComponent<Text>().text = bet.seatNo=="0" ? "ANDAR" : "BAHAR";
                    break;
                default:
                    bets.transform.GetChild(0).GetComponent<Text>().text = type + bet.seatNo;
                    break;
            }
        }


        // Two-character seats that start with "A" or "B" get their own prefixes instead of "Double
        // : ".
        foreach (GameUtil.Bets bet in GameController.Instance.gameHistory[selectedBet].BetD)
        {
            GameObject bets = Instantiate(BetDetailsItem);
            bets.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);

            string type = string.Empty;
            if (bet.seatNo.Length == 1)
            {
                type = "Single : ";
            }
            else if (bet.seatNo.Length == 2)
            {
                if (bet.seatNo.Substring(0, 1) == "A")
                {
                    type = "Andar : ";
                } 
                else if (bet.seatNo.Substring(0, 1) == "B")
                {
                    type = "Bahar : ";
                }
                else
                {
                    type = "Double : ";
                }
            }
            else if (bet.seatNo.Length == 3)
            {
                type = "Triple :";
            }
            // GameType.LC12_2 shows the resultImagesRashi sprite at seatNo minus 1 as in the
            // single list, so a double seat must also parse as a number from 1 up to the array
            // length.
            switch (UIManager.Instance.gameType)
            {
                case GameType.LC12_2:
                    bets.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                    bets.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    bets.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(bet.seatNo) - 1];
                    break;
                default:
                    bets.transform.GetChild(0).GetComponent<Text>().text = type + bet.seatNo;
                    break;
            }

            bets.transform.GetChild(1).GetComponent<Text>().text = bet.chips.ToString();
            bets.transform.GetChild(2).GetComponent<Text>().text = bet.prize.ToString();
            bets.name = bet.seatNo + "D";
            gameObjects.Add(bets);

            bets.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            bets.transform.localPosition =
                new Vector3(322f, -(rowIndex * bets.GetComponent<RectTransform>().sizeDelta.y + rowIndex * 10 + 20), 0f);
            rowIndex++;
            switch (UIManager.Instance.gameType)
            {
                case GameType.LC12_2:
                    bets.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                    bets.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    bets.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(bet.seatNo) - 1];
                    break;
            }
        }

        // Triple bets always get the type prefix and the seat as text, whatever the game type.
        foreach (GameUtil.Bets bet in GameController.Instance.gameHistory[selectedBet].BetT)
        {
            GameObject bets = Instantiate(BetDetailsItem);
            bets.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);

            string type = string.Empty;
            if (bet.seatNo.Length == 1)
            {
                type = "Single : ";
            }
            else if (bet.seatNo.Length == 2)
            {
                type = "Double : ";
            }
            else if (bet.seatNo.Length == 3)
            {
                type = "Triple :";
            }
            bets.transform.GetChild(0).GetComponent<Text>().text = type + bet.seatNo;
            bets.transform.GetChild(1).GetComponent<Text>().text = bet.chips.ToString();
            bets.transform.GetChild(2).GetComponent<Text>().text = bet.prize.ToString();
            bets.name = bet.seatNo + "D";
            gameObjects.Add(bets);

            bets.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            bets.transform.localPosition =
                new Vector3(322f, -(rowIndex * bets.GetComponent<RectTransform>().sizeDelta.y + rowIndex*10+20), 0f);
            rowIndex++;
        }
        // Group bets are sorted in place inside the stored entry, so the new order stays for later
        // views. SC1 and JJ1 sort by the number in the first character, TWC1 and TFC1 by the
        // second character as text, and FC1 by the number after the first character. Under FC1,
        // "012" and "09" compare as 12 and 9, so "09" comes first.
        switch (UIManager.Instance.gameType)
        {
            case GameType.SC1:
            case GameType.JJ1:
                GameController.Instance.gameHistory[selectedBet].GroupBs.Sort((GameUtil.GroupBets x, GameUtil.GroupBets y) => { return int.Parse(x.seatNo.Substring(0, 1)).CompareTo(int.Parse(y.seatNo.Substring(0, 1))); });
                break;
            case GameType.TWC1:
            case GameType.TFC1:
                GameController.Instance.gameHistory[selectedBet].GroupBs.Sort((GameUtil.GroupBets x, GameUtil.GroupBets y) => { return x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1)); });
                break;
            case GameType.FC1:
                GameController.Instance.gameHistory[selectedBet].GroupBs.Sort((GameUtil.GroupBets x, GameUtil.GroupBets y) => { return int.Parse(x.seatNo.Substring(1, x.seatNo.Length-1)).CompareTo(int.Parse(y.seatNo.Substring(1 , y.seatNo.Length - 1))); });
                break;
        }
        // The group label depends on the game type. SC1, JJ1, TWC1, TFC1 and FC1 show card
        // sprites, RT1 and RT2 get text from RouletteGroupsName, and ABC1 gets text from
        // ABCResultProcessC. TC1 and other types keep the prefab's own label text.
        foreach (GameUtil.GroupBets bet in GameController.Instance.gameHistory[selectedBet].GroupBs)
        {
            GameObject bets = Instantiate(BetDetailsItem);
            bets.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
            switch (UIManager.Instance.gameType)
            {
                case GameType.SC1:
                case GameType.JJ1:
                    bets.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                    bets.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    bets.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = JJResultProcess(bet.seatNo);
                    break;
                case GameType.TWC1:
                case GameType.TFC1:
                    bets.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                    bets.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    bets.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(bet.seatNo);
                    break;
                case GameType.FC1:
                    bets.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                    bets.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                    bets.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(bet.seatNo);
                    break;
                case GameType.RT1:
                case GameType.RT2:
                    bets.transform.GetChild(0).GetComponent<Text>().text = RouletteGroupsName(bet.groupID , bet.seatNo);
                    break;
                case GameType.ABC1:
                    bets.transform.GetChild(0).GetComponent<Text>().text = ABCResultProcessC(bet.seatNo, bet.groupID);
                    break;
                case GameType.TC1:
                    break;
            }
            bets.transform.GetChild(1).GetComponent<Text>().text = bet.chips.ToString();
            bets.transform.GetChild(2).GetComponent<Text>().text = bet.prize.ToString();
            bets.name = bet.seatNo + "D";
            gameObjects.Add(bets);

            bets.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            bets.transform.localPosition =
                new Vector3(322f, -(rowIndex * bets.GetComponent<RectTransform>().sizeDelta.y + rowIndex*10+20), 0f);
            rowIndex++;
        }

        // The content height is rows × (row height + 10); five rows of height 40 give 250.
        betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta =
            new Vector2(cont.x, cont.y * gameObjects.Count);
    }

    /// <summary>
    /// Shows one tab and hides the others. Each tab is toggled only when it is assigned, so a panel
    /// without some tabs still works, and every caller passes exactly one true flag. betDetailsTab
    /// is not part of this switch and stays as it is unless a caller hides it.
    /// </summary>
    void TabsActivate(bool rules, bool payCheck, bool history, bool result, bool report,bool summ)
    {
        if (summaryTab)
        {
            summaryTab.SetActive(summ);
        }
        if (rulesTab)
        {
            rulesTab.SetActive(rules);
        }

        if (payCheckTab)
        {
            payCheckTab.SetActive(payCheck);
        }

        if (historyTab)
        {
            historyTab.SetActive(history);
        }

        if (resultTab)
        {
            resultTab.SetActive(result);
        }

        if (reportPanel)
        {
            reportPanel.SetActive(report);
        }
    }

    /// <summary>
    /// Only GameType.TC1 removes the payslip slots; for other game types the containers keep their
    /// children. A missing container is skipped.
    /// </summary>
    void ClearPayslip(GameObject payslipContainer)
    {
        switch (UIManager.Instance.gameType)
        {
            case GameType.TC1:
                if (payslipContainer)
                {
                    foreach (Transform child in payslipContainer.transform.GetChild(0).GetChild(0))
                    {
                        // Destroy takes effect at the end of the frame, so the children still
                        // exist for the rest of this frame.
                        Destroy(child.gameObject);
                    }
                }
                break;
            default:
                break;
        }
        
    }

    /// <summary>
    /// Replaces the result rows with rows for the current contents of resulthistory.
    /// </summary>
    void PrepareResultHistory()
    {
        ClearResultHistory(resultCont);

        PopulateResultHistory(resulthistory);
    }

    /// <summary>
    /// Every list container keeps its rows under the first child of its first child, the scroll
    /// content; the clear helpers and the populate methods all rely on that layout.
    /// </summary>
    void ClearResultHistory(GameObject resultContainer)
    {
        foreach (Transform child in resultContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// The details button is disabled because the previous selection pointed at rows that are being
    /// replaced.
    /// </summary>
    void PrepareGameHistory()
    {
        ClearGameHistory(gameHistoryCont);
        detailsBtn.interactable = false;

        PopulateGameHistory(GameController.Instance.gameHistory);
    }

    /// <summary>
    /// Also used for summaryCont and betDetailsConstant, which share the same layout.
    /// </summary>
    void ClearGameHistory(GameObject gameHistoryContainer)
    {
        foreach (Transform child in gameHistoryContainer.transform.GetChild(0).GetChild(0))
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Lays out payslip slots side by side in the container chosen by section, which must be 1, 2
    /// or 3; no other value creates a slot. The content width is 89 per slot, and each slot shows
    /// its seat, chip and prize.
    /// </summary>
    public void PopulatePaySlip(List<PayslipSlot> payslipSlots, int section)
    {
        int i = 0;
        Vector2 cont = new Vector2(89f, 69f);

        switch (section)
        {
            case 1:
                singlePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta =
                    new Vector2(cont.x * payslipSlots.Count, cont.y);
                break;
            case 2:
                doublePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta =
                    new Vector2(cont.x * payslipSlots.Count, cont.y);
                break;
            case 3:
                triplePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta =
                    new Vector2(cont.x * payslipSlots.Count, cont.y);
                break;
        }
        foreach (PayslipSlot p in payslipSlots)
        {
            GameObject slot = null;
            switch (section)
            {
                case 1:
                    slot = Instantiate(paySlipSlotPrefab);
                    slot.transform.SetParent(singlePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
                case 2:
                    slot = Instantiate(paySlipSlotPrefab);
                    slot.transform.SetParent(doublePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
                case 3:
                    slot = Instantiate(paySlipSlotPrefab);
                    slot.transform.SetParent(triplePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
            }

            slot.transform.Find("NumberTxt").GetComponent<Text>().text = p.seat.ToString();
            slot.transform.Find("BetTxt").GetComponent<Text>().text = p.chip.ToString();
            slot.transform.Find("PrizeTxt").GetComponent<Text>().text = p.winPrize.ToString();

            slot.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            // Slot x is 20 + i × width + i × 10: the third slot (i = 2) of width 89 sits at 20 +
            // 178 + 20 = 218.
            slot.transform.localPosition =
                new Vector3(20f + i * slot.GetComponent<RectTransform>().sizeDelta.x + i * 10, -50f, 0f);
            i++;
        }
    }
    
    /// <summary>
    /// Rebuilds the history rows from the given list and fills each row's result cell according to
    /// the game type. Each row is subscribed to GHClicked. The played, won and end totals are
    /// summed and shown under the list.
    /// </summary>
    void PopulateGameHistory(List<GameUtil.GameHistory> gameHistoryList)
    {
        int i = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        // Only the width is taken from the content; each row counts 50 toward the height.
        Vector2 cont = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 50f);
        Debug.Log("count: "+gameHistoryList.Count);
        // The content height is 50 × count + count × 10, 60 per entry (a 50-high row and the rows'
        // gap of 10), so 4 entries give 240.
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta =
            new Vector2(cont.x, cont.y * gameHistoryList.Count+gameHistoryList.Count*10);
        foreach (GameUtil.GameHistory r in gameHistoryList)
        {
            GameObject item = Instantiate(gameHistoryPrefab);
            item.transform.SetParent(gameHistoryCont.transform.GetChild(0).GetChild(0), false);
            HistoryItem rs = item.GetComponent<HistoryItem>();

            // UpdateHistory receives the row index and the entry; the row's click later reaches
            // GHClicked with a string key.
            rs.UpdateHistory(i, r);
            // GameType.HR1 prints luckyNo as a number, so "07" shows as 7. Card games show a
            // sprite plus a multiplier caption that is empty for bonusSpinVal 1 and reads "-3X"
            // for 3. Other types print luckyNo as it comes and hide both children.
            switch (UIManager.Instance.gameType)
            {
                case GameType.HR1:
                    // int.Parse throws if luckyNo is not a whole number.
                    rs.resultTxt.text = int.Parse(r.luckyNo).ToString();
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = false;
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = false;
                    break;
                case GameType.ABC1:
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = true;
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = true;
                    rs.resultTxt.text = string.Empty;
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(r.luckyNo);
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().text = r.bonusSpinVal == 1 ? string.Empty : "-" + r.bonusSpinVal + "X";
                    break;
                case GameType.ABC_C1:
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = true;
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = true;
                    rs.resultTxt.text = string.Empty;
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(r.luckyNo);
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().text = r.bonusSpinVal == 1 ? string.Empty : "-" + r.bonusSpinVal + "X";
                    break;
                case GameType.SC1:
                case GameType.JJ1:
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = true;
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = true;
                    rs.resultTxt.text = string.Empty;
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite = JJResultProcess(r.luckyNo);
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().text = r.bonusSpinVal == 1 ? string.Empty : "-" + r.bonusSpinVal + "X";
                    break;
                case GameType.TWC1:
                case GameType.TFC1:
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = true;
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = true;
                    rs.resultTxt.text = string.Empty;
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(r.luckyNo);
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().text = r.bonusSpinVal == 1 ? string.Empty : "-" + r.bonusSpinVal + "X";
                    break;
                case GameType.FC1:
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = true;
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = true;
                    rs.resultTxt.text = string.Empty;
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(r.luckyNo);
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().text = r.bonusSpinVal == 1 ? string.Empty : "-" + r.bonusSpinVal + "X";
                    break;
                case GameType.LC12_2:
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = true;
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = true;
                    rs.resultTxt.text = string.Empty;
                    // resultImagesRashi is indexed by luckyNo minus 1, so luckyNo must be between
                    // 1 and the array length.
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(r.luckyNo)-1];
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().text = r.bonusSpinVal == 1 ? string.Empty : "-" + r.bonusSpinVal + "X";
                    break;
                default:
                    rs.resultTxt.text = r.luckyNo;
                    rs.resultTxt.transform.GetChild(0).GetComponent<Image>().enabled = false;
                    rs.resultTxt.transform.GetChild(1).GetComponent<Text>().enabled = false;
                    break;
            }

            // endPoints is chips played minus chips won. 100 played and 30 won add 70 to endPTotal,
            // and a win larger than the stake adds a negative amount.
            int endPoints = r.playedChips - r.winChips;
            playTotal += r.playedChips;
            wonTotal += r.winChips;
            endPTotal += endPoints;
            // Each row is a new instance, so it holds exactly one subscription to GHClicked.
            rs.historyClicked += GHClicked;
            item.name = i + "H";
            item.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            // Rows start at x 50 and step down by height + 10; the third row (i = 2) of height 50
            // sits at -120.
            item.transform.localPosition = new Vector3(50f, -(i * item.GetComponent<RectTransform>().sizeDelta.y+i*10), 0f);
            i++;
        }

        // These totals cover only the entries of the current page.
        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        gameHistoryloadingPanel.SetActive(false);
    }


    /// <summary>
    /// Rebuilds the result rows at a fixed 70 per row of content height, resets the scroll to the
    /// top, and hides the loading panel when done.
    /// </summary>
    private void PopulateResultHistory(List<GameUtil.ResultHistory> resultHis)
    {
        int i = 0;
        Vector2 cont = new Vector2(743f, 70f);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(cont.x, cont.y * resultHis.Count);
        resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        foreach (GameUtil.ResultHistory r in resultHis)
        {
            GameObject item = Instantiate(resultPrefab);
            item.transform.SetParent(resultCont.transform.GetChild(0).GetChild(0), false);
            item.transform.Find("Time").GetComponent<Text>().text = r.date;
            // The bonus badge is shown only when GameController.Instance.playerBonus is true and
            // the value is above 1. Its sprite is set from bonusSprites at value minus 1 in every
            // case, so the value must be at least 1; a value of 2 uses index 1.
            int powerVal = r.lucky;
            if (GameController.Instance.playerBonus)
            {
                item.transform.Find("Bonus").gameObject.SetActive((powerVal > 1));
            }
            else
            {
                item.transform.Find("Bonus").gameObject.SetActive(false);
            }
            item.transform.Find("Bonus").GetComponent<Image>().sprite = powerValSprites.bonusSprites[powerVal - 1];
            // HR1 prints the number, and the card games show a sprite with an empty caption.
            // LC12_2 uses the resultImagesRashi sprite at the number minus 1, and any other type
            // prints the raw result.
            switch (UIManager.Instance.gameType)
            {
                case GameType.HR1:
                    item.transform.Find("Result").GetComponent<Text>().text = int.Parse(r.result).ToString();
                    item.transform.Find("Result").GetComponent<Text>().enabled = true;
                    item.transform.Find("Result").GetChild(0).gameObject.SetActive(false);
                    item.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
                    break;
                case GameType.ABC1:
                    item.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
                    item.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
                    item.transform.Find("Result").GetComponent<Text>().enabled = false;
                    item.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(r.result);
                    item.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
                case GameType.ABC_C1:
                    item.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
                    item.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
                    item.transform.Find("Result").GetComponent<Text>().enabled = false;
                    item.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(r.result);
                    item.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
                case GameType.JJ1:
                    item.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
                    item.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
                    item.transform.Find("Result").GetComponent<Text>().enabled = false;
                    item.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(r.result);
                    item.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
                case GameType.SC1:
                    item.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
                    item.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
                    item.transform.Find("Result").GetComponent<Text>().enabled = false;
                    item.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(r.result);
                    item.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
                case GameType.TWC1:
                case GameType.TFC1:
                    item.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
                    item.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
                    item.transform.Find("Result").GetComponent<Text>().enabled = false;
                    item.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(r.result);
                    item.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
                case GameType.FC1:
                    item.transform.Find("Result").GetChild(0).gameObject.SetActive(true);
                    item.transform.Find("Result").GetChild(1).gameObject.SetActive(true);
                    item.transform.Find("Result").GetComponent<Text>().enabled = false;
                    item.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(r.result);
                    item.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
                // This branch does not toggle the children, so the prefab's own active states
                // decide what is shown.
                case GameType.LC12_2:
                    item.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                    item.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(r.result)-1];
                    item.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
                default:
                    item.transform.Find("Result").GetComponent<Text>().text = r.result;
                    item.transform.Find("Result").GetComponent<Text>().enabled = true;
                    item.transform.Find("Result").GetChild(0).gameObject.SetActive(false);
                    item.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
                    break;
            }

            // Rows are named by index plus "R" and step down by height + 10 from the top.
            item.name = i + "R";
            item.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            item.transform.localPosition =
                new Vector3(0, -(i * item.GetComponent<RectTransform>().sizeDelta.y + i * 10), 0f);
            i++;
        }

        resultLoadingPanel.SetActive(false);
    }

    /// <summary>
    /// Finds the resultImagesAB sprite whose name equals the result string itself. Results of two
    /// characters or fewer, and results with no match, give null. The first match ends the search.
    /// </summary>
    Sprite ABC_CResultProcess(string data)
    {
        Sprite s = null;
        if (data != string.Empty && data.Length > 2)
        {
            foreach (Sprite p in resultImagesAB)
            {
                if (p.name == data)
                {
                    s = p;
                    break;
                }
            }
        }

        return s;
    }

    /// <summary>
    /// Turns a result into card text plus a side. The first digit picks the side: "0" gives
    /// "Andar", any other digit "Bahar". The card is characters 1–2, or 1–3 when the result has
    /// four characters. "0112" gives card "112", which ResultProcess52CTxt turns into "SQ", so the
    /// output is "SQ Andar".
    /// </summary>
    string ABCResultProcess(string data)
    {
        string lastRes = string.Empty;
        if (data != string.Empty)
        {
            string side = int.Parse(data.Substring(0, 1)) == 0 ? "Andar" : "Bahar";
            string card = data.Substring(1, 2);
            if (data.Length == 4)
            {
                card = data.Substring(1, 3);
            }

            string resResult = ResultProcess52CTxt(card);
            lastRes = resResult + " " + side;
        }

        return lastRes;
    }

    /// <summary>
    /// The first character is the suit (0 H, 1 S, 2 D, 3 C) and the rest is the rank, counted from
    /// 1: 1 is A, 11 J, 12 Q, 13 K. A code outside these cases adds nothing for that part.
    /// </summary>
    string ResultProcess52CTxt(string data)
    {
        string r1 = string.Empty;
        string r2 = string.Empty;
        string suitVal = data.Substring(0, 1);
        string cardVal = data.Substring(1, 1);
        if (data.Length == 3)
        {
            cardVal = data.Substring(1, 2);
        }

        switch (suitVal)
        {
            case "0":
                r1 = "H";
                break;
            case "1":
                r1 = "S";
                break;
            case "2":
                r1 = "D";
                break;
            case "3":
                r1 = "C";
                break;
        }

        switch (cardVal)
        {
            case "1":
                r2 = "A";
                break;
            case "2":
                r2 = "2";
                break;
            case "3":
                r2 = "3";
                break;
            case "4":
                r2 = "4";
                break;
            case "5":
                r2 = "5";
                break;
            case "6":
                r2 = "6";
                break;
            case "7":
                r2 = "7";
                break;
            case "8":
                r2 = "8";
                break;
            case "9":
                r2 = "9";
                break;
            case "10":
                r2 = "10";
                break;
            case "11":
                r2 = "J";
                break;
            case "12":
                r2 = "Q";
                break;
            case "13":
                r2 = "K";
                break;
        }

        return r1 + r2;
    }


    /// <summary>
    /// Builds a card name of rank then suit and returns the resultImages sprite with that name;
    /// only two-character results are read, others give null. Under JJ1 ranks 0–2 are J, Q and K,
    /// and under SC1 ranks 0–3 are A, J, Q and K, so "12" under JJ1 gives "QD". If several sprites
    /// share the name, the last one wins.
    /// </summary>
    Sprite JJResultProcess(string data, GameType gType)
    {
        Sprite s = null;
        if (data.Length == 2)
        {
            string r1 = string.Empty;
            string r2 = string.Empty;
            switch (gType)
            {
                case GameType.JJ1:
                    switch (data.Substring(0, 1))
                    {
                        case "0":
                            r1 = "J";
                            break;
                        case "1":
                            r1 = "Q";
                            break;
                        case "2":
                            r1 = "K";
                            break;
                    }
                    break;
                case GameType.SC1:
                    switch (data.Substring(0, 1))
                    {
                        case "0":
                            r1 = "A";
                            break;
                        case "1":
                            r1 = "J";
                            break;
                        case "2":
                            r1 = "Q";
                            break;
                        case "3":
                            r1 = "K";
                            break;
                    }
                    break;
            }

            // The second character is the suit: 0 H, 1 S, 2 D, 3 C.
            switch (data.Substring(1, 1))
            {
                case "0":
                    r2 = "H";
                    break;
                case "1":
                    r2 = "S";
                    break;
                case "2":
                    r2 = "D";
                    break;
                case "3":
                    r2 = "C";
                    break;
            }

            foreach (Sprite p in resultImages)
            {
                if (p.name == r1 + r2)
                {
                    s = p;
                }
            }
        }

        return s;
    }

    /// <summary>
    /// Builds a name of suit then rank, the reverse order of the JJ helpers, and returns the
    /// resultImagesFC sprite with that name. The second character is the suit and the first is the
    /// rank, with 0–5 standing for A, K, Q, J, 10 and 9, so "41" gives "S10".
    /// </summary>
    Sprite ResultProcess24C(string data, GameType gType)
    {
        string r1 = string.Empty;
        string r2 = string.Empty;
        if (data != string.Empty)
        {
            // The suit is read from the second character, so a non-empty result needs at least two
            // characters.
            string suitVal = data.Substring(1, 1);
            string cardVal = data.Substring(0, 1);
            switch (suitVal)
            {
                case "0":
                    r1 = "H";
                    break;
                case "1":
                    r1 = "S";
                    break;
                case "2":
                    r1 = "D";
                    break;
                case "3":
                    r1 = "C";
                    break;
            }

            switch (cardVal)
            {
                case "0":
                    r2 = "A";
                    break;
                case "1":
                    r2 = "K";
                    break;
                case "2":
                    r2 = "Q";
                    break;
                case "3":
                    r2 = "J";
                    break;
                case "4":
                    r2 = "10";
                    break;
                case "5":
                    r2 = "9";
                    break;
            }
        }

        Sprite s1 = null;
        foreach (Sprite p in resultImagesFC)
        {
            if (p.name == r1 + r2)
            {
                s1 = p;
            }
        }
        return s1;
    }

    /// <summary>
    /// Same mapping as the two-argument overload, with the game type taken from UIManager. There is
    /// no length check, so the result needs at least two characters.
    /// </summary>
    Sprite JJResultProcess(string data)
    {
        string r1 = string.Empty;
        string r2 = string.Empty;
        switch (UIManager.Instance.gameType)
        {
            case GameType.JJ1:
                switch (data.Substring(0, 1))
                {
                    case "0":
                        r1 = "J";
                        break;
                    case "1":
                        r1 = "Q";
                        break;
                    case "2":
                        r1 = "K";
                        break;
                }
                break;
            case GameType.SC1:
                switch (data.Substring(0, 1))
                {
                    case "0":
                        r1 = "A";
                        break;
                    case "1":
                        r1 = "J";
                        break;
                    case "2":
                        r1 = "Q";
                        break;
                    case "3":
                        r1 = "K";
                        break;
                }
                break;
        }

        switch (data.Substring(1, 1))
        {
            case "0":
                r2 = "H";
                break;
            case "1":
                r2 = "S";
                break;
            case "2":
                r2 = "D";
                break;
            case "3":
                r2 = "C";
                break;
        }

        Sprite s1 = null;
        foreach (Sprite p in resultImages)
        {
            if (p.name == r1 + r2)
            {
                s1 = p;
            }
        }

        return s1;
    }

    /// <summary>
    /// Same mapping as the overload above; PopulateGameHistory, PopulateResultHistory and
    /// DetailsPressed call this one.
    /// </summary>
    Sprite ResultProcess24C(string data)
    {
        string r1 = string.Empty;
        string r2 = string.Empty;
        if (data != string.Empty)
        {
            string suitVal = data.Substring(1, 1);
            string cardVal = data.Substring(0, 1);
            switch (suitVal)
            {
                case "0":
                    r1 = "H";
                    break;
                case "1":
                    r1 = "S";
                    break;
                case "2":
                    r1 = "D";
                    break;
                case "3":
                    r1 = "C";
                    break;
            }

            switch (cardVal)
            {
                case "0":
                    r2 = "A";
                    break;
                case "1":
                    r2 = "K";
                    break;
                case "2":
                    r2 = "Q";
                    break;
                case "3":
                    r2 = "J";
                    break;
                case "4":
                    r2 = "10";
                    break;
                case "5":
                    r2 = "9";
                    break;
            }
        }

        Sprite s1 = null;
        foreach (Sprite p in resultImagesFC)
        {
            if (p.name == r1 + r2)
            {
                s1 = p;
            }
        }

        return s1;
    }

    /// <summary>
    /// Builds a suit-then-rank name and returns the resultImagesFC sprite with it. The first
    /// character is the suit and the rest is the rank, counted from 0: 0 is A, 9 is 10, 10 J, 11 Q,
    /// 12 K, so "211" gives "DQ". Ranks here start at 0, while ResultProcess52CTxt counts from 1.
    /// </summary>
    Sprite ResultProcess52C(string data)
    {
        string r1 = string.Empty;
        string r2 = string.Empty;
        string suitVal = data.Substring(0, 1);
        string cardVal = data.Substring(1, 1);
        if (data.Length == 3)
        {
            cardVal = data.Substring(1, 2);
        }

        switch (suitVal)
        {
            case "0":
                r1 = "H";
                break;
            case "1":
                r1 = "S";
                break;
            case "2":
                r1 = "D";
                break;
            case "3":
                r1 = "C";
                break;
        }

        switch (cardVal)
        {
            case "0":
                r2 = "A";
                break;
            case "1":
                r2 = "2";
                break;
            case "2":
                r2 = "3";
                break;
            case "3":
                r2 = "4";
                break;
            case "4":
                r2 = "5";
                break;
            case "5":
                r2 = "6";
                break;
            case "6":
                r2 = "7";
                break;
            case "7":
                r2 = "8";
                break;
            case "8":
                r2 = "9";
                break;
            case "9":
                r2 = "10";
                break;
            case "10":
                r2 = "J";
                break;
            case "11":
                r2 = "Q";
                break;
            case "12":
                r2 = "K";
                break;
        }

        Sprite s1 = null;
        foreach (Sprite p in resultImagesFC)
        {
            if (p.name == r1 + r2)
            {
                s1 = p;
            }
        }
        return s1;
    }

    /// <summary>
    /// Labels an ABC1 group bet by finding a scene GroupButtonAB whose connectButtons match the
    /// comma-separated seats. A button matches when it holds the same number of entries and Except
    /// finds none outside the seat list. A later match overwrites an earlier one. FindObjectsOfType
    /// searches the scene on each call, once per group-bet row.
    /// </summary>
    string ABCResultProcessC(string data, string groupID)
    {
        string lastRes = string.Empty;
        if (data != string.Empty)
        {
            string[] localData = data.Split(',');

            GroupButtonAB[] groupButtons = FindObjectsOfType<GroupButtonAB>();
            foreach (GroupButtonAB item in groupButtons)
            {
                if (item.connectButtons.Length == localData.Length)
                {
                    string[] except = item.connectButtons.Except(localData).ToArray();
                    if (except.Length == 0)
                    {
                        switch (item._groupBetTypes)
                        {
                            case GroupButtonAB.GroupBetType.SINGLE:
                                // Single groups use the button's name, with 1, 11, 12 and 13 shown
                                // as A, J, Q and K. "7" is written only for group "AB_GRP4" and
                                // otherwise leaves lastRes as it was.
                                switch (item.name)
                                {
                                    default:
                                        lastRes = item.name;
                                        break;
                                    case "1":
                                        lastRes = "A";
                                        break;
                                    case "7":
                                        if (groupID == "AB_GRP4")
                                        {
                                            lastRes = "7";
                                        }
                                        break;
                                    case "11":
                                        lastRes = "J";
                                        break;
                                    case "12":
                                        lastRes = "Q";
                                        break;
                                    case "13":
                                        lastRes = "K";
                                        break;
                                }
                                break;
                            case GroupButtonAB.GroupBetType.SMALL:
                                lastRes = "Small";
                                break;
                            // The perfect label is written only for group "AB_GRPP"; any other
                            // group leaves lastRes as it was.
                            case GroupButtonAB.GroupBetType.PERFECT:
                                if (groupID == "AB_GRPP")
                                {
                                    lastRes = "Perfect";
                                }

                                break;
                            case GroupButtonAB.GroupBetType.BIG:
                                lastRes = "Big";
                                break;
                            case GroupButtonAB.GroupBetType.SPADE:
                                lastRes = "Spade";
                                break;
                            case GroupButtonAB.GroupBetType.HEART:
                                lastRes = "Heart";
                                break;
                            case GroupButtonAB.GroupBetType.CLUB:
                                lastRes = "Club";
                                break;
                            case GroupButtonAB.GroupBetType.DIAMOND:
                                lastRes = "Diamond";
                                break;
                            case GroupButtonAB.GroupBetType.RED:
                                lastRes = "Red";
                                break;
                            case GroupButtonAB.GroupBetType.BLACK:
                                lastRes = "Black";
                                break;
                            case GroupButtonAB.GroupBetType.ANDAR:
                                lastRes = "Andar";
                                break;
                            case GroupButtonAB.GroupBetType.BAHAR:
                                lastRes = "Bahar";
                                break;
                        }
                    }
                }
            }
        }

        return lastRes;
    }

    /// <summary>
    /// Gives the text for a roulette group bet. Plain lists and the single group "R_GRP1" show the
    /// seats with every "37" written as "00", so "36,37" shows as "36,00". The column and row
    /// groups show the seats as they are, and the range, color and parity groups show fixed labels.
    /// </summary>
    string RouletteGroupsName(string groupID, string seatNo)
    {
        string lastRes = seatNo;

        switch (groupID)
        {
            default:
                string[] seats = seatNo.Split(',');

                for(int i=0;i<seats.Length;i++)
                {
                    if (seats[i] == "37")
                    {
                        seats[i] = "00";
                    }
                }
                lastRes = String.Join(",", seats);
                break;
            case "R_GRP1":
                lastRes = seatNo == "37" ? "00" : seatNo;
                break;
            case "R_GRPC12":
                lastRes = seatNo;
                break;
            case "R_GRPR12":
                lastRes = seatNo;
                break;
            case "R_GRP1-18":
                lastRes = "1 - 18";
                break;
            case "R_GRP19-36":
                lastRes = "19 - 36";
                break;
            case "R_GRPR":
                lastRes = "RED";
                break;
            case "R_GRPB":
                lastRes = "BLACK";
                break;
            case "R_GRPO":
                lastRes = "ODD";
                break;
            case "R_GRPE":
                lastRes = "EVEN";
                break;
        }

        return lastRes;
    }

    /// <summary>
    /// Like ABCResultProcess, but the side is chosen by comparing the first character with "0" as
    /// text, and the card goes through ResultProcessABC_CTxt, whose ranks start at 0.
    /// </summary>
    string ABC_CResultProcessTxt(string data)
    {
        string lastRes = string.Empty;
        if (data != string.Empty)
        {
            string side = data.Substring(0, 1) == "0" ? "Andar" : "Bahar";
            string card = data.Substring(1, 2);
            if (data.Length == 4)
            {
                card = data.Substring(1, 3);
            }

            string resResult = ResultProcessABC_CTxt(card);
            lastRes = resResult + " " + side;
        }

        return lastRes;
    }

    /// <summary>
    /// Same suit and rank mapping as ResultProcess52C, returned as text instead of a sprite: "211"
    /// gives "DQ".
    /// </summary>
    string ResultProcessABC_CTxt(string data)
    {
        string r1 = string.Empty;
        string r2 = string.Empty;
        string suitVal = data.Substring(0, 1);
        string cardVal = data.Substring(1, 1);
        if (data.Length == 3)
        {
            cardVal = data.Substring(1, 2);
        }

        switch (suitVal)
        {
            case "0":
                r1 = "H";
                break;
            case "1":
                r1 = "S";
                break;
            case "2":
                r1 = "D";
                break;
            case "3":
                r1 = "C";
                break;
        }

        switch (cardVal)
        {
            case "0":
                r2 = "A";
                break;
            case "1":
                r2 = "2";
                break;
            case "2":
                r2 = "3";
                break;
            case "3":
                r2 = "4";
                break;
            case "4":
                r2 = "5";
                break;
            case "5":
                r2 = "6";
                break;
            case "6":
                r2 = "7";
                break;
            case "7":
                r2 = "8";
                break;
            case "8":
                r2 = "9";
                break;
            case "9":
                r2 = "10";
                break;
            case "10":
                r2 = "J";
                break;
            case "11":
                r2 = "Q";
                break;
            case "12":
                r2 = "K";
                break;
        }

        return r1 + r2;
    }
    /// <summary>
    /// Destroys the history rows when the panel itself is destroyed.
    /// </summary>
    void OnDestroy()
    {
        ClearGameHistory(gameHistoryCont);
    }


    /// <summary>
    /// Subscribed to each history row's historyClicked; stores the row key for DetailsPressed and
    /// enables the details button.
    /// </summary>
    internal void GHClicked(string rowKey)
    {
        selectedTicket = rowKey;
        detailsBtn.interactable = true;
    }

    //Summary functions

    public void ChangeSummaryPage(bool increase)
    {
        // Same one-day range as the history tab, in local milliseconds since the epoch.
        var epoch = new DateTime(1970, 1, 1);
        var Today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        var timeSpan = Today - epoch;
        var fromdate = timeSpan.TotalMilliseconds.ToString("####");
        var toDate = timeSpan.TotalMilliseconds.ToString("####");
        Debug.Log(fromdate + ' ' + toDate);

        // Same stepping rule as the other page handlers, on the shared paging counters.
        if (increase)
        {
            if ((currentpageNumber < totalPages) && (currentpageNumber > 0))
            {
                currentOffset += 100;
                currentpageNumber++;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber--;
            }
        }

        // The time parameter is the same millisecond value as fromdate, not the UTC clock string
        // that the result requests send.
        string now = timeSpan.TotalMilliseconds.ToString("####");
        string url = "https://cp.elveren.example/pelnetia/gameHistoryREST/playerGamesNew?username=" +
                     GameController.Instance.userName + "&game=" +
                     currentGameID +
                     "&gametype=" + UIManager.Instance.gameTimerIndex + "&fromDate=" + fromdate + "&toDate=" + toDate +
                     "&time=" + now + "&offset=" + currentOffset;
        Debug.Log(url);
        WWW r = new WWW(url);
        StartCoroutine(LoadSummaryData(r));
        // LoadSummaryData hides the blocker once the page is drawn.
        summaryPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Opens the summary tab at page 1 for today. It sets the button sprites but does not move the
    /// buttonBG highlight.
    /// </summary>
    public void OnSummaryPressed()
    {
        TabsActivate(false, false, false, false, false, true);
        historyBtn.GetComponent<Image>().sprite = normalSprite;
        rulesBtn.GetComponent<Image>().sprite = normalSprite;
        resultBtn.GetComponent<Image>().sprite = normalSprite;
        reportBtn.GetComponent<Image>().sprite = normalSprite;
        summaryBtn.GetComponent<Image>().sprite = pressedSprite;

        var epoch = new DateTime(1970, 1, 1);
        var Today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        var timeSpan = Today - epoch;
        var fromdate = timeSpan.TotalMilliseconds.ToString("####");
        var todate = timeSpan.TotalMilliseconds.ToString("####");
        currentOffset = 0;
        currentpageNumber = 1;

        summaryLoadingPanel.SetActive(true);

        string now = timeSpan.TotalMilliseconds.ToString("####");
        string url = "https://cp.elveren.example/pelnetia/gameHistoryREST/playerGamesNew?username=" +
                     GameController.Instance.userName + "&game=" +
                     currentGameID + "&gametype=" + UIManager.Instance.gameTimerIndex +
                     "&fromDate=" + fromdate + "&toDate=" + todate +
                     "&time=" + now + "&offset=" + currentOffset;
        WWW r = new WWW(url);
        // The panel is activated before StartCoroutine, because Unity does not start a coroutine
        // on an inactive GameObject.
        gameObject.SetActive(true);
        StartCoroutine(LoadSummaryData(r));
    }

    /// <summary>
    /// Loads one summary page into the shared gameHistory, sets totalPages and the arrows, then
    /// draws the list through PrepareSummary.
    /// </summary>
    IEnumerator LoadSummaryData(WWW url)
    {
        Debug.Log(url.url);
        while (!url.isDone)
            yield return null;
        data = jsonData(url);
        
        JsonData sData = JsonMapper.ToObject(data);
        int tId=0;
        // Clearing the shared list replaces any history page loaded before, so a later
        // DetailsPressed indexes these summary entries.
        GameController.Instance.gameHistory.Clear();

        totalCurrentEntry = 0;
        JsonData historData = sData["data"];
        int totalEntrys = (int) sData["totalCount"];

        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");
        while (totalEntrys > 100)
        {
            totalPages++;
            totalEntrys -= 100;
        }

        if (totalEntrys > 0)
            totalPages++;

        for (int a = 0; a < historData.Count; a++)
        {
            int playedChips = (int) historData[a]["playedChips"];
            int wonChips = (int) (double) historData[a]["winChips"];
            int gameIdd = (int) historData[a]["gameId"];
            string deviceType = (string) historData[a]["deviceType"];
            int timerType = (int) historData[a]["gameType"];
            string gameName = (string) historData[a]["gameName"];
            bool claimedd;
            bool canceled;
            bool hasBonus;
            // Only entries with deviceType "P" or "MP" read ticketId, claimed, cancelled and
            // bonusSpin. Other entries get ticket id 0, claimed true, cancelled false and bonus
            // true.
            if (deviceType == "P" || deviceType == "MP")
            {
                tId = (int) historData[a]["ticketId"];
                claimedd = (bool) historData[a]["claimed"];
                canceled = (bool) historData[a]["cancelled"];
                hasBonus = (bool) historData[a]["bonusSpin"];
            }
            else
            {
                tId = 0;
                hasBonus = true;
                claimedd = true;
                canceled = false;
            }

            // stokezPoints must be stored as a double in the JSON for this cast.
            double comm = (double) historData[a]["stokezPoints"];

            string LN = (string) historData[a]["luckyNo"];
            int PSV = (int) historData[a]["bonusSpinVal"];
            string drawTime = (string) historData[a]["spinTime"];
            string ticketTime = (string) historData[a]["ticketTime"];
            int sPoint = (int) (double) historData[a]["startChips"];
            int ePoint = (int) (double) historData[a]["endChips"];

            // The summary response's bets are not read, so each entry is stored with empty bet and
            // group-bet lists.
            List<GameUtil.Bets> singleBets = new List<GameUtil.Bets>();
            List<GameUtil.Bets> doubleBets = new List<GameUtil.Bets>();
            List<GameUtil.Bets> tripleBets = new List<GameUtil.Bets>();

            // Unlike loadData, the game id is kept as plain digits with no game-type tag.
            string gameid = gameIdd.ToString();

            switch (UIManager.Instance.gameType)
            {
                case GameType.AB1:
                    singleBets.Sort((GameUtil.Bets x, GameUtil.Bets y) =>
                    {
                        return x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1));
                    });
                    doubleBets.Sort((GameUtil.Bets x, GameUtil.Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                    tripleBets.Sort((GameUtil.Bets x, GameUtil.Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                    break;
                default:
                    singleBets.Sort((GameUtil.Bets x, GameUtil.Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                    doubleBets.Sort((GameUtil.Bets x, GameUtil.Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                    tripleBets.Sort((GameUtil.Bets x, GameUtil.Bets y) => { return x.seatNo.CompareTo(y.seatNo); });
                    break;
            }

            List<GameUtil.GroupBets> groupB = new List<GameUtil.GroupBets>();


            // This GameHistory overload takes the summary fields, including the commission, device
            // type, timer type and game name.
            GameUtil.GameHistory ticket = new GameUtil.GameHistory(gameid, playedChips, wonChips, claimedd, tId, singleBets, doubleBets,
                tripleBets, LN, PSV, drawTime, ticketTime, canceled, comm,groupB, hasBonus, sPoint, ePoint, deviceType, timerType, gameName);
            GameController.Instance.gameHistory.Add(ticket);
        }

        if (GameController.Instance.gameHistory.Count > 0)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                summaryPageControl.decreaseBtn.interactable = false;
                summaryPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                summaryPageControl.decreaseBtn.interactable = false;
                summaryPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                summaryPageControl.decreaseBtn.interactable = true;
                summaryPageControl.increaseBtn.interactable = false;
            }
            else
            {
                summaryPageControl.decreaseBtn.interactable = true;
                summaryPageControl.increaseBtn.interactable = true;
            } 
        }
        else
        {
            summaryPageControl.decreaseBtn.interactable = false;
            summaryPageControl.increaseBtn.interactable = false;
            summaryPageControl.pageNumberTxt.text ="0";
        }
        summaryPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        summaryPageControl.blocker.SetActive(false);
        // The list is drawn only after the arrows and page number are set.
        PrepareSummary();
    }

    void PrepareSummary()
    {
        ClearGameHistory(summaryCont);
        PopulateSummary(GameController.Instance.gameHistory);
    }

    /// <summary>
    /// Rebuilds the summary rows and totals, one row per entry. Entries whose gameId equals
    /// controller.spinID get no result and add nothing to the totals, and cancelled entries add
    /// nothing to them either.
    /// </summary>
    void PopulateSummary(List<GameUtil.GameHistory> gameHistoryList)
    {
        int i = 0;
        int endPoints = 0;
        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        // Content height is 70 per entry, while the rows themselves step down by their own height
        // plus 10.
        Vector2 cont = new Vector2(summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70f);
        summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta =
            new Vector2(cont.x, cont.y * gameHistoryList.Count);
        summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0f,0f,0f);
        GameController controller = GameController.Instance;
        foreach (GameUtil.GameHistory r in gameHistoryList)
        {
            GameObject item = Instantiate(summaryPrefab);
            item.transform.SetParent(summaryCont.transform.GetChild(0).GetChild(0), false);

            #region gameCalculation

            string resultText=string.Empty;
            Sprite resultSprite=null;
            if (r.gameId == controller.spinID)
            {
            }
            else
            {
                if (!r.cancelled)
                {
                    playTotal += r.playedChips;
                }

                // Only positive wins are added. A non-cancelled entry that played 200 and won 50
                // adds 200 to playTotal, 50 to wonTotal and 150 to endPTotal.
                if (r.winChips > 0 && !r.cancelled)
                {
                    wonTotal += r.winChips;
                }

                if (!r.cancelled)
                {
                    endPoints = r.playedChips - r.winChips;
                    endPTotal = endPTotal + endPoints;
                }
                // The result display follows each entry's own gameName, not the current game type,
                // so entries of different games each get their own display. Unknown names show
                // luckyNo as text. The listed names map to the card helpers with the matching game
                // type, and the two rashi names index resultImagesRashi by luckyNo minus 1.
                switch (r.gameName)
                {
                    default:
                        resultText = r.luckyNo;
                        break;
                    case "ANDHAR BAHAR TIMER":
                    case "ANDHAR BAHAR MOBILE TIMER":
                        resultSprite = ABC_CResultProcess(r.luckyNo);
                        break;
                    case "ANDAR BAHAR CLASSIC TIMER":
                    case "ANDAR BAHAR CLASSIC MOBILE TIMER":
                        resultSprite = ABC_CResultProcess(r.luckyNo);
                        break;
                    case "JEETO JOKER TIMER":
                    case "JEETO JOKER MOBILE TIMER":
                        resultSprite = JJResultProcess(r.luckyNo,GameType.JJ1);
                        break;
                    case "16 CARDS TIMER":
                    case "16 CARDS MOBILE TIMER":
                        resultSprite = JJResultProcess(r.luckyNo, GameType.SC1);
                        break;
                    case "24 CARDS TIMER":
                    case "24 CARDS MOBILE TIMER":
                        resultSprite = ResultProcess24C(r.luckyNo, GameType.TFC1);
                        break;
                    case "20 CARDS TIMER":
                    case "20 CARDS MOBILE TIMER":
                        resultSprite = ResultProcess24C(r.luckyNo, GameType.TWC1);
                        break;
                    case "52 CARDS TIMER":
                    case "52 CARDS MOBILE TIMER":
                        resultSprite = ResultProcess52C(r.luckyNo);
                        break;
                    case "RASHI TIMER":
                    case "RASHI MOBILE TIMER":
                        resultSprite = resultImagesRashi[int.Parse(r.luckyNo) - 1];
                        break;
                }
            }
            #endregion
                // UpdateData gets either the text or the sprite; the other stays empty or null.
                item.GetComponent<GameSummaryItem>().UpdateData(r,resultText,resultSprite);
                // Rows are named by ticket id, so every entry without one shares the name "0GS".
                item.name = r.ticketId+"GS";
                item.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                item.transform.localPosition = new Vector3(0f,-(i * item.GetComponent<RectTransform>().sizeDelta.y+i*10), 0f);
                i++;
        }

        // Totals of this page only, shown in the summary's Text fields.
        summPlayTotalT.text = playTotal.ToString();
        summWonTotalT.text = wonTotal.ToString();
        summEndPTotalT.text = endPTotal.ToString();
        summaryLoadingPanel.SetActive(false);
    }
}
