/*
 * Runs a tabbed information panel for a betting client with rules, pay slip, ticket history,
 * unclaimed ticket, draw result, report and daily summary tabs. The history, unclaimed, result and
 * summary tabs each load data the same way. A GET query is built from the user name, game id,
 * timer index, date range, a day stamp and a row offset, and a WWW coroutine waits for the reply.
 * LitJson parses it into GameHistory or ResultHistory records, and a list of prefab rows is
 * rebuilt from them. History, unclaimed and summary loads replace the shared
 * GameController.Instance.gameHistory list, which row clicks, the bet detail view and the claim,
 * print and delete requests then search by ticket id. All four paged tabs share one offset and
 * page counter, stepped by 100, so every tab-open or view action resets them before its first
 * load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Aptitude;
using ABC1;
using GameUtil;

using UnityEngine;
using UnityEngine.UI;

using Sfs2X.Entities.Data;

using LitJson;

/// <summary>
/// Lifecycle: Init hides the panel, EnablePanel or OnInfoPressed shows it and starts a load, and
/// OnCloseInfoDialog hides it and saves the print toggles. OnDisable clears the rows whenever it is
/// hidden. Loads run as coroutines on this component, so the GameObject has to be active when they
/// start.
/// </summary>
public class InfoPanel : MonoBehaviour {

    /// <summary>
    /// Game id sent as the game query parameter on every load and on the summary query; EnablePanel
    /// sets it before activating the panel.
    /// </summary>
    public string currentGameID;

	/// <summary>
	/// Current tab. GHClicked and DetailsPressed act only in HISTORY or UNCLAIM, and
	/// RefreshInfoPanel reloads only those two states; every tab handler sets it first.
	/// </summary>
	public InfoPanelState infoState;


	public Button closeBtn;


	/// <summary>
	/// Tab content objects switched by TabsActivate, which leaves only the current tab's object
	/// active.
	/// </summary>
	public GameObject rulesTab;
	public GameObject payCheckTab;
	public GameObject historyTab;
    public GameObject unclaimTab;
	public GameObject reportTab;
	public GameObject ResultTab;
	public GameObject summaryTab;
    public GameObject betDetailsTab;
    public GameObject betDetailsUNTab;


	[Header ("Calenders")]

	public CalendarController resultCalendar;
	/// <summary>
	/// gameHistory0 and gameHistory1 hold the from and to dates for history queries and for
	/// AllClaimTicket. Their date strings go into the query as they are, while AllClaimTicket
	/// parses them with long.Parse, so there they must be whole-number text.
	/// </summary>
	public CalendarController gameHistory0;
	public CalendarController gameHistory1;

	[Space]
    public CalendarController unclaimed0;
    /// <summary>
    /// unclaimed0 and unclaimed1 hold the from and to dates for the unclaimed tab's view and page
    /// queries.
    /// </summary>
    public CalendarController unclaimed1;

	[Space]
    public Button resultViewButton;
	public Button historyViewButton;
	public Button unclaimedViewButton;

    [Header ("Prefabs")]

	public GameObject paySlipSlotPrefab;
	/// <summary>
	/// Row prefab shared by the history and unclaimed lists. It needs the child names looked up
	/// with Find, a ResultTxt with an Image child at 0 and a Text child at 1, and a GameHistoryItem
	/// component whose click event reaches GHClicked.
	/// </summary>
	public GameObject gameHistoryPrefab;
	public GameObject resultPrefab;
	public GameObject summaryPrefab;
    /// <summary>
    /// Row prefab for both bet detail views. Children 0, 1 and 2 carry the label, chips and prize
    /// texts, and child 0 has an Image child used for card and sign icons. Its height plus 10 is
    /// the detail row pitch.
    /// </summary>
    public GameObject BetDetailsItem;

    [Space]
	[Header ("Contants")]

	public GameObject singlePaySlipCont;
	public GameObject doublePaySlipCont;
	public GameObject triplePaySlipCont;
	/// <summary>
	/// Every container here is used through transform.GetChild(0).GetChild(0). Rows are parented to
	/// that grandchild, the Clear methods empty it, and the Populate methods size and reposition
	/// it.
	/// </summary>
	public GameObject resultCont;
	public GameObject gameHistoryCont;
    public GameObject unclaimedCont;
    public GameObject summaryCont;
    public GameObject betDetailsConstant;
    public GameObject betDetailsUNConstant;

    [Space]
	[Header ("Buttons")]

	public Button rulesBtn;
	/// <summary>
	/// Tab buttons. Each tab handler sets TabPressedSprite on its own button and TabNormalSprite on
	/// all the others.
	/// </summary>
	public Button historyBtn;
	public Button unclaimedBtn;
	public Button payBtn;
	public Button ReportBtn;
	public Button ResultBtn;
	public Button summaryBtn;


	[Space]
	[Header ("Game History Buttons")]

	public Button claimButtonGH;
	public Button cancelButtonGH;
    /// <summary>
    /// History actions. GHClicked sets claim, cancel and details for the clicked row, and
    /// PopulateGameHistory sets details and claim-all for the whole list.
    /// </summary>
    public Button allClaimButtonGH;
    public Button detailsButtonGH;

	[Space]
	[Header ("Game History Buttons")]

	public Button claimButton_UC_GH;
	public Button cancelButton_UC_GH;
    /// <summary>
    /// Unclaimed counterparts of the history actions, set by GHClicked in the UNCLAIM state and by
    /// PopulateUnclaimTickets.
    /// </summary>
    public Button allClaimButton_UC_GH;
    public Button detailsButton_UC_GH;


    [Space]
	[Header ("Loading Panels")]

	public GameObject resultLoadingPanel;
	/// <summary>
	/// Loading overlays. Each load shows its own overlay, and only the matching Populate method
	/// hides it at the end of its rebuild, so a load that throws earlier leaves it showing.
	/// </summary>
	public GameObject gameHistoryLoadingPanel;
	public GameObject unclaimedLoadingPanel;
	public GameObject summaryLoadingPanel;

    [Space]
    public Sprite TabPressedSprite;
	public Sprite TabNormalSprite;

	[Space]
	public Image rulesImg;

	/// <summary>
	/// Ticket id as text, stored by GHClicked from a clicked row. ClaimTicket, PrintTicket,
	/// DeleteTicket and DetailsPressed look it up in gameHistory with int.Parse.
	/// </summary>
	public string selectedTicket;

	/// <summary>
	/// Raw body of the latest response, overwritten by whichever load coroutine finishes last.
	/// </summary>
	string jsonData_S;

    /// <summary>
    /// claimPrintT and cancelPrintT feed UIManager.claimPrint and cancelPrint through ClaimPrint
    /// and CancelPrint. OnHistoryPressed copies the flags back in, so the toggles show the current
    /// state each time the tab opens.
    /// </summary>
    public Toggle claimPrintT;
    public Toggle cancelPrintT;
    public Toggle allHistory;

    [Space]
    
    public Toggle unclaimClaimPrintT;
    /// <summary>
    /// Set from the same UIManager flags by OnUnclaimedPressed each time the unclaimed tab opens.
    /// </summary>
    public Toggle unclaimCancelPrintT;
    public Toggle unclaimAllHistory;

    /// <summary>
    /// When true, PopulateGameHistory lists every record of the page instead of only current-spin
    /// tickets and pending wins. AllHistory sets it from the toggle.
    /// </summary>
    public bool showAllHistory;

    /// <summary>
    /// Paging state shared by the history, unclaimed, result and summary tabs. totalPages comes
    /// from the last response's totalCount, and currentpageNumber counts from 1. While it moves
    /// only through the Change*Page methods and the resets, currentOffset stays at (page - 1) ×
    /// 100, e.g. page 3 is offset 200.
    /// </summary>
    public int totalPages;
    public int currentpageNumber;
    /// <summary>
    /// Reset to 0 by every load and only logged by the page methods.
    /// </summary>
    public int totalCurrentEntry;
    public int currentOffset;

    /// <summary>
    /// Each PageControl supplies next and previous buttons, a page number Text and a blocker
    /// object. The blocker is shown while a page request is in flight and hidden by the load
    /// coroutine.
    /// </summary>
    public PageControl historyPageControl, unclaimedPageControl, resultPageControl, summaryPageControl;

	/// <summary>
	/// Draw results of the current result page. loadResult refills it and PopulateResultHistory
	/// draws it.
	/// </summary>
	List<ResultHistory> resulthistory = new List<ResultHistory>();

	[Space]
	public BonusSprites powerValSprites;
	public int [] tempI;
	/// <summary>
	/// Footer totals written by both PopulateGameHistory and PopulateUnclaimTickets, so they show
	/// whichever of the two lists was built last.
	/// </summary>
	public Text playTotalT;
	public Text wonTotalT;
	public Text endPTotalT;
	public Text commTotalTxt;
	/// <summary>
	/// Running sums reset at the start of each Populate method and accumulated only over
	/// non-cancelled rows from past spins.
	/// </summary>
	int playTotal;
	int wonTotal;
	int endPTotal;
	/// <summary>
	/// Kept as double because each record's comm value is a double.
	/// </summary>
	double commTotal;


	/// <summary>
	/// Card sprites for JJ1 and SC1 results, matched by a name made of the rank letter then the
	/// suit letter, such as KS.
	/// </summary>
	public Sprite[] resultImages;

	[Space]
	public Sprite [] resultImagesFC;

    /// <summary>
    /// Sprites for ABC1 and ABC_C1 results, matched by a name equal to the whole result code.
    /// </summary>
    public Sprite[] resultImagesAB;

	[Space]
    public Sprite [] resultImagesRashi;
    

    /// <summary>
    /// Summary footer totals, written only by PopulateSummary and separate from the history footer.
    /// </summary>
    public Text summPlayTotalT;
	public Text summWonTotalT;
	public Text summEndPTotalT;
	public Text summCommTotalTxt;


	/// <summary>
	/// Runs once, when the component first becomes active. RemoveAllListeners clears only listeners
	/// added from code, so any handlers set in the Inspector stay alongside the ones added here.
	/// </summary>
	void Start () {

        rulesBtn.onClick.RemoveAllListeners();
        historyBtn.onClick.RemoveAllListeners();
        unclaimedBtn.onClick.RemoveAllListeners();
        payBtn.onClick.RemoveAllListeners();
        ReportBtn.onClick.RemoveAllListeners();
        ResultBtn.onClick.RemoveAllListeners();
        summaryBtn.onClick.RemoveAllListeners();

        rulesBtn.onClick.AddListener(OnRulesPressed);
		// Lambdas wrap OnHistoryPressed and OnUnclaimedPressed because their optional useDate
		// parameter keeps them from converting to a parameterless UnityAction. The wrappers call
		// them with useDate false.
		historyBtn.onClick.AddListener(() => {OnHistoryPressed();});
		unclaimedBtn.onClick.AddListener(() => {OnUnclaimedPressed();});
		payBtn.onClick.AddListener(OnPayCheckPressed);
		ReportBtn.onClick.AddListener(OnReportPressed);
		ResultBtn.onClick.AddListener(OnResultPressed);
		summaryBtn.onClick.AddListener(OnSummaryPressed);

		closeBtn.onClick.AddListener(OnCloseInfoDialog);

		// viewResultPressed(false) reloads results for the result calendar's day; true reloads
		// history for the history calendars' range.
		resultViewButton.onClick.AddListener(() => {viewResultPressed(false);});
		historyViewButton.onClick.AddListener(() => {viewResultPressed(true);});
		unclaimedViewButton.onClick.AddListener(() => {ViewUnclaimTicketPressed();});

		// Result and summary overlays start hidden. Each load shows its overlay again, and the
		// matching Populate method hides it.
		resultLoadingPanel.SetActive(false);

		summaryLoadingPanel.SetActive(false);

		// Summary Pagination

		summaryPageControl.blocker.SetActive(false);

		// The next and previous buttons call the page method with true and false. The load
		// coroutines set these buttons' interactable state after each response.
		summaryPageControl.increaseBtn.onClick.RemoveAllListeners();
		summaryPageControl.decreaseBtn.onClick.RemoveAllListeners();

		summaryPageControl.increaseBtn.onClick.AddListener(() => {ChangeSummaryPage(true);});
		summaryPageControl.decreaseBtn.onClick.AddListener(() => {ChangeSummaryPage(false);});

		// Game History Pagination

		historyPageControl.blocker.SetActive(false);

		historyPageControl.increaseBtn.onClick.RemoveAllListeners();
		historyPageControl.decreaseBtn.onClick.RemoveAllListeners();

		historyPageControl.increaseBtn.onClick.AddListener(() => {ChangeReportPage(true);});
		historyPageControl.decreaseBtn.onClick.AddListener(() => {ChangeReportPage(false);});

		// Game Result Pagination

		resultPageControl.increaseBtn.onClick.RemoveAllListeners();
		resultPageControl.decreaseBtn.onClick.RemoveAllListeners();

		resultPageControl.increaseBtn.onClick.AddListener(() => {ChangeResultPage(true);});
		resultPageControl.decreaseBtn.onClick.AddListener(() => {ChangeResultPage(false);});

        //Unclaimed
        unclaimedPageControl.increaseBtn.onClick.RemoveAllListeners();
        unclaimedPageControl.decreaseBtn.onClick.RemoveAllListeners();

        unclaimedPageControl.increaseBtn.onClick.AddListener(() => { ChangeUnclaimedPage(true); });
        unclaimedPageControl.decreaseBtn.onClick.AddListener(() => { ChangeUnclaimedPage(false); });
    }

    /// <summary>
    /// Clears the pay-slip, history, result and summary lists and hides both bet-detail views on
    /// each call, whether showing or hiding. History is loaded only when the panel is being shown.
    /// </summary>
    internal void EnablePanel(bool v, string cGameID, Sprite rules)
    {
        // The sprite and game id are set before activation, so the history load started below
        // already uses the new game id.
        rulesImg.sprite = rules;
        currentGameID = cGameID;
        // Turning an active panel off runs OnDisable, which resets the history calendars and
        // clears the rows. Turning it on lets the coroutine started by OnHistoryPressed run.
        gameObject.SetActive (v);
        ClearPayslip(singlePaySlipCont);
        ClearPayslip(doublePaySlipCont);
        ClearPayslip(triplePaySlipCont);
        ClearGameHistory(gameHistoryCont);
        ClearResultHistory(resultCont);
        // ClearGameHistory works for the summary container as well, because it only destroys the
        // children of the grandchild at 0,0.
        ClearGameHistory(summaryCont);
        betDetailsUNTab.SetActive(false);
        betDetailsTab.SetActive(false);

        if (v)
        {
            OnHistoryPressed();
        }
    }

    /// <summary>
    /// Steps the history tab one page and reloads it for the two history calendars' range. The view
    /// button is disabled and the blocker shown until loadData finishes, re-enables the button and
    /// sets which page buttons may be pressed.
    /// </summary>
    public void ChangeReportPage(bool increase)
	{
        historyViewButton.interactable = false;

        // The time parameter is today's local date at midnight, counted in milliseconds since the
        // Unix epoch with no time-zone conversion. A date one day past the epoch gives 86400000,
        // so the value changes once a day.
        DateTime epoch = new DateTime(1970, 1, 1);

        DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan sinceEpoch = now - epoch;

        string fromDateIn = gameHistory0.date;
        string toDateIn = gameHistory1.date;

        Debug.Log (fromDateIn + " " + toDateIn);

        if (increase)
		{
			// Next moves only from a page between 1 and totalPages - 1. On page 2 of 3 with offset
			// 100 it goes to page 3 with offset 200. On the last page nothing changes, and the
			// same page is requested again.
			if (currentpageNumber < totalPages && currentpageNumber > 0 ) 
			{
				currentOffset += 100;
				currentpageNumber += 1;
			}
		}
		else
		{
			// Previous moves back one page from any page between 1 and totalPages. loadData
			// disables this button on page 1, so in use it runs from page 2 up, e.g. page 3 with
			// offset 200 becomes page 2 with offset 100.
			if (currentpageNumber > 0 && currentpageNumber <= totalPages ) 
			{
				Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
				currentOffset -= 100;
				currentpageNumber -= 1;
			}
		}

        // Format "####" writes the whole-number millisecond value as plain digits with no group
        // separators.
        string t = sinceEpoch.TotalMilliseconds.ToString("####");
        

        // History endpoint query: user, game id, timer index from UIManager, the calendar range,
        // the day stamp and the row offset. The page methods and viewResultPressed build it the
        // same way.
        string url = "https://cp.elveren.example/pelnetia/printerGameResultREST/index?username=" + GameController.Instance.userName 
			+ "&game=" + currentGameID 
            + "&gametype=" + UIManager.Instance.gameTimerIndex 
            + "&fromDate=" + fromDateIn
            + "&toDate=" + toDateIn
            + "&time=" + t
			+ "&offset=" + currentOffset;
		
		Debug.Log(url);

		// Creating the WWW starts the request. loadData polls isDone each frame, then parses the
		// reply and rebuilds the list.
		WWW request = new WWW (url);
		StartCoroutine(loadData (request));

		historyPageControl.blocker.SetActive (true);
	}

	/// <summary>
	/// Same paging step as ChangeReportPage, but for the result endpoint. loadResult clears this
	/// tab's blocker and re-enables its view button.
	/// </summary>
	public void ChangeResultPage(bool increase)
	{
        resultLoadingPanel.SetActive(true);
        resultViewButton.interactable = false;

        System.DateTime epoch = new System.DateTime(1970, 1, 1);

        System.DateTime now = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day);
        System.TimeSpan sinceEpoch = (now - epoch);

        string fromDateIn = gameHistory0.date;
        string toDateIn = gameHistory1.date;

        Debug.Log (fromDateIn + " " + toDateIn);

        if (increase)
		{
			if (currentpageNumber < totalPages && currentpageNumber > 0 ) 
			{
				currentOffset += 100;
				currentpageNumber += 1;
			}
		}
		else
		{
			if (currentpageNumber > 0 && currentpageNumber <= totalPages ) 
			{
				Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
				currentOffset -= 100;
				currentpageNumber -= 1;
			}
		}

        string t = sinceEpoch.TotalMilliseconds.ToString("####");


        // The result query uses one calendar day for both fromDate and toDate.
        string resultDate = resultCalendar.date;

        string url = "https://cp.elveren.example/pelnetia/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName 
			+ "&game=" + currentGameID 
			+ "&gametype=" + UIManager.Instance.gameTimerIndex
			+ "&fromDate=" + resultDate 
			+ "&toDate=" + resultDate
            + "&time=" + t
            + "&offset=" + currentOffset;
		
		Debug.Log(url);
		



		WWW request = new WWW (url);
		StartCoroutine(loadResult (request));

		resultPageControl.blocker.SetActive (true);
	}

    /// <summary>
    /// Paging step for the unclaimed tab, using the unclaimed calendars' range and finishing in
    /// loadUnclaimedData.
    /// </summary>
    public void ChangeUnclaimedPage(bool increase)
    {
        unclaimedViewButton.interactable = false;

        DateTime epoch = new DateTime(1970, 1, 1);

        DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan sinceEpoch = now - epoch;

        string fromDateIn = unclaimed0.date;
        string toDateIn = unclaimed1.date;

        Debug.Log(fromDateIn + " " + toDateIn);

        if (increase)
        {
            if (currentpageNumber < totalPages && currentpageNumber > 0)
            {
                currentOffset += 100;
                currentpageNumber += 1;
            }
        }
        else
        {
            if (currentpageNumber > 0 && currentpageNumber <= totalPages)
            {
                Debug.Log(currentpageNumber + " page no " + totalCurrentEntry);
                currentOffset -= 100;
                currentpageNumber -= 1;
            }
        }

        string t = sinceEpoch.TotalMilliseconds.ToString("####");

        string url = "https://cp.elveren.example/pelnetia/printerGameResultREST/unclaimedList?username=" + GameController.Instance.userName
            + "&game=" + currentGameID
            + "&gametype=" + UIManager.Instance.gameTimerIndex
            + "&fromDate=" + fromDateIn
            + "&toDate=" + toDateIn
            + "&time=" + t
            + "&offset=" + currentOffset;

        Debug.Log(url);

        WWW request = new WWW(url);
        StartCoroutine(loadUnclaimedData(request));

        unclaimedPageControl.blocker.SetActive(true);
    }

    /// <summary>
    /// Hides the panel. EnablePanel, OnInfoPressed or any tab handler shows it again, since each of
    /// them activates the GameObject.
    /// </summary>
    public void Init () {
        gameObject.SetActive (false);
	}


	#region Top Tabs

	/// <summary>
	/// Shows the rules tab without any load. The rules image shown there is the sprite EnablePanel
	/// put into rulesImg.
	/// </summary>
	public void OnRulesPressed () {

        infoState = InfoPanelState.RULES;
        ReportBtn.interactable = true;
        rulesBtn.GetComponent<Image> ().sprite = TabPressedSprite;
		payBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		historyBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
		ResultBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		ReportBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;

        gameObject.SetActive (true);
		TabsActivate(true, false, false, false, false, false, false);
	}
	#endregion

	#region GameHistory Tab

    /// <summary>
    /// Row click handler, subscribed by PopulateGameHistory and PopulateUnclaimTickets. It stores
    /// the ticket, then sets the current tab's claim and cancel buttons from the matching
    /// gameHistory record. Whether a result exists decides first, and the win and claim flags can
    /// then override that. Every record with the id is checked, so with duplicate ids the last one
    /// decides.
    /// </summary>
    internal void GHClicked(string ticket)
	{
        switch (infoState)
        {
            case InfoPanelState.UNCLAIM:
                selectedTicket = ticket;
                detailsButton_UC_GH.interactable = true;
                // An empty or null ticket leaves claim and cancel as they were. Otherwise
                // int.Parse runs once per record and throws on non-numeric text.
                if (ticket != string.Empty && ticket != null)
                {
                    GameController gc = GameController.Instance;
                    foreach (GameHistory game in gc.gameHistory)
                    {
                        if (game.ticketId == int.Parse(ticket))
                        {
                            // No result yet means the ticket can only be cancelled; with a result
                            // both start disabled. Example: luckyNo empty and winChips 0 give
                            // claim off and cancel on.
                            if (game.luckyNo == string.Empty)
                            {
                                claimButton_UC_GH.interactable = false;
                                cancelButton_UC_GH.interactable = true;
                            }
                            else
                            {
                                claimButton_UC_GH.interactable = false;
                                cancelButton_UC_GH.interactable = false;
                            }

                            // A winning, unclaimed, uncancelled ticket enables claim only: luckyNo
                            // "5", winChips 40, claimed false gives claim on and cancel off. A
                            // claimed winner disables both, and a cancelled ticket keeps the state
                            // from the result check.
                            if (game.winChips > 0 && !game.claimed && !game.cancelled)
                            {
                                claimButton_UC_GH.interactable = true;
                                cancelButton_UC_GH.interactable = false;
                            }
                            else if (game.winChips > 0 && game.claimed && !game.cancelled)
                            {
                                claimButton_UC_GH.interactable = false;
                                cancelButton_UC_GH.interactable = false;
                            }
                        }
                    }
                }
                break;
            case InfoPanelState.HISTORY:
                selectedTicket = ticket;
                detailsButtonGH.interactable = true;
                if (ticket != string.Empty && ticket != null)
                {
                    GameController gc = GameController.Instance;
                    foreach (GameHistory game in gc.gameHistory)
                    {
                        if (game.ticketId == int.Parse(ticket))
                        {
                            // In the history tab a missing draw time also counts as no result,
                            // which enables cancel.
                            if (game.luckyNo == string.Empty || game.DrawTime == string.Empty)
                            {
                                claimButtonGH.interactable = false;
                                cancelButtonGH.interactable = true;
                            }
                            else
                            {
                                claimButtonGH.interactable = false;
                                cancelButtonGH.interactable = false;
                            }

                            if (game.winChips > 0 && !game.claimed && !game.cancelled)
                            {
                                claimButtonGH.interactable = true;
                                cancelButtonGH.interactable = false;
                            }
                            else if (game.winChips > 0 && game.claimed && !game.cancelled)
                            {
                                claimButtonGH.interactable = false;
                                cancelButtonGH.interactable = false;
                            }
                        }
                    }
                }
                break;
        }
		
	}

    /// <summary>
    /// The toggle handlers copy the print choices into UIManager, and OnCloseInfoDialog saves them
    /// to PlayerPrefs.
    /// </summary>
    public void ClaimPrint()
    {
        UIManager.Instance.claimPrint = claimPrintT.isOn;
    }


    public void CancelPrint()
    {
        UIManager.Instance.cancelPrint = cancelPrintT.isOn;
    }

    /// <summary>
    /// Only stores the flag. The list is filtered by it the next time PopulateGameHistory runs,
    /// e.g. after OnHistoryPressed or a page change.
    /// </summary>
    public void AllHistory()
    {
        showAllHistory = allHistory.isOn;
    }

	#endregion

	#region PayCheck Tab
	/// <summary>
	/// Shows the pay slip tab without any load; its rows come only from PopulatePaySlip.
	/// </summary>
	public void OnPayCheckPressed () {
        infoState = InfoPanelState.PAYSLIP;
        ReportBtn.interactable = true;
        payBtn.GetComponent<Image> ().sprite = TabPressedSprite;
		rulesBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		historyBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
		ReportBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		ResultBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;

        gameObject.SetActive (true);
		TabsActivate(false, true, false, false, false, false, false);
	}

	/// <summary>
	/// Returns the response body once the request is done and the text "not loaded" otherwise. The
	/// load coroutines call it only after waiting on isDone, so they always get the body.
	/// </summary>
	private string jsonData(WWW url){
		if (url.isDone) {
			return url.text;
		} else
			return "not loaded";
	}

	/// <summary>
	/// Coroutine behind the history tab. It waits for the request, replaces gameHistory with one
	/// page of records, derives totalPages and sets the page buttons. It then re-enables the view
	/// button and rebuilds the rows through PrepareGameHistory. A parse or cast failure ends the
	/// coroutine where it happens, leaving the blocker shown and the view button disabled.
	/// </summary>
	IEnumerator loadData(WWW url) {
		Debug.Log(url.url);

		while (!url.isDone) {
			yield return null;
		}

        jsonData_S = jsonData(url);

        JsonData json = JsonMapper.ToObject(jsonData_S);

        // The list is cleared before the rows are read, so this page replaces whatever records
        // were there, including those loaded by the unclaimed or summary tab.
        GameController.Instance.gameHistory.Clear ();
        totalCurrentEntry = 0;

        JsonData gameHistory = json["data"];

        int totalEntrys = (int)json["totalCount"];

        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");

        // The page count is the ceiling of totalCount / 100, the server's page size. For 250 the
        // loop takes 100 twice and leaves 50, giving 3. For exactly 200 the loop stops at 100 and
        // the remainder adds one page, giving 2. For 0 no page is counted.
        while (totalEntrys > 100)
		{
			totalPages += 1;
			totalEntrys -= 100;
		}
		
		if (totalEntrys > 0)
		{
			totalPages += 1;	
		}

		// LitJson's explicit casts need the stored JSON type. ticketId, playedChips and the other
		// int fields must be integers. winChips, startChips and endChips must be doubles and are
		// truncated, so 12.7 becomes 12. A wrong type in either direction throws
		// InvalidCastException.
		for (int count = 0; count < gameHistory.Count; count++) {
			int tId = (int)gameHistory[count]["ticketId"];
			int pCs = (int)gameHistory[count]["playedChips"];
			int wCs = (int)(double)gameHistory[count]["winChips"];
			bool claimedd = (bool)gameHistory[count]["claimed"];
			int gameIdd = (int)gameHistory[count]["gameId"];
			double comm = (double)gameHistory[count]["stokezPoints"];
			string LN = (string)gameHistory[count]["luckyNo"];
			int PSV = (int)gameHistory[count]["bonusSpinVal"];
			string drawTime = (string)gameHistory[count]["spinTime"];
            string ticketTime = (string)gameHistory[count]["ticketTime"];
            bool canceled = (bool)gameHistory[count]["cancelled"];
            bool hasBonus = (bool)gameHistory[count]["bonusSpin"];
            int sPoint = (int)(double)gameHistory[count]["startChips"];
            int ePoint = (int)(double)gameHistory[count]["endChips"];

            List<Bets> single = new List<Bets>();
			List<Bets> doublee = new List<Bets>();
			List<Bets> triple = new List<Bets>();

			string game = gameIdd.ToString ();
			// Bets are split by seat code length: 1 goes to single, 2 to double and 3 to triple.
			// Any other length is left out of the record.
			for (int i = 0; i < gameHistory[count]["bets"].Count; i++) {
				
				string seatNo_ = (string)gameHistory[count]["bets"] [i] ["seatNo"];
				int chips_ = (int)gameHistory[count]["bets"] [i] ["chips"];
				double prize_ = (double)gameHistory[count]["bets"] [i] ["prize"];

				Bets newBet = new Bets (seatNo_, chips_, prize_);
				if (seatNo_.Length == 1) {
					single.Add (newBet);
				} else if (seatNo_.Length == 2) {
					doublee.Add (newBet);
				} else if (seatNo_.Length == 3) {
					triple.Add (newBet);
				}
			}

            // AB1 sorts single bets by their first character only. Every other case, and the
            // double and triple lists, compare whole strings, so "09" sorts before "12".
            switch (UIManager.Instance.gameType)
            {
                case GameType.AB1:
                    single.Sort(delegate (Bets x, Bets y) { return  x.seatNo.Substring(0, 1).CompareTo(y.seatNo.Substring(0, 1)); });
                    doublee.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                    triple.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                    break;
                default:
                    single.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                    doublee.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                    triple.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                    break;
            }
            

			List<GroupBets> groupBs = new List<GroupBets> ();
			// Group bets keep the server's order here. DetailsPressed sorts them by game type when
			// the history detail view opens.
			for (int i = 0; i < gameHistory[count]["groupBets"].Count; i++) {
				string group_ = (string)gameHistory[count]["groupBets"] [i] ["group"];
				string seatNo_ = (string)gameHistory[count]["groupBets"] [i] ["seatNo"];
				int chips_ = (int)gameHistory[count]["groupBets"] [i] ["chips"];
				double prize_ = (double)gameHistory[count]["groupBets"] [i] ["prize"];

				GroupBets gBets = new GroupBets (group_, seatNo_, chips_, prize_);
				groupBs.Add (gBets);
			}


            // Argument order must match the GameHistory constructor. LoadSummaryData uses a longer
            // overload that adds device type, timer type and game name.
            GameHistory game_H = new GameHistory(game,
				pCs, 
				wCs, 
				claimedd, 
				tId, 
				single, 
				doublee, 
				triple, 
				LN, 
				PSV, 
				drawTime, 
				ticketTime,
				canceled,
				comm,
				groupBs,
				hasBonus,
                sPoint,
                ePoint);


			GameController.Instance.gameHistory.Add (game_H);
		}

        // Page button state: first of several pages enables next only; a single page enables
        // neither; the last of several enables previous only; a middle page enables both. With no
        // record both stay off.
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
            historyPageControl.pageNumberTxt.text = "0";
        }


        historyPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        historyPageControl.blocker.SetActive(false);



        // Re-enabled here, after every record has parsed, then the rows are built.
        historyViewButton.interactable = true;

        // Rebuilding last means the footer totals and the loading overlay come from the new list.
        PrepareGameHistory ();
    }

    /// <summary>
    /// Same parsing and paging as loadData, feeding the unclaimed list instead. It also replaces
    /// the shared gameHistory list, so the detail view and ticket actions then work on the
    /// unclaimed records.
    /// </summary>
    IEnumerator loadUnclaimedData(WWW url)
    {
        Debug.Log(url.url);

        while (!url.isDone)
        {
            yield return null;
        }

        jsonData_S = jsonData(url);

        JsonData json = JsonMapper.ToObject(jsonData_S);

        GameController.Instance.gameHistory.Clear();
        totalCurrentEntry = 0;

        JsonData gameHistory = json["data"];

        int totalEntrys = (int)json["totalCount"];

        totalPages = 0;
        Debug.Log(totalEntrys + " total entrys");

        while (totalEntrys > 100)
        {
            totalPages += 1;
            totalEntrys -= 100;
        }

        if (totalEntrys > 0)
        {
            totalPages += 1;
        }
        
        for (int count = 0; count < gameHistory.Count; count++)
        {
            int tId = (int)gameHistory[count]["ticketId"];
            int pCs = (int)gameHistory[count]["playedChips"];
            int wCs = (int)(double)gameHistory[count]["winChips"];
            bool claimedd = (bool)gameHistory[count]["claimed"];
            int gameIdd = (int)gameHistory[count]["gameId"];
            double comm = (double)gameHistory[count]["stokezPoints"];
            string LN = (string)gameHistory[count]["luckyNo"];
            int PSV = (int)gameHistory[count]["bonusSpinVal"];
            string drawTime = (string)gameHistory[count]["spinTime"];
            string ticketTime = (string)gameHistory[count]["ticketTime"];
            bool canceled = (bool)gameHistory[count]["cancelled"];
            bool hasBonus = (bool)gameHistory[count]["bonusSpin"];
            int sPoint = (int)(double)gameHistory[count]["startChips"];
            int ePoint = (int)(double)gameHistory[count]["endChips"];

            List<Bets> single = new List<Bets>();
            List<Bets> doublee = new List<Bets>();
            List<Bets> triple = new List<Bets>();

            string game = gameIdd.ToString();
            for (int i = 0; i < gameHistory[count]["bets"].Count; i++)
            {

                string seatNo_ = (string)gameHistory[count]["bets"][i]["seatNo"];
                int chips_ = (int)gameHistory[count]["bets"][i]["chips"];
                double prize_ = (double)gameHistory[count]["bets"][i]["prize"];

                Bets newBet = new Bets(seatNo_, chips_, prize_);
                if (seatNo_.Length == 1)
                {
                    single.Add(newBet);
                }
                else if (seatNo_.Length == 2)
                {
                    doublee.Add(newBet);
                }
                else if (seatNo_.Length == 3)
                {
                    triple.Add(newBet);
                }
            }

            // Only the single-bet sort depends on the game type here. Doubles and triples are
            // sorted by whole code for every type, which matches what loadData does.
            switch (UIManager.Instance.gameType)
            {
                case GameType.AB1:
                    single.Sort(delegate (Bets x, Bets y) { return x.seatNo.Substring(0, 1).CompareTo(y.seatNo.Substring(0, 1)); });
                    break;
                default:
                    single.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                    break;
            }

            doublee.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
            triple.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });

            List<GroupBets> groupBs = new List<GroupBets>();
            for (int i = 0; i < gameHistory[count]["groupBets"].Count; i++)
            {
                string group_ = (string)gameHistory[count]["groupBets"][i]["group"];
                string seatNo_ = (string)gameHistory[count]["groupBets"][i]["seatNo"];
                int chips_ = (int)gameHistory[count]["groupBets"][i]["chips"];
                double prize_ = (double)gameHistory[count]["groupBets"][i]["prize"];

                GroupBets gBets = new GroupBets(group_, seatNo_, chips_, prize_);
                groupBs.Add(gBets);
            }

            GameHistory game_H = new GameHistory(game,
                pCs,
                wCs,
                claimedd,
                tId,
                single,
                doublee,
                triple,
                LN,
                PSV,
                drawTime,
                ticketTime, 
                canceled,
                comm,
                groupBs,
                hasBonus,
                sPoint, 
                ePoint);


            GameController.Instance.gameHistory.Add(game_H);
        }

        if (GameController.Instance.gameHistory.Count > 0)
        {
            if (currentpageNumber == 1 && totalPages > 1)
            {
                unclaimedPageControl.decreaseBtn.interactable = false;
                unclaimedPageControl.increaseBtn.interactable = true;
            }
            else if (currentpageNumber == 1 && currentpageNumber == totalPages)
            {
                unclaimedPageControl.decreaseBtn.interactable = false;
                unclaimedPageControl.increaseBtn.interactable = false;
            }
            else if (currentpageNumber == totalPages && currentpageNumber > 1)
            {
                unclaimedPageControl.decreaseBtn.interactable = true;
                unclaimedPageControl.increaseBtn.interactable = false;
            }
            else
            {
                unclaimedPageControl.decreaseBtn.interactable = true;
                unclaimedPageControl.increaseBtn.interactable = true;
            }
        }
        else
        {
            unclaimedPageControl.decreaseBtn.interactable = false;
            unclaimedPageControl.increaseBtn.interactable = false;
            unclaimedPageControl.pageNumberTxt.text = "0";
        }


        unclaimedPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        unclaimedPageControl.blocker.SetActive(false);



        unclaimedViewButton.interactable = true;

        PrepareUnclaimTickets();
    }

    #endregion

    #region UnclaimedTicket Tab

    /// <summary>
    /// Opens the unclaimed tab and loads page 1. With useDate false the range is today only. With
    /// useDate true it comes from the unclaimed calendars, and an empty date on either side falls
    /// back to today. RefreshInfoPanel passes its own flag through.
    /// </summary>
    public void OnUnclaimedPressed(bool useDate = false)
    {
        ClearGameHistory(unclaimedCont);

        infoState = InfoPanelState.UNCLAIM;

        // Both calendars are reset here, before the useDate branch below reads their dates.
        unclaimed0.Reset();
        unclaimed1.Reset();

        ReportBtn.interactable = true;
        unclaimedViewButton.interactable = false;

        DateTime epoch = new DateTime(1970, 1, 1);

        DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan sinceEpoch = now - epoch;

        // The toggles are set from the saved print flags each time this tab opens.
        if (UIManager.Instance.claimPrint)
        {unclaimClaimPrintT.isOn = true;}
        else
        {unclaimClaimPrintT.isOn = false;}

        if (UIManager.Instance.cancelPrint)
        {unclaimCancelPrintT.isOn = true;}
        else
        {unclaimCancelPrintT.isOn = false;}

        // Default range: from and to are both today's day stamp, so only today's tickets are asked
        // for.
        string fromDateIn = sinceEpoch.TotalMilliseconds.ToString("####");
        string toDateIn = sinceEpoch.TotalMilliseconds.ToString("####");

        if (useDate)
        {
            fromDateIn = unclaimed0.date;
            toDateIn = unclaimed1.date;
        }
        
        if (fromDateIn == string.Empty)
        {
            fromDateIn = sinceEpoch.TotalMilliseconds.ToString("####");
        }

        if (toDateIn == string.Empty)
        {
            toDateIn = sinceEpoch.TotalMilliseconds.ToString("####");
        }

        Debug.Log(fromDateIn + " " + toDateIn);

        // Opening the tab always restarts paging at page 1, offset 0.
        currentOffset = 0;
        currentpageNumber = 1;

        unclaimedLoadingPanel.SetActive(true);

        string t = sinceEpoch.TotalMilliseconds.ToString("####");

        string url = "https://cp.elveren.example/pelnetia/printerGameResultREST/unclaimedList?username=" + GameController.Instance.userName
            + "&game=" + currentGameID
            + "&gametype=" + UIManager.Instance.gameTimerIndex
            + "&fromDate=" + fromDateIn
            + "&toDate=" + toDateIn
            + "&time=" + t
            + "&offset=" + currentOffset;

        WWW request = new WWW(url);
        // Unity cannot start a coroutine on an inactive GameObject, so the panel is activated
        // before StartCoroutine. This lets the panel open straight onto this tab from a hidden
        // state.
        gameObject.SetActive(true);
        StartCoroutine(loadUnclaimedData(request));

        // Only this tab's button shows the pressed sprite.
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabPressedSprite;
        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;

        TabsActivate(false, false, false, false, false, true, false);

    }
    #endregion

    #region GameHistory Tab

    /// <summary>
    /// Opens the history tab and loads page 1, as OnUnclaimedPressed does for its tab, but with the
    /// history calendars, the history toggles and loadData. The calendars are read as they are,
    /// without a reset.
    /// </summary>
    public void OnHistoryPressed(bool useDate = false) {
        ClearGameHistory(gameHistoryCont);

        // Setting isOn raises the toggle's change event only when the value differs. It keeps the
        // toggle in step with showAllHistory, which the list filter reads.
        allHistory.isOn = showAllHistory;

        infoState = InfoPanelState.HISTORY;
        ReportBtn.interactable = true;
        historyViewButton.interactable = false;

        DateTime epoch = new DateTime(1970, 1, 1);

        DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan sinceEpoch = now - epoch;

        if (UIManager.Instance.claimPrint)
        {claimPrintT.isOn = true;}
        else
        {claimPrintT.isOn = false;}

        if (UIManager.Instance.cancelPrint)
        {cancelPrintT.isOn = true;}
        else
        {cancelPrintT.isOn = false;}

        string fromDateIn = sinceEpoch.TotalMilliseconds.ToString("####");
        string toDateIn = sinceEpoch.TotalMilliseconds.ToString("####");

        if (useDate)
        {
            fromDateIn = gameHistory0.date;
            toDateIn = gameHistory1.date;
        }
        
        if (fromDateIn == string.Empty)
        {
            fromDateIn = sinceEpoch.TotalMilliseconds.ToString("####");
        }

        if (toDateIn == string.Empty)
        {
            toDateIn = sinceEpoch.TotalMilliseconds.ToString("####");
        }

        currentOffset = 0;
        currentpageNumber = 1;

        gameHistoryLoadingPanel.SetActive(true);

        string t = sinceEpoch.TotalMilliseconds.ToString("####");
        

        string url = "https://cp.elveren.example/pelnetia/printerGameResultREST/index?username=" + GameController.Instance.userName
            + "&game=" + currentGameID
            + "&gametype=" + UIManager.Instance.gameTimerIndex
            + "&fromDate=" + fromDateIn
            + "&toDate=" + toDateIn
            + "&time=" + t
            + "&offset=" + currentOffset;

        WWW request = new WWW (url);
		// Activated before the coroutine starts, for the same reason as in OnUnclaimedPressed.
		gameObject.SetActive (true);
		StartCoroutine(loadData (request));

		historyBtn.GetComponent<Image> ().sprite = TabPressedSprite;
		unclaimedBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		payBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		rulesBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		ResultBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		ReportBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;

        TabsActivate(false, false, true, false, false, false, false);
	}

	/// <summary>
	/// Handler for the two view buttons. With true it reloads history for the history calendars'
	/// range; with false it reloads results for the result calendar's day. Both restart at page 1
	/// and hide child 0 of each calendar used before querying.
	/// </summary>
	public void viewResultPressed (bool history) {
		currentOffset = 0;
		currentpageNumber = 1;

		if (history) {
			gameHistoryLoadingPanel.SetActive (true);
			historyViewButton.interactable = false;

			gameHistory0.transform.GetChild(0).gameObject.SetActive(false);
			gameHistory1.transform.GetChild(0).gameObject.SetActive(false);

			// The calendar dates are sent as they are; unlike OnHistoryPressed there is no
			// fallback to today for an empty date.
			string fromDateIn = gameHistory0.date;
			string toDateIn = gameHistory1.date;
			
			DateTime epoch = new DateTime (1970, 1, 1);
			
			DateTime now = new DateTime (DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
			TimeSpan sinceEpoch = now - epoch;

			string t = sinceEpoch.TotalMilliseconds.ToString ("####");

			string url = "https://cp.elveren.example/pelnetia/printerGameResultREST/index?username=" + GameController.Instance.userName 
				+ "&game=" + currentGameID 
				+ "&gametype=" + UIManager.Instance.gameTimerIndex
				+ "&fromDate=" + fromDateIn 
				+ "&toDate=" + toDateIn
				+ "&time=" + t
				+ "&offset=" + currentOffset;

			WWW request = new WWW (url);
			StartCoroutine (loadData (request));

		} else {
			resultViewButton.interactable = false;
			resultLoadingPanel.SetActive (true);

			string resultDate = resultCalendar.date;

			resultCalendar.transform.GetChild(0).gameObject.SetActive(false);

			DateTime epoch = new DateTime (1970, 1, 1);
			DateTime now = new DateTime (DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
			TimeSpan sinceEpoch = now - epoch;

			string t = sinceEpoch.TotalMilliseconds.ToString ("####");

			string url = "https://cp.elveren.example/pelnetia/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName 
				+ "&game=" + currentGameID 
				+ "&gametype=" + UIManager.Instance.gameTimerIndex
				+ "&fromDate=" + resultDate 
				+ "&toDate=" + resultDate
				+ "&time=" + t
				+ "&offset=" + currentOffset;

			WWW request = new WWW (url);
			StartCoroutine (loadResult (request));

		}
	}

	/// <summary>
	/// View handler for the unclaimed tab. It works like the history branch of viewResultPressed,
	/// but with the unclaimed calendars and loadUnclaimedData.
	/// </summary>
	public void ViewUnclaimTicketPressed()
    {
        currentOffset = 0;
        currentpageNumber = 1;
        unclaimedLoadingPanel.SetActive(true);
        unclaimedViewButton.interactable = false;

        unclaimed0.transform.GetChild(0).gameObject.SetActive(false);
        unclaimed1.transform.GetChild(0).gameObject.SetActive(false);

        string fromDateIn = unclaimed0.date;
        string toDateIn = unclaimed1.date;

        DateTime epoch = new DateTime(1970, 1, 1);
        DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

        TimeSpan sinceEpoch = now - epoch;
        string t = sinceEpoch.TotalMilliseconds.ToString("####");

        string url = "https://cp.elveren.example/pelnetia/printerGameResultREST/unclaimedList?username=" + GameController.Instance.userName
            + "&game=" + currentGameID
            + "&gametype=" + UIManager.Instance.gameTimerIndex
            + "&fromDate=" + fromDateIn
            + "&toDate=" + toDateIn
            + "&time=" + t
            + "&offset=" + currentOffset;

        WWW request = new WWW(url);
        StartCoroutine(loadUnclaimedData(request));
    }

	/// <summary>
	/// Loads draw results for one day into resulthistory and rebuilds the result list. Results page
	/// by 100, like history and unclaimed.
	/// </summary>
	IEnumerator loadResult(WWW url){

		// The previous results stay in the list until the new response has arrived.
		while (!url.isDone) {
			yield return null;
		}

		Debug.Log(url.url);

		// Cleared only after the reply is in, just before it is parsed.
		resulthistory.Clear ();

        jsonData_S = jsonData(url);

        JsonData json = JsonMapper.ToObject(jsonData_S);

        totalCurrentEntry = 0;

        JsonData results = json["data"];

        int totalEntrys = (int)json["totalCount"];

        totalPages = 0;

        Debug.Log(totalEntrys + " total entrys");

        while (totalEntrys > 100)
        {
            totalPages += 1;
            totalEntrys -= 100;
        }

        if (totalEntrys > 0)
        {
            totalPages += 1;
        }

        // Each entry needs spinTime and luckyNo as strings and bonusSpinVal as an integer. A wrong
        // type throws and ends the coroutine before the rows and page buttons are updated.
        for (int count = 0; count < results.Count; count++) {
			string drawTime = (string)results[count]["spinTime"];
			string LN = (string)results[count]["luckyNo"];
			
			int PSV = (int)results[count]["bonusSpinVal"];

			ResultHistory result = new ResultHistory (drawTime, LN, PSV);

			resulthistory.Add (result);


		}

		// Rows are rebuilt before the page buttons are set. PopulateResultHistory also hides the
		// result overlay.
		PrepareResultHistory ();

        if (resulthistory.Count > 0)
        {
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
            resultPageControl.pageNumberTxt.text = "0";
        }


        resultPageControl.pageNumberTxt.text = currentpageNumber.ToString();
        resultPageControl.blocker.SetActive(false);


        resultViewButton.interactable = true;
    }

	#endregion
	#region Result Tab

	/// <summary>
	/// Opens the result tab at page 1 after resetting the result calendar. Unlike the view and page
	/// methods, which send the calendar's day, this first query sends no fromDate or toDate.
	/// </summary>
	public void OnResultPressed () {
        infoState = InfoPanelState.RESULT;

        resultCalendar.Reset ();
        ReportBtn.interactable = true;
        resultViewButton.interactable = false;
        resultLoadingPanel.SetActive (true);
        TabsActivate(false, false, false, false, true, false, false);
        
        DateTime epoch = new DateTime (1970, 1, 1);
        DateTime now = new DateTime (DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        TimeSpan sinceEpoch = now - epoch;
        string t = sinceEpoch.TotalMilliseconds.ToString ("####");

        currentOffset = 0;
        currentpageNumber = 1;

        string url = "https://cp.elveren.example/pelnetia/printerGameResultREST/listTodayGames?username=" + GameController.Instance.userName
			+ "&game=" + currentGameID 
            + "&gametype=" + UIManager.Instance.gameTimerIndex
            + "&time=" + t
            + "&offset=" + currentOffset;

		WWW request = new WWW (url);
		StartCoroutine (loadResult (request));

		payBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		rulesBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		historyBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
		ResultBtn.GetComponent<Image> ().sprite = TabPressedSprite;
		ReportBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
	}

	#endregion

	#region Ticket Operations
	/// <summary>
	/// Sends a claim for the selected ticket when it is from a past spin and is a winning,
	/// unclaimed, uncancelled ticket. The local record is not changed here, so the row still reads
	/// PENDING until the list is reloaded.
	/// </summary>
	public void ClaimTicket () {
		if (selectedTicket != string.Empty && selectedTicket != null) {
			GameController gc = GameController.Instance;
			foreach (GameHistory game in gc.gameHistory) {
				// int.Parse of selectedTicket runs for each record and throws on non-numeric text
				// before any request is built.
				if (game.ticketId == int.Parse (selectedTicket)) {
					// Tickets of the spin in progress, whose gameId equals spinID, cannot be
					// claimed; DeleteTicket accepts only those.
					if (game.gameId != gc.spinID) {
						if (game.winChips > 0 && !game.claimed && !game.cancelled) {
							SFSObject o = new SFSObject ();
							o.PutUtfString ("cmd", "claim_ticket");
							// ticket_id is sent as a long, widened from the int ticketId.
							o.PutLong ("ticket_id", game.ticketId);
                            
                            SFSConnect.Instance.SendExtensionRequest("PRINTER_CLAIM_TICKET", o);                    
						} else {
							// The failure message depends on whether a result exists: an empty
							// luckyNo means no result yet, otherwise the ticket is not claimable.
							if (game.luckyNo == string.Empty) {
								UpdateStatusMsg (Constants.NO_RESULT);
							} else { 
								UpdateStatusMsg (Constants.INVALID_CLAIM);
							}
						}

					} else {
						UpdateStatusMsg (Constants.LAST_SPIN_CANT_CLAIM);
					}
				}
			}

		}
	}

    /// <summary>
    /// Ids of the winning, unclaimed, uncancelled tickets in the loaded page, rebuilt on every
    /// AllClaimTicket call.
    /// </summary>
    public List<int> allClaimTickets = new List<int>();

	/// <summary>
	/// Asks the server to claim tickets for the history calendars' date range. The ids collected
	/// from the loaded page are kept in allClaimTickets and logged, but the request carries only
	/// the range. long.Parse throws on an empty or non-numeric date before anything is sent.
	/// </summary>
	public void AllClaimTicket () {
        allClaimTickets.Clear();

        foreach (GameHistory game in GameController.Instance.gameHistory) 
		{
			if (game.winChips > 0 && !game.claimed && !game.cancelled) 
			{
                allClaimTickets.Add(game.ticketId);
            }
		}
        Debug.Log(allClaimTickets.Count + " all claim length");

        long fromDateIN = long.Parse( gameHistory0.date);
		long toDateIN = long.Parse( gameHistory1.date);

		SFSObject o = new SFSObject ();
		o.PutUtfString ("cmd", "claim_today_tickets");
		o.PutLong("from_date", fromDateIN);
		o.PutLong("to_date", toDateIN);
		
		SFSConnect.Instance.SendExtensionRequest ("PRINTER_CLAIM_TODAY_TICKETS", o);
	}

	/// <summary>
	/// Reprints the selected ticket through UIManager's print job, only when printing is on and
	/// records are loaded. Each record with that id is passed with REPRINT and 0 as the last
	/// argument.
	/// </summary>
	public void PrintTicket () {
		if (selectedTicket != string.Empty && selectedTicket != null) {
			if (UIManager.Instance.Print && GameController.Instance.gameHistory.Count > 0) {
				foreach (GameHistory game in GameController.Instance.gameHistory) {
					if (game.ticketId == int.Parse (selectedTicket)) {
						UIManager.Instance.printJob.CreateData (game, PrinterComponents.PrintType.REPRINT, 0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Requests deletion of the selected ticket, allowed only while it belongs to the spin in
	/// progress. One SFSObject is built outside the loop, so with duplicate ids the same keys are
	/// put into it again before each send.
	/// </summary>
	public void DeleteTicket () {
		if (selectedTicket != string.Empty && selectedTicket != null) {
			SFSObject o = new SFSObject ();

			foreach (GameHistory game in GameController.Instance.gameHistory) {
				if (game.ticketId == int.Parse (selectedTicket)) {
					if (game.gameId == GameController.Instance.spinID) {
						o.PutLong ("ticket_id", game.ticketId);
						o.PutUtfString("cmd", "delete");
						SFSConnect.Instance.SendExtensionRequest ("PRINTER_DELETE", o);
					} else {
						UpdateStatusMsg (Constants.TICKET_CANCEL_FAILED);
					}
				}
			}

		}
	}

	private void UpdateStatusMsg (string data) {
	}

	#endregion

	/// <summary>
	/// Gives current's fraction of the min to max range without clamping: 5 in 0..10 gives 0.5 and
	/// 15 gives 1.5. Equal min and max divide by zero, which in float arithmetic gives infinity or
	/// NaN.
	/// </summary>
	public static float Normalize (float current, float min, float max) {
		return (current - min) / (max - min);
	}
	/// <summary>
	/// Opens the panel on a tab chosen by game type and blocks the header buttons until
	/// OnCloseInfoDialog. STW1, STW2 and any type not listed open history. DC1 and the JJ1, SC1,
	/// TWC1, TFC1 and FC1 card types open results. RT1 opens history unfiltered.
	/// </summary>
	public void OnInfoPressed () {
        // Turns show-all off (the toggle's AllHistory listener also clears showAllHistory); RT1
        // turns it back on below.
        allHistory.isOn = false;
        ReportBtn.interactable = true;

        switch (UIManager.Instance.gameType) {
            default:
                // The pay tab sprite is set here, but OnHistoryPressed below sets the sprites
                // again, leaving history shown as pressed.
                payBtn.GetComponent<Image>().sprite = TabPressedSprite;
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;

                // Blocks the header buttons while the panel is open; OnCloseInfoDialog releases
                // them.
                UIManager.Instance.header.GetComponent<Header>().headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false, false, false);
                betDetailsTab.SetActive(false);
                betDetailsUNTab.SetActive(false);
                OnHistoryPressed();
                break;

            case GameType.STW2:
            case GameType.STW1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabPressedSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
                UIManager.Instance.header.GetComponent<Header>().headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);
                TabsActivate(false, false, true, false, false, false, false);
                betDetailsTab.SetActive(false);
                betDetailsUNTab.SetActive(false);
                OnHistoryPressed();
                break;

            case GameType.DC1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
                UIManager.Instance.header.GetComponent<Header>().headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);
                TabsActivate(false, false, false, false, true, false, false);
                betDetailsTab.SetActive(false);
                betDetailsUNTab.SetActive(false);
                OnResultPressed();
                break;

            case GameType.JJ1:
            case GameType.SC1:
            case GameType.TWC1:
            case GameType.TFC1:
            case GameType.FC1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
                UIManager.Instance.header.GetComponent<Header>().headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);
                TabsActivate(false, false, false, false, true, false, false);
                betDetailsTab.SetActive(false);
                betDetailsUNTab.SetActive(false);
                OnResultPressed();
                break;

            case GameType.RT1:
                rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
                historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
                unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
                ReportBtn.GetComponent<Image>().sprite = TabNormalSprite;
                summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;
                UIManager.Instance.header.GetComponent<Header>().headerButtonBlocker.SetActive(true);
                gameObject.SetActive(true);
                TabsActivate(false, false, false, false, true, false, false);
                betDetailsTab.SetActive(false);
                betDetailsUNTab.SetActive(false);
                // OnHistoryPressed copies this flag into the toggle, so the RT1 list opens with
                // every record.
                showAllHistory = true;
                OnHistoryPressed();
                break;
        }
	}

    /// <summary>
    /// Saves the two print flags as 1 or 0 in PlayerPrefs under fixed keys. It then hides the
    /// panel, which runs OnDisable, and releases the header buttons.
    /// </summary>
    public void OnCloseInfoDialog () {

        if (UIManager.Instance.claimPrint)
            PlayerPrefs.SetInt("PJPGDcl", 1);
        else
            PlayerPrefs.SetInt("PJPGDcl", 0);

        if (UIManager.Instance.cancelPrint)
            PlayerPrefs.SetInt("PJPGDccl", 1);
        else
            PlayerPrefs.SetInt("PJPGDccl", 0);


        gameObject.SetActive (false);
		UIManager.Instance.header.GetComponent<Header>().headerButtonBlocker.SetActive(false);
    }

    /// <summary>
    /// Sets each tab object to its flag, and every caller in this class passes exactly one true.
    /// The parameters run rules, pay, history, report, result, unclaim, summary, which is not the
    /// order the objects are set in.
    /// </summary>
    void TabsActivate (bool rules, bool payCheck, bool history, bool report, bool result, bool unclaim, bool summ) {
		summaryTab.SetActive(summ);
		rulesTab.SetActive (rules);
		payCheckTab.SetActive (payCheck);
		historyTab.SetActive (history);
        unclaimTab.SetActive(unclaim);
		ResultTab.SetActive (result);
		reportTab.SetActive (report);
	}

	/// <summary>
	/// Destroys every row under the container's grandchild at 0,0. Destroy takes effect at the end
	/// of the frame, so iterating the transform while destroying works, and the old rows still
	/// exist for the rest of this frame.
	/// </summary>
	private void ClearPayslip (GameObject payslipContainer) {

		foreach (Transform child in payslipContainer.transform.GetChild(0).GetChild(0)) {
			Destroy (child.gameObject);
		}
	}

	#region ResultHistory
	void PrepareResultHistory () {
		ClearResultHistory (resultCont);
		PopulateResultHistory (resulthistory);
	}

	private void ClearResultHistory (GameObject resultContainer) {
		foreach (Transform child in resultContainer.transform.GetChild(0).GetChild(0)) {
			Destroy (child.gameObject);
		}
	}


	#endregion

	#region GameHistory
	/// <summary>
	/// Clears and then populates, so each load replaces the rows instead of appending.
	/// </summary>
	void PrepareGameHistory () {
		ClearGameHistory (gameHistoryCont);
		PopulateGameHistory (GameController.Instance.gameHistory);
	}

    void PrepareUnclaimTickets()
    {
        ClearGameHistory(unclaimedCont);
        PopulateUnclaimTickets(GameController.Instance.gameHistory);
    }

	/// <summary>
	/// Shared by the history, unclaimed and summary lists and both detail views, which all use the
	/// same grandchild layout.
	/// </summary>
	private void ClearGameHistory (GameObject gameHistoryContainer) {
		foreach (Transform child in gameHistoryContainer.transform.GetChild(0).GetChild(0)) {
			Destroy (child.gameObject);
		}
    }
    #endregion

    /// <summary>
    /// Opens the bet detail view for selectedTicket, one row per single, double, triple and group
    /// bet. The record is the last gameHistory entry with that id. int.Parse runs before the try,
    /// so an empty selection throws out of the method. A missing record throws inside the try,
    /// where it is logged and leaves an empty view.
    /// </summary>
    public void DetailsPressed()
    {
        switch (infoState)
        {
            case InfoPanelState.HISTORY:
                betDetailsTab.SetActive(true);
                ClearGameHistory(betDetailsConstant);
                GameHistory history = null;
                foreach (GameHistory gameIt in GameController.Instance.gameHistory)
                {
                    if (gameIt.ticketId == int.Parse(selectedTicket))
                    {
                        history = gameIt;
                    }
                }
                int i = 0;
                // Keeps the content width and gives each row the prefab height plus 10, matching
                // the pitch used when rows are placed.
                Vector2 BDItemSize = new Vector2(betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, BetDetailsItem.GetComponent<RectTransform>().sizeDelta.y + 10f);
                List<GameObject> childrens = new List<GameObject>();
                // Content goes back to its top position before new rows are added.
                betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);

                try
                {
                    foreach (Bets IndvBet in history.BetS)
                    {
                        GameObject currentBD = Instantiate(BetDetailsItem);
                        currentBD.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                        string betCatText = string.Empty;
                        if (IndvBet.seatNo.Length == 1) { betCatText = "Single : "; }
                        else if (IndvBet.seatNo.Length == 2) { betCatText = "Double : "; }
                        else if (IndvBet.seatNo.Length == 3) { betCatText = "Triple :"; }
                        currentBD.transform.GetChild(1).GetComponent<Text>().text = IndvBet.chips.ToString();
                        currentBD.transform.GetChild(2).GetComponent<Text>().text = IndvBet.prize.ToString();
                        currentBD.name = IndvBet.seatNo + "D";
                        childrens.Add(currentBD);
                        currentBD.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                        // Rows go down from y -20 in steps of row height plus 10. With a 50-high
                        // prefab, rows 0, 1 and 2 sit at -20, -80 and -140, all at x 322.
                        currentBD.transform.localPosition = new Vector3(322f, -(i * currentBD.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
                        i++;
                        // The label is set after placement. LC12_2 swaps it for the
                        // resultImagesRashi image at seat n minus one, so seat "3" uses index 2.
                        // ABC_C1 labels seat "0" ANDAR and any other seat BAHAR.
                        switch (UIManager.Instance.gameType)
                        {
                            default:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = betCatText + IndvBet.seatNo;
                                break;
                            case GameType.LC12_2:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                currentBD.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                currentBD.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(IndvBet.seatNo) - 1];
                                break;
                            case GameType.ABC_C1:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = IndvBet.seatNo == "0" ? "ANDAR" : "BAHAR";
                                break;
                        }
                    }
                    foreach (Bets IndvBet in history.BetD)
                    {
                        GameObject currentBD = Instantiate(BetDetailsItem);
                        currentBD.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                        string betCatText = string.Empty;
                        if (IndvBet.seatNo.Length == 1) { betCatText = "Single : "; }
                        else if (IndvBet.seatNo.Length == 2)
                        {
                            // Two-character seats starting with A or B are labelled Andar or
                            // Bahar; other doubles are labelled Double.
                            if (IndvBet.seatNo.Substring(0, 1) == "A")
                            {
                                betCatText = "Andar : ";
                            }
                            else if (IndvBet.seatNo.Substring(0, 1) == "B")
                            {
                                betCatText = "Bahar : ";
                            }
                            else
                            {
                                betCatText = "Double : ";
                            }
                        }
                        else if (IndvBet.seatNo.Length == 3) { betCatText = "Triple :"; }
                        switch (UIManager.Instance.gameType)
                        {
                            default:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = betCatText + IndvBet.seatNo;
                                break;
                            case GameType.LC12_2:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                currentBD.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                currentBD.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(IndvBet.seatNo) - 1];
                                break;
                        }
                        currentBD.transform.GetChild(1).GetComponent<Text>().text = IndvBet.chips.ToString();
                        currentBD.transform.GetChild(2).GetComponent<Text>().text = IndvBet.prize.ToString();
                        currentBD.name = IndvBet.seatNo + "D";
                        childrens.Add(currentBD);
                        currentBD.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                        currentBD.transform.localPosition = new Vector3(322f, -(i * currentBD.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
                        i++;
                        switch (UIManager.Instance.gameType)
                        {
                            case GameType.LC12_2:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                currentBD.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                currentBD.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(IndvBet.seatNo) - 1];
                                continue;
                            default:
                                continue;
                        }
                    }
                    foreach (Bets IndvBet in history.BetT)
                    {
                        GameObject currentBD = Instantiate(BetDetailsItem);
                        currentBD.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                        string betCatText = string.Empty;
                        if (IndvBet.seatNo.Length == 1) { betCatText = "Single : "; }
                        else if (IndvBet.seatNo.Length == 2) { betCatText = "Double : "; }
                        else if (IndvBet.seatNo.Length == 3) { betCatText = "Triple :"; }
                        currentBD.transform.GetChild(0).GetComponent<Text>().text = betCatText + IndvBet.seatNo;
                        currentBD.transform.GetChild(1).GetComponent<Text>().text = IndvBet.chips.ToString();
                        currentBD.transform.GetChild(2).GetComponent<Text>().text = IndvBet.prize.ToString();
                        currentBD.name = IndvBet.seatNo + "D";
                        childrens.Add(currentBD);
                        currentBD.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                        currentBD.transform.localPosition = new Vector3(322f, -(i * currentBD.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
                        i++;
                    }
                    // The sort reorders history.GroupBs in place, so the stored record keeps this
                    // order. SC1 and JJ1 sort by first character and TWC1 and TFC1 by second. FC1
                    // sorts by the integer after the first character, so a seat ending in 3 comes
                    // before one ending in 12.
                    switch (UIManager.Instance.gameType)
                    {
                        case GameType.SC1: case GameType.JJ1:
                            history.GroupBs.Sort(delegate (GroupBets x, GroupBets y) { return x.seatNo.Substring(0, 1).CompareTo(y.seatNo.Substring(0, 1)); });
                            break;
                        case GameType.TWC1: case GameType.TFC1:
                            history.GroupBs.Sort(delegate (GroupBets x, GroupBets y) { return x.seatNo.Substring(1, 1).CompareTo(y.seatNo.Substring(1, 1)); });
                            break;
                        case GameType.FC1:
                            history.GroupBs.Sort(delegate (GroupBets x, GroupBets y) { return int.Parse(x.seatNo.Substring(1, x.seatNo.Length-1)).CompareTo(int.Parse(y.seatNo.Substring(1, y.seatNo.Length - 1))); });
                            break;
                    }
                    foreach (GroupBets IndvBet in history.GroupBs)
                    {
                        GameObject currentBD = Instantiate(BetDetailsItem);
                        currentBD.transform.SetParent(betDetailsConstant.transform.GetChild(0).GetChild(0), false);
                        // Label per game type: card types show a decoded sprite, RT1 and RT2 a
                        // roulette group name, and ABC1 a name found from the scene's group
                        // buttons. TC1 and unlisted types keep the prefab's label text.
                        switch (UIManager.Instance.gameType)
                        {
                            case GameType.SC1: case GameType.JJ1:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                currentBD.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                currentBD.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = JJResultProcess(IndvBet.seatNo);
                                break;
                            case GameType.TWC1: case GameType.TFC1:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                currentBD.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                currentBD.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(IndvBet.seatNo);
                                break;
                            case GameType.FC1:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                currentBD.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                currentBD.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(IndvBet.seatNo);
                                break;
                            case GameType.RT1: case GameType.RT2:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = RouletteGroupsName(IndvBet.groupID, IndvBet.seatNo);
                                break;
                            case GameType.ABC1:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = ABCResultProcessC(IndvBet.seatNo, IndvBet.groupID);
                                break;
                            case GameType.TC1:
                                break;
                        }
                        currentBD.transform.GetChild(1).GetComponent<Text>().text = IndvBet.chips.ToString();
                        currentBD.transform.GetChild(2).GetComponent<Text>().text = IndvBet.prize.ToString();
                        currentBD.name = IndvBet.seatNo + "D";
                        childrens.Add(currentBD);
                        currentBD.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                        currentBD.transform.localPosition = new Vector3(322f, -(i * currentBD.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
                        i++;
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                }
                
                // Height is the rows built times the row pitch, so after an exception only the
                // rows made before it are counted.
                betDetailsConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(BDItemSize.x, childrens.Count * BDItemSize.y);
                break;
            // Same as the history branch but in the unclaimed detail container. Group bets are not
            // re-sorted here, and RT1, RT2 and ABC1 hide the label image.
            case InfoPanelState.UNCLAIM:
                betDetailsUNTab.SetActive(true);
                ClearGameHistory(betDetailsUNConstant);
                history = null;
                foreach (GameHistory gameIt in GameController.Instance.gameHistory)
                {
                    if (gameIt.ticketId == int.Parse(selectedTicket))
                    {
                        history = gameIt;
                    }
                }
                i = 0;
                BDItemSize = new Vector2(betDetailsUNConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, BetDetailsItem.GetComponent<RectTransform>().sizeDelta.y + 10f);
                childrens = new List<GameObject>();
                betDetailsUNConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);

                try
                {
                    foreach (Bets IndvBet in history.BetS)
                    {
                        GameObject currentBD = Instantiate(BetDetailsItem);
                        currentBD.transform.SetParent(betDetailsUNConstant.transform.GetChild(0).GetChild(0), false);
                        string betCatText = string.Empty;
                        if (IndvBet.seatNo.Length == 1) { betCatText = "Single : "; }
                        else if (IndvBet.seatNo.Length == 2) { betCatText = "Double : "; }
                        else if (IndvBet.seatNo.Length == 3) { betCatText = "Triple :"; }
                        currentBD.transform.GetChild(1).GetComponent<Text>().text = IndvBet.chips.ToString();
                        currentBD.transform.GetChild(2).GetComponent<Text>().text = IndvBet.prize.ToString();
                        currentBD.name = IndvBet.seatNo + "D";
                        childrens.Add(currentBD);
                        currentBD.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                        currentBD.transform.localPosition = new Vector3(322f, -(i * currentBD.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
                        i++;
                        switch (UIManager.Instance.gameType)
                        {
                            default:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = betCatText + IndvBet.seatNo;
                                break;
                            case GameType.LC12_2:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                currentBD.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                currentBD.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(IndvBet.seatNo) - 1];
                                break;
                            case GameType.ABC_C1:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = IndvBet.seatNo == "0" ? "ANDAR" : "BAHAR";
                                break;
                        }
                    }
                    foreach (Bets IndvBet in history.BetD)
                    {
                        GameObject currentBD = Instantiate(BetDetailsItem);
                        currentBD.transform.SetParent(betDetailsUNConstant.transform.GetChild(0).GetChild(0), false);
                        string betCatText = string.Empty;
                        if (IndvBet.seatNo.Length == 1) { betCatText = "Single : "; }
                        else if (IndvBet.seatNo.Length == 2) { betCatText = "Double : "; }
                        else if (IndvBet.seatNo.Length == 3) { betCatText = "Triple :"; }
                        currentBD.transform.GetChild(0).GetComponent<Text>().text = betCatText + IndvBet.seatNo;
                        currentBD.transform.GetChild(1).GetComponent<Text>().text = IndvBet.chips.ToString();
                        currentBD.transform.GetChild(2).GetComponent<Text>().text = IndvBet.prize.ToString();
                        currentBD.name = IndvBet.seatNo + "D";
                        childrens.Add(currentBD);
                        currentBD.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                        currentBD.transform.localPosition = new Vector3(322f, -(i * currentBD.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
                        i++;
                        switch (UIManager.Instance.gameType)
                        {
                            case GameType.LC12_2:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                currentBD.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                currentBD.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(IndvBet.seatNo) - 1];
                                continue;
                            default:
                                continue;
                        }
                    }
                    foreach (Bets IndvBet in history.BetT)
                    {
                        GameObject currentBD = Instantiate(BetDetailsItem);
                        currentBD.transform.SetParent(betDetailsUNConstant.transform.GetChild(0).GetChild(0), false);
                        string betCatText = string.Empty;
                        if (IndvBet.seatNo.Length == 1) { betCatText = "Single : "; }
                        else if (IndvBet.seatNo.Length == 2) { betCatText = "Double : "; }
                        else if (IndvBet.seatNo.Length == 3) { betCatText = "Triple :"; }
                        currentBD.transform.GetChild(0).GetComponent<Text>().text = betCatText + IndvBet.seatNo;
                        currentBD.transform.GetChild(1).GetComponent<Text>().text = IndvBet.chips.ToString();
                        currentBD.transform.GetChild(2).GetComponent<Text>().text = IndvBet.prize.ToString();
                        currentBD.name = IndvBet.seatNo + "D";
                        childrens.Add(currentBD);
                        currentBD.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                        currentBD.transform.localPosition = new Vector3(322f, -(i * currentBD.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
                        i++;
                    }
                    foreach (GroupBets IndvBet in history.GroupBs)
                    {
                        GameObject currentBD = Instantiate(BetDetailsItem);
                        currentBD.transform.SetParent(betDetailsUNConstant.transform.GetChild(0).GetChild(0), false);
                        switch (UIManager.Instance.gameType)
                        {
                            case GameType.SC1:
                            case GameType.JJ1:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                currentBD.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                currentBD.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = JJResultProcess(IndvBet.seatNo);
                                break;
                            case GameType.TWC1:
                            case GameType.TFC1:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                currentBD.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                currentBD.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(IndvBet.seatNo);
                                break;
                            case GameType.FC1:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                currentBD.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
                                currentBD.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(IndvBet.seatNo);
                                break;
                            case GameType.RT1:
                            case GameType.RT2:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                currentBD.transform.GetChild(0).GetChild(0).gameObject.SetActive(false); 
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = RouletteGroupsName(IndvBet.groupID, IndvBet.seatNo);
                                break;
                            case GameType.ABC1:
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                                currentBD.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
                                currentBD.transform.GetChild(0).GetComponent<Text>().text = ABCResultProcessC(IndvBet.seatNo, IndvBet.groupID);
                                break;
                            case GameType.TC1:
                                break;
                        }
                        currentBD.transform.GetChild(1).GetComponent<Text>().text = IndvBet.chips.ToString();
                        currentBD.transform.GetChild(2).GetComponent<Text>().text = IndvBet.prize.ToString();
                        currentBD.name = IndvBet.seatNo + "D";
                        childrens.Add(currentBD);
                        currentBD.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                        currentBD.transform.localPosition = new Vector3(322f, -(i * currentBD.GetComponent<RectTransform>().sizeDelta.y + i * 10 + 20), 0f);
                        i++;
                    }
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                }

                betDetailsUNConstant.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(BDItemSize.x, childrens.Count * BDItemSize.y);
                break;
        }
    }

    /// <summary>
    /// Lays pay slip slots in one horizontal row of the container chosen by section: 1 single, 2
    /// double, 3 triple. Content width is 89 per slot and height 69. Any other section leaves item
    /// null, so the first slot throws.
    /// </summary>
    public void PopulatePaySlip(List<PayslipSlot> payslipSlots, int section)
    {
        int count = 0;
        Vector2 itemSize = new Vector2(89f, 69f);

        switch (section)
        {
            case 1:
                singlePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(itemSize.x * payslipSlots.Count, itemSize.y);
                break;
            case 2:
                doublePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(itemSize.x * payslipSlots.Count, itemSize.y);
                break;
            case 3:
                triplePaySlipCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(itemSize.x * payslipSlots.Count, itemSize.y);
                break;
        }

        foreach (PayslipSlot slot in payslipSlots)
        {
            GameObject item = null;
            switch (section)
            {
                case 1:
                    item = Instantiate(paySlipSlotPrefab);
                    item.transform.SetParent(singlePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
                case 2:
                    item = Instantiate(paySlipSlotPrefab);
                    item.transform.SetParent(doublePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
                case 3:
                    item = Instantiate(paySlipSlotPrefab);
                    item.transform.SetParent(triplePaySlipCont.transform.GetChild(0).GetChild(0), false);
                    break;
            }

            item.transform.Find("NumberTxt").GetComponent<Text>().text = slot.seat;
            item.transform.Find("BetTxt").GetComponent<Text>().text = slot.chip.ToString();
            item.transform.Find("PrizeTxt").GetComponent<Text>().text = slot.winPrize.ToString();

            item.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            // x is 20 plus index times (prefab width + 10) at y -50. With an 89-wide prefab, slots
            // sit at 20, 119 and 218.
            item.transform.localPosition = new Vector3(20f + count * item.GetComponent<RectTransform>().sizeDelta.x + count * 10, -50f, 0f);
            count++;
        }
    }

    /// <summary>
    /// Hands loading to the Report component on the report tab, then shows that tab.
    /// </summary>
    public void OnReportPressed()
    {
        infoState = InfoPanelState.REPORT;
        reportTab.GetComponent<Report>().OnReportPressed();

        payBtn.GetComponent<Image>().sprite = TabNormalSprite;
        rulesBtn.GetComponent<Image>().sprite = TabNormalSprite;
        historyBtn.GetComponent<Image>().sprite = TabNormalSprite;
        unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ResultBtn.GetComponent<Image>().sprite = TabNormalSprite;
        ReportBtn.GetComponent<Image>().sprite = TabPressedSprite;
        summaryBtn.GetComponent<Image>().sprite = TabNormalSprite;

        TabsActivate(false, false, false, true, false, false, false);
    }

	/// <summary>
	/// Builds history rows from the loaded page and writes the footer totals. Rows are created and
	/// counted only for records that pass the filter, and totals include only non-cancelled rows
	/// from past spins. The position counter advances only for rows made, so hidden records leave
	/// no gaps.
	/// </summary>
	void PopulateGameHistory (List<GameHistory> gameHistoryList) {
		int count = 0;
		int endPoints = 0;

		playTotal = 0;
		wonTotal = 0;
		endPTotal = 0;
		commTotal = 0;

        // With no records all four actions are disabled. Otherwise claim and cancel keep their
        // state until a row is clicked.
        if (gameHistoryList.Count == 0)
        {
            allClaimButtonGH.interactable = false;
            claimButtonGH.interactable = false;
            detailsButtonGH.interactable = false;
            cancelButtonGH.interactable = false;
        }

        Vector2 AllitemSize = new Vector2(gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70f);
        // Content height is 70 per record in the list.
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(AllitemSize.x, AllitemSize.y * gameHistoryList.Count);
        gameHistoryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);

        GameController gameController = GameController.Instance;

		// Claim-all starts disabled and is turned on by the first PENDING row below.
		allClaimButtonGH.interactable = false;
        detailsButtonGH.interactable = false;
		if (gameHistoryList.Count > 0 ) {
            detailsButtonGH.interactable = true;
		}

		foreach (GameHistory game in gameHistoryList) {

			// && binds tighter than ||. A row shows if it is an uncancelled ticket of the spin in
			// progress, an uncancelled unclaimed winner, or showAllHistory is on. A claimed winner
			// from a past spin appears only with show-all.
			if (game.gameId == GameController.Instance.spinID && !game.cancelled || (!game.claimed && !game.cancelled && game.winChips != 0 || showAllHistory)) {
                GameObject item = Instantiate (gameHistoryPrefab);
				item.transform.SetParent (gameHistoryCont.transform.GetChild(0).GetChild(0), false);

                item.transform.Find ("TicketID").GetComponent<Text> ().text = game.ticketId.ToString();
				item.transform.Find ("startPTxt").GetComponent<Text> ().text = game.startChip.ToString();
				item.transform.Find ("BetTxt").GetComponent<Text> ().text = game.playedChips.ToString();
				item.transform.Find ("GameIdTxt").GetComponent<Text> ().text = game.gameId;

				// Tickets of the spin in progress have no outcome yet, so the won, end and result
				// fields are blanked and only a cancel mark can show.
				if (game.gameId == gameController.spinID) {
                    item.transform.Find ("WonTxt").GetComponent<Text> ().text = string.Empty;
					item.transform.Find ("endPTxt").GetComponent<Text> ().text = string.Empty;
					item.transform.Find ("EndPTxt").GetComponent<Text> ().text = string.Empty;

                    if (game.cancelled) {
                        item.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "CANCELLED";
                        item.transform.Find ("ClaimTxt").GetComponent<Text> ().color = Color.red;
                    } else {
                        item.transform.Find ("ClaimTxt").GetComponent<Text> ().text = string.Empty;    
					}

                    item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                    item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                    item.transform.Find("ResultTxt").GetChild(1).gameObject.SetActive(false);
                    item.transform.Find("DrawTimeTxt").GetComponent<Text>().text = game.DrawTime;
                    
				} else {

                    item.transform.Find ("WonTxt").GetComponent<Text> ().text = game.winChips.ToString();
					item.transform.Find ("endPTxt").GetComponent<Text> ().text = game.endChip.ToString();

                    if (!game.cancelled) {
                        playTotal = playTotal + game.playedChips;
                        commTotal = commTotal + game.comm;
                        item.transform.Find ("CommTxt").GetComponent<Text> ().text = game.comm.ToString();
                    }

                    if (game.winChips > 0 && !game.cancelled) {
						wonTotal = wonTotal + game.winChips;
					}

                    if (!game.cancelled) {
                        // End points are played minus won for this ticket. Played 100 and won 180
                        // give -80, and the footer sums these values.
                        endPoints = game.playedChips - game.winChips;
                        endPTotal = endPTotal + endPoints;
                        item.transform.Find ("EndPTxt").GetComponent<Text> ().text = endPoints.ToString();

                        // Status of an uncancelled past ticket is NO WIN, DONE for claimed, or
                        // PENDING. Cancelled tickets show 0 end points and CANCELLED.
                        if (game.winChips == 0) {
                            item.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                            item.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                        } else if (game.claimed) {
                            item.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                            item.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                        } else {
                            item.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                            item.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                            allClaimButtonGH.interactable = true;
                        }
                    } else {
                        item.transform.Find ("EndPTxt").GetComponent<Text> ().text = "0";
                        item.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "CANCELLED";
                        item.transform.Find ("ClaimTxt").GetComponent<Text> ().color = Color.red;
                    }

                    switch (UIManager.Instance.gameType) {
						default:
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                            item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;

                            // Result suffix is " -N" unless hasBonus is set and bonusSpinVal is
                            // not 1, which gives " -vX". luckyNo "27" with bonus value 3 shows "27
                            // -3X"; with value 1 it shows "27 -N". Card types put a decoded sprite
                            // in child 0 and only the suffix in child 1.
                            if (game.bonusSpinVal == 1) {
                                item.transform.Find("ResultTxt").GetComponent<Text>().text = (game.luckyNo) + " -N";
                            } else if (game.hasBonus) {
                                item.transform.Find("ResultTxt").GetComponent<Text>().text = (game.luckyNo) + " -" + game.bonusSpinVal + "X";
                            } else {
                                item.transform.Find("ResultTxt").GetComponent<Text>().text = (game.luckyNo) + " -N";
                            }
                            break;
                        case GameType.ABC1:
                            item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            item.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(game.luckyNo);

                            if (game.bonusSpinVal == 1) {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            } else if (game.hasBonus) {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + game.bonusSpinVal + "X";
                            } else {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }                            
                            break;
                        case GameType.ABC_C1:
                            item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            item.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(game.luckyNo);

                            if (game.bonusSpinVal == 1) {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            } else if (game.hasBonus) {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + game.bonusSpinVal + "X";
                            } else {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }                            
                            break;
						case GameType.SC1: case GameType.JJ1:
                            item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            item.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(game.luckyNo);

                            if (game.bonusSpinVal == 1) {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            } else if (game.hasBonus) {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + game.bonusSpinVal + "X";
                            } else {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }                            
                            break;
						case GameType.TWC1: case GameType.TFC1:
                            item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            item.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(game.luckyNo);

                            if (game.bonusSpinVal == 1) {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            } else if (game.hasBonus) {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + game.bonusSpinVal + "X";
                            } else {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }                            
                            break;
						case GameType.FC1:
                            item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            item.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(game.luckyNo);

                            if (game.bonusSpinVal == 1) {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            } else if (game.hasBonus) {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + game.bonusSpinVal + "X";
                            } else {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }                            
                            break;
						case GameType.LC12_2:
                            item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            // LC12_2 parses luckyNo as a 1-based index into resultImagesRashi
                            // before the empty-result check below, so here the result must be a
                            // number.
                            item.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(game.luckyNo) - 1];
                            if (game.bonusSpinVal == 1) {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            } else if (game.hasBonus) {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + game.bonusSpinVal + "X";
                            } else {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
					}

					// An empty result replaces the status with UPDATING, whatever the claim state.
					if (game.luckyNo == null || game.luckyNo.Length == 0) {
                        item.transform.Find ("ClaimTxt").GetComponent<Text> ().text = "UPDATING";
					}

                    item.transform.Find("DrawTimeTxt").GetComponent<Text>().text = game.DrawTime;

                }
                item.transform.Find ("TicketTimeTxt").GetComponent<Text> ().text = game.ticketTime;

                item.name = game.ticketId.ToString() + "H";

                // Clicks on the row reach GHClicked through its gameHistoryClicked event. Rows are
                // destroyed on each rebuild, so subscriptions do not pile up.
                item.GetComponent<GameHistoryItem>().gameHistoryClicked += new System.Action<string>(GHClicked);
                item.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                // Rows stack down from y 0 in steps of row height plus 10. With a 60-high prefab
                // they sit at 0, -70 and -140.
                item.transform.localPosition = new Vector3(0f, -(count * item.GetComponent<RectTransform>().sizeDelta.y + count * 10), 0f);
                count++;
            }
		}

        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        commTotalTxt.text = commTotal.ToString();
        gameHistoryLoadingPanel.SetActive(false);

    }

    /// <summary>
    /// Builds rows the same way as PopulateGameHistory, but in the unclaimed container and without
    /// the show-all option. Only uncancelled current-spin tickets and uncancelled unclaimed winners
    /// appear. It writes the same footer texts as the history tab and hides the unclaimed overlay.
    /// </summary>
    void PopulateUnclaimTickets(List<GameHistory> gameHistoryList)
    {
        int count = 0;
        int endPoints = 0;

        playTotal = 0;
        wonTotal = 0;
        endPTotal = 0;
        commTotal = 0;

        if (gameHistoryList.Count == 0)
        {
            allClaimButton_UC_GH.interactable = false;
            claimButton_UC_GH.interactable = false;
            detailsButton_UC_GH.interactable = false;
            cancelButton_UC_GH.interactable = false;
        }

        Vector2 AllitemSize = new Vector2(unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70f);
        unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(AllitemSize.x, AllitemSize.y * gameHistoryList.Count);
        unclaimedCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);

        GameController gameController = GameController.Instance;
        
        if (gameHistoryList.Count > 0)
        {
            detailsButton_UC_GH.interactable = true;
            // Claim-all is enabled whenever any record is loaded, not only when a PENDING row is
            // drawn.
            allClaimButton_UC_GH.interactable = true;
        }

        foreach (GameHistory game in gameHistoryList)
        {

            if (game.gameId == GameController.Instance.spinID && !game.cancelled || (!game.claimed && !game.cancelled && game.winChips != 0 ))
            {
                GameObject item = Instantiate(gameHistoryPrefab);
                item.transform.SetParent(unclaimedCont.transform.GetChild(0).GetChild(0), false);

                item.transform.Find("TicketID").GetComponent<Text>().text = game.ticketId.ToString();
                item.transform.Find("startPTxt").GetComponent<Text>().text = game.startChip.ToString();
                item.transform.Find("BetTxt").GetComponent<Text>().text = game.playedChips.ToString();
                item.transform.Find("GameIdTxt").GetComponent<Text>().text = game.gameId;

                if (game.gameId == gameController.spinID)
                {
                    item.transform.Find("WonTxt").GetComponent<Text>().text = string.Empty;
                    item.transform.Find("endPTxt").GetComponent<Text>().text = string.Empty;
                    item.transform.Find("EndPTxt").GetComponent<Text>().text = string.Empty;

                    if (game.cancelled)
                    {
                        item.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        item.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }
                    else
                    {
                        item.transform.Find("ClaimTxt").GetComponent<Text>().text = string.Empty;
                    }

                    item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                    item.transform.Find("DrawTimeTxt").GetComponent<Text>().text = game.DrawTime;

                }
                else
                {

                    item.transform.Find("WonTxt").GetComponent<Text>().text = game.winChips.ToString();
                    item.transform.Find("endPTxt").GetComponent<Text>().text = game.endChip.ToString();

                    if (!game.cancelled)
                    {
                        playTotal = playTotal + game.playedChips;
                        commTotal = commTotal + game.comm;
                        item.transform.Find("CommTxt").GetComponent<Text>().text = game.comm.ToString();
                    }

                    if (game.winChips > 0 && !game.cancelled)
                    {
                        wonTotal = wonTotal + game.winChips;
                    }

                    if (!game.cancelled)
                    {
                        endPoints = game.playedChips - game.winChips;
                        endPTotal = endPTotal + endPoints;
                        item.transform.Find("EndPTxt").GetComponent<Text>().text = endPoints.ToString();

                        if (game.winChips == 0)
                        {
                            item.transform.Find("ClaimTxt").GetComponent<Text>().text = "NO WIN";
                            item.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.yellow;
                        }
                        else if (game.claimed)
                        {
                            item.transform.Find("ClaimTxt").GetComponent<Text>().text = "DONE";
                            item.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.green;
                        }
                        else
                        {
                            item.transform.Find("ClaimTxt").GetComponent<Text>().text = "PENDING";
                            item.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.blue;
                            allClaimButton_UC_GH.interactable = true;
                        }
                    }
                    else
                    {
                        item.transform.Find("EndPTxt").GetComponent<Text>().text = "0";
                        item.transform.Find("ClaimTxt").GetComponent<Text>().text = "CANCELLED";
                        item.transform.Find("ClaimTxt").GetComponent<Text>().color = Color.red;
                    }

                    switch (UIManager.Instance.gameType)
                    {
                        default:
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(false);
                            item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                            if (game.bonusSpinVal == 1)
                            {
                                item.transform.Find("ResultTxt").GetComponent<Text>().text = (game.luckyNo) + " -N";
                            }
                            else if (game.hasBonus)
                            {
                                item.transform.Find("ResultTxt").GetComponent<Text>().text = (game.luckyNo) + " -" + game.bonusSpinVal + "X";
                            }
                            else
                            {
                                item.transform.Find("ResultTxt").GetComponent<Text>().text = (game.luckyNo) + " -N";
                            }
                            break;
                        case GameType.ABC1:
                            item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            item.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(game.luckyNo);

                            if (game.bonusSpinVal == 1)
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (game.hasBonus)
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + game.bonusSpinVal + "X";
                            }
                            else
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                        case GameType.ABC_C1:
                            item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            item.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(game.luckyNo);

                            if (game.bonusSpinVal == 1)
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (game.hasBonus)
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + game.bonusSpinVal + "X";
                            }
                            else
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                        case GameType.SC1:
                        case GameType.JJ1:
                            item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            item.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(game.luckyNo);

                            if (game.bonusSpinVal == 1)
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (game.hasBonus)
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + game.bonusSpinVal + "X";
                            }
                            else
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                        case GameType.TWC1:
                        case GameType.TFC1:
                            item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            item.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(game.luckyNo);

                            if (game.bonusSpinVal == 1)
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (game.hasBonus)
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + game.bonusSpinVal + "X";
                            }
                            else
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                        case GameType.FC1:
                            item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            item.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(game.luckyNo);

                            if (game.bonusSpinVal == 1)
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (game.hasBonus)
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + game.bonusSpinVal + "X";
                            }
                            else
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                        case GameType.LC12_2:
                            item.transform.Find("ResultTxt").GetComponent<Text>().text = string.Empty;
                            item.transform.Find("ResultTxt").GetChild(0).gameObject.SetActive(true);
                            item.transform.Find("ResultTxt").GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(game.luckyNo) - 1];
                            if (game.bonusSpinVal == 1)
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            else if (game.hasBonus)
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -" + game.bonusSpinVal + "X";
                            }
                            else
                            {
                                item.transform.Find("ResultTxt").transform.GetChild(1).GetComponent<Text>().text = " -N";
                            }
                            break;
                    }

                    if (game.luckyNo == null || game.luckyNo.Length == 0)
                    {
                        item.transform.Find("ClaimTxt").GetComponent<Text>().text = "UPDATING";
                    }

                    item.transform.Find("DrawTimeTxt").GetComponent<Text>().text = game.DrawTime;

                }
                item.transform.Find("TicketTimeTxt").GetComponent<Text>().text = game.ticketTime;

                item.name = game.ticketId.ToString() + "H";

                item.GetComponent<GameHistoryItem>().gameHistoryClicked += new System.Action<string>(GHClicked);
                item.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                item.transform.localPosition = new Vector3(0f, -(count * item.GetComponent<RectTransform>().sizeDelta.y + count * 10), 0f);
                count++;
            }
        }

        playTotalT.text = playTotal.ToString();
        wonTotalT.text = wonTotal.ToString();
        endPTotalT.text = endPTotal.ToString();
        commTotalTxt.text = commTotal.ToString();
        unclaimedLoadingPanel.SetActive(false);

    }

    #region ROULETTE

    /// <summary>
    /// Turns a roulette group id and seat text into a label. R_GRP1 maps seat 37 to "00", column
    /// and row groups keep the seat text, and ranges and colour or parity groups get fixed names.
    /// Any other group maps each comma-separated seat the same way, so "0,37" becomes "0,00".
    /// </summary>
    string RouletteGroupsName(string groupID, string seatNo)
    {
        string group = seatNo;
        string[] data;
        switch (groupID)
        {
            case "R_GRP1":
                group = (seatNo == "37") ? "00" : seatNo;
                break;
            case "R_GRPC12":
                group = seatNo;
                break;
            case "R_GRPR12":
                group = seatNo;
                break;
            case "R_GRP1-18":
                group = "1 - 18";
                break;
            case "R_GRP19-36":
                group = "19 - 36";
                break;
            case "R_GRPR":
                group = "RED";
                break;
            case "R_GRPB":
                group = "BLACK";
                break;
            case "R_GRPO":
                group = "ODD";
                break;
            case "R_GRPE":
                group = "EVEN";
                break;
            default:
                data = seatNo.Split(',');
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] == "37")
                    {
                        data[i] = "00";
                    }
                }
                group = string.Join(",", data);
                break;
        }
        return group;
    }

    #endregion

    #region ABC TEXT PROCESS

    /// <summary>
    /// Returns the first resultImagesAB sprite whose name equals the whole result code. Codes of
    /// two characters or fewer, or codes with no matching name, give null.
    /// </summary>
    Sprite ABC_CResultProcess(string data)
    {
        Sprite newSprite = null;

        if (data != string.Empty)
        {
            if (data.Length > 2)
            {
                foreach (Sprite item in resultImagesAB)
                {
                    if (item.name == data)
                    {
                        newSprite = item;
                        break;
                    }
                }
            }
        }
        return newSprite;
    }

    /// <summary>
    /// Names an ABC1 group bet by searching the active GroupButtonAB objects in the scene. A match
    /// has as many connectButtons as there are comma-separated seats and none outside them. Its bet
    /// type gives the name, and for SINGLE the button name is shown with 1, 11, 12 and 13 as A, J,
    /// Q and K. Later matches overwrite earlier ones. With no match, or no such buttons active, the
    /// result is empty.
    /// </summary>
    string ABCResultProcessC(string data, string groupID)
    {
        string newString = string.Empty;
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
                            switch (item.name)
                            {
                                default: newString = item.name; break;
                                case "1": newString = "A"; break;
                                // Seat 7 and the PERFECT type set a name only for the group ids
                                // tested; otherwise the name keeps any value from an earlier
                                // match.
                                case "7": if (groupID == "AB_GRP4") { newString = "7"; } break;
                                case "11": newString = "J"; break;
                                case "12": newString = "Q"; break;
                                case "13": newString = "K"; break;
                            }
                            break;
                            case GroupButtonAB.GroupBetType.SMALL: newString = "Small"; break;
                            case GroupButtonAB.GroupBetType.PERFECT: if (groupID == "AB_GRPP") { newString = "Perfect"; } break;
                            case GroupButtonAB.GroupBetType.BIG: newString = "Big"; break;
                            case GroupButtonAB.GroupBetType.SPADE: newString = "Spade"; break;
                            case GroupButtonAB.GroupBetType.HEART: newString = "Heart"; break;
                            case GroupButtonAB.GroupBetType.CLUB: newString = "Club"; break;
                            case GroupButtonAB.GroupBetType.DIAMOND: newString = "Diamond"; break;
                            case GroupButtonAB.GroupBetType.RED: newString = "Red"; break;
                            case GroupButtonAB.GroupBetType.BLACK: newString = "Black"; break;
                            case GroupButtonAB.GroupBetType.ANDAR: newString = "Andar"; break;
                            case GroupButtonAB.GroupBetType.BAHAR: newString = "Bahar"; break;
                        }
                    }
                }
            }
        }

        return newString;
    }

    /// <summary>
    /// Formats an Andar Bahar code as card text and side. A first character of 0 means Andar and
    /// anything else Bahar. The rest is a suit digit and rank: two characters, or three when the
    /// code has four. "0212" gives "DQ Andar", and codes shorter than three characters throw.
    /// </summary>
    string ABCResultProcess(string data)
    {
        string newString = string.Empty;

        if (data != string.Empty)
        {
            string side = data.Substring(0, 1) == "0" ? "Andar" : "Bahar";

            string subString = data.Substring(1, 2);
            if (data.Length == 4)
            {
                subString = data.Substring(1, 3);
            }

            string cardFaceValue = ResultProcess52CTxt(subString);

            newString = cardFaceValue + " " + side;
        }

        return newString;
    }

    /// <summary>
    /// Suit digits 0 to 3 become H, S, D and C, and ranks 1 to 13 become A, 2 to 10, J, Q and K, so
    /// "113" gives "SK". Digits outside these add nothing.
    /// </summary>
    string ResultProcess52CTxt(string data)
    {
        string newString = string.Empty;
        string subString = string.Empty;

        string suitVal = data.Substring(0, 1);
        string cardVal = data.Substring(1, 1);
        if (data.Length == 3)
        {
            cardVal = data.Substring(1, 2);
        }

        switch (suitVal)
        {
            case "0": newString = "H"; break;
            case "1": newString = "S"; break;
            case "2": newString = "D"; break;
            case "3": newString = "C"; break;
        }
        switch (cardVal)
        {
            case "1": subString = "A"; break;
            case "2": subString = "2"; break;
            case "3": subString = "3"; break;
            case "4": subString = "4"; break;
            case "5": subString = "5"; break;
            case "6": subString = "6"; break;
            case "7": subString = "7"; break;
            case "8": subString = "8"; break;
            case "9": subString = "9"; break;
            case "10": subString = "10"; break;
            case "11": subString = "J"; break;
            case "12": subString = "Q"; break;
            case "13": subString = "K"; break;
        }

        return newString + subString;
    }

    /// <summary>
    /// Same layout as ABCResultProcess, but the rank is decoded from 0 by ResultProcessABC_CTxt, so
    /// "0212" gives "DK Andar".
    /// </summary>
    string ABC_CResultProcessTxt(string data)
    {
        string newString = string.Empty;

        if (data != string.Empty)
        {
            string side = data.Substring(0, 1) == "0" ? "Andar" : "Bahar";

            string subString = data.Substring(1, 2);
            if (data.Length == 4)
            {
                subString = data.Substring(1, 3);
            }

            string cardFaceValue = ResultProcessABC_CTxt(subString);

            newString = cardFaceValue + " " + side;
        }
        return newString;
    }

    /// <summary>
    /// Same as ResultProcess52CTxt, but ranks count from 0: 0 is A and 12 is K, so "112" gives
    /// "SK".
    /// </summary>
    string ResultProcessABC_CTxt(string data)
    {
        string newString = string.Empty;
        string subString = string.Empty;

        string suitVal = data.Substring(0, 1);
        string cardVal = data.Substring(1, 1);
        if (data.Length == 3)
        {
            cardVal = data.Substring(1, 2);
        }
        
        switch (suitVal)
        {
            case "0": newString = "H"; break;
            case "1": newString = "S"; break;
            case "2": newString = "D"; break;
            case "3": newString = "C"; break;
        }
        switch (cardVal)
        {
            case "0": subString = "A"; break;
            case "1": subString = "2"; break;
            case "2": subString = "3"; break;
            case "3": subString = "4"; break;
            case "4": subString = "5"; break;
            case "5": subString = "6"; break;
            case "6": subString = "7"; break;
            case "7": subString = "8"; break;
            case "8": subString = "9"; break;
            case "9": subString = "10"; break;
            case "10": subString = "J"; break;
            case "11": subString = "Q"; break;
            case "12": subString = "K"; break;
        }
        return newString + subString;
    }

    #endregion

    #region DCTEXTPROCESS

    /// <summary>
    /// Decodes a two-character code whose first character is a rank and second a suit (0 H, 1 S, 2
    /// D, 3 C). The rank is 0 J, 1 Q, 2 K for JJ1 and 0 A, 1 J, 2 Q, 3 K for SC1. Returns the
    /// resultImages sprite named rank then suit, so SC1 "31" gives KS. Other lengths return null,
    /// and other game types leave the rank empty.
    /// </summary>
    Sprite JJResultProcess(string data)
    {
        Sprite newSprite = null;

        if (data.Length == 2)
        {
            string LC = string.Empty;
            string RC = string.Empty;

            switch (UIManager.Instance.gameType)
            {
                case GameType.JJ1:
                    switch (data.Substring(0, 1))
                    {
                        case "0": LC = "J"; break;
                        case "1": LC = "Q"; break;
                        case "2": LC = "K"; break;
                    }
                    break;
                case GameType.SC1:
                    switch (data.Substring(0, 1))
                    {
                        case "0": LC = "A"; break;
                        case "1": LC = "J"; break;
                        case "2": LC = "Q"; break;
                        case "3": LC = "K"; break;
                    }
                    break;
            }

            switch (data.Substring(1, 1))
            {
                case "0": RC = "H"; break;
                case "1": RC = "S"; break;
                case "2": RC = "D"; break;
                case "3": RC = "C"; break;
            }

            foreach (Sprite item in resultImages)
            {
                // No break here, so with duplicate sprite names the last one wins.
                if (item.name == LC + RC) { newSprite = item; }
            }
        }
            
        return newSprite;
    }

    /// <summary>
    /// Same decoding, but with the game type given by the caller, so PopulateSummary can decode
    /// results of games other than the current one.
    /// </summary>
    Sprite JJResultProcess(string data, GameType gType)
    {
        Sprite newSprite = null;

        if (data.Length == 2)
        {
            string LC = string.Empty;
            string RC = string.Empty;

            switch (gType)
            {
                case GameType.JJ1:
                    switch (data.Substring(0, 1))
                    {
                        case "0": LC = "J"; break;
                        case "1": LC = "Q"; break;
                        case "2": LC = "K"; break;
                    }
                    break;
                case GameType.SC1:
                    switch (data.Substring(0, 1))
                    {
                        case "0": LC = "A"; break;
                        case "1": LC = "J"; break;
                        case "2": LC = "Q"; break;
                        case "3": LC = "K"; break;
                    }
                    break;
            }

            switch (data.Substring(1, 1))
            {
                case "0": RC = "H"; break;
                case "1": RC = "S"; break;
                case "2": RC = "D"; break;
                case "3": RC = "C"; break;
            }

            foreach (Sprite item in resultImages)
            {
                if (item.name == LC + RC) { newSprite = item; }
            }
        }
        return newSprite;
    }


    /// <summary>
    /// Decodes a suit digit followed by a one- or two-digit rank counted from 0 (0 A, 9 10, 10 J,
    /// 11 Q, 12 K). "211" gives "DQ", and the last resultImagesFC sprite with that name is
    /// returned.
    /// </summary>
    Sprite ResultProcess52C(string data)
    {
        string value = string.Empty;
        string subValue = string.Empty;
        if (data != string.Empty)
        {
            string suitVal = data.Substring(0, 1);
            string cardVal = data.Substring(1, 1);
            if (data.Length == 3)
            {
                cardVal = data.Substring(1, 2);
            }

            switch (suitVal)
            {
                case "0": value = "H"; break;
                case "1": value = "S"; break;
                case "2": value = "D"; break;
                case "3": value = "C"; break;
            }

            switch (cardVal)
            {
                case "0": subValue = "A"; break;
                case "1": subValue = "2"; break;
                case "2": subValue = "3"; break;
                case "3": subValue = "4"; break;
                case "4": subValue = "5"; break;
                case "5": subValue = "6"; break;
                case "6": subValue = "7"; break;
                case "7": subValue = "8"; break;
                case "8": subValue = "9"; break;
                case "9": subValue = "10"; break;
                case "10": subValue = "J"; break;
                case "11": subValue = "Q"; break;
                case "12": subValue = "K"; break;
            }
        }
        
        Sprite newSprite = null;
        foreach (Sprite item in resultImagesFC)
        {
            if (item.name == value + subValue)
            {
                newSprite = item;
            }
        }
        return newSprite;
    }

    /// <summary>
    /// Decodes a rank digit then a suit digit, the reverse of the 52-card layout: rank 0 A, 1 K, 2
    /// Q, 3 J, 4 10, 5 9. "41" gives "S10", and that resultImagesFC sprite is returned.
    /// </summary>
    Sprite ResultProcess24C(string data, GameType gType)
    {
        string value = string.Empty;
        string subValue = string.Empty;
        if (data != string.Empty)
        {
            string suitVal = data.Substring(1, 1);
            string cardVal = data.Substring(0, 1);

            switch (suitVal)
            {
                case "0": value = "H"; break;
                case "1": value = "S"; break;
                case "2": value = "D"; break;
                case "3": value = "C"; break;
            }

            switch (cardVal)
            {
                case "0": subValue = "A"; break;
                case "1": subValue = "K"; break;
                case "2": subValue = "Q"; break;
                case "3": subValue = "J"; break;
                case "4": subValue = "10"; break;
                case "5": subValue = "9"; break;
            }
        }
        Sprite newSprite = null;
        foreach (Sprite item in resultImagesFC)
        {
            if (item.name == value + subValue)
            {
                newSprite = item;
            }
        }
        return newSprite;
    }

    /// <summary>
    /// Same decoding as the two-argument overload, for callers that use the current game's results.
    /// </summary>
    Sprite ResultProcess24C(string data)
    {
        string value = string.Empty;
        string subValue = string.Empty;
        if (data != string.Empty)
        {
            string suitVal = data.Substring(1, 1);
            string cardVal = data.Substring(0, 1);

            switch (suitVal)
            {
                case "0": value = "H"; break;
                case "1": value = "S"; break;
                case "2": value = "D"; break;
                case "3": value = "C"; break;
            }

            switch (cardVal)
            {
                case "0": subValue = "A"; break;
                case "1": subValue = "K"; break;
                case "2": subValue = "Q"; break;
                case "3": subValue = "J"; break;
                case "4": subValue = "10"; break;
                case "5": subValue = "9"; break;
            }
        }
        Sprite newSprite = null;
        foreach (Sprite item in resultImagesFC)
        {
            if (item.name == value + subValue)
            {
                newSprite = item;
            }
        }
        return newSprite;
    }

    #endregion

    /// <summary>
    /// Splits text into its first nine characters and the five starting at index 10, with a newline
    /// between; the character at index 9 is dropped. Input shorter than 15 characters throws.
    /// </summary>
    public string timeTxtDivider(string data)
    {
        string fString = data.Substring(0, 9);
        string sString = data.Substring(10, 5);
        return fString + "\n" + sString;
    }

    /// <summary>
    /// Builds one row per result at 70 units of content height each. Each row shows the time text,
    /// a bonus badge and the result, as text or as a decoded sprite depending on game type. The
    /// result overlay is hidden at the end.
    /// </summary>
    void PopulateResultHistory (List<ResultHistory> resultHis) {
		int count = 0;
        Vector2 itemSize = new Vector2(743f, 70f);

		resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform> ().sizeDelta = new Vector2 (itemSize.x, itemSize.y * resultHis.Count);
		resultCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform> ().localPosition = new Vector3 (0, 0, 0);

		foreach (ResultHistory result in resultHis) {
			GameObject item = Instantiate (resultPrefab);
			item.transform.SetParent (resultCont.transform.GetChild(0).GetChild(0), false);

			item.transform.Find ("Time").GetComponent<Text> ().text = result.date;

			int bonus = result.lucky;

            if (GameController.Instance.playerBonus)
            {
                // The badge shows only with the player bonus on and a value above 1. Its sprite is
                // bonusSprites[value - 1], set even when hidden, so value 3 uses index 2 and value
                // 0 throws.
                item.transform.Find("Bonus").gameObject.SetActive(bonus > 1);
            }
            else
            {
                item.transform.Find("Bonus").gameObject.SetActive(false);
            }

			item.transform.Find ("Bonus").GetComponent<Image> ().sprite = powerValSprites.bonusSprites[bonus-1];

            switch (UIManager.Instance.gameType)
            {
                default:
                    item.transform.Find("Result").GetComponent<Text>().text = result.result;
                    item.transform.Find("Result").GetChild(0).gameObject.SetActive(false);
                    item.transform.Find("Result").GetChild(1).gameObject.SetActive(false);
                    break;
                case GameType.ABC1:
                    item.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                    item.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(result.result);
                    item.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
                case GameType.ABC_C1:
                    item.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                    item.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ABC_CResultProcess(result.result);
                    item.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
                case GameType.SC1:
                case GameType.JJ1:
                    item.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                    item.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = JJResultProcess(result.result);
                    item.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
                case GameType.TWC1:
                case GameType.TFC1:
                    item.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                    item.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ResultProcess24C(result.result);
                    item.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
                case GameType.FC1:
                    item.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                    item.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = ResultProcess52C(result.result);
                    item.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
                case GameType.LC12_2:
                    item.transform.Find("Result").GetComponent<Text>().text = string.Empty;
                    item.transform.Find("Result").GetChild(0).GetComponent<Image>().sprite = resultImagesRashi[int.Parse(result.result) - 1];
                    item.transform.Find("Result").GetChild(1).GetComponent<Text>().text = string.Empty;
                    break;
            }

			// Rows are named by position, since results have no ticket id.
			item.name = count.ToString() + "R";

			item.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            item.transform.localPosition = new Vector3(0f, -(count * item.GetComponent<RectTransform>().sizeDelta.y + count * 10), 0f);
			count++;
		}
		resultLoadingPanel.SetActive (false);
	}



	/// <summary>
	/// Runs when the panel is hidden, including through EnablePanel(false) and OnCloseInfoDialog.
	/// It resets the history calendars and destroys the pay slip, history and result rows, so the
	/// next open starts empty.
	/// </summary>
	void OnDisable () {
		gameHistory0.Reset ();
		gameHistory1.Reset ();
		ClearPayslip (singlePaySlipCont);
		ClearPayslip (doublePaySlipCont);
		ClearPayslip (triplePaySlipCont);
		ClearGameHistory (gameHistoryCont);
		ClearResultHistory (resultCont);
	}

	/// <summary>
	/// Destroys the pay slip and history rows when the component is destroyed.
	/// </summary>
	void OnDestroy () {
		ClearPayslip (singlePaySlipCont);
		ClearPayslip (doublePaySlipCont);
		ClearPayslip (triplePaySlipCont);
		ClearGameHistory (gameHistoryCont);
	}



	#region refresh
	/// <summary>
	/// Reloads the history or unclaimed tab with the given useDate flag; in any other state it does
	/// nothing.
	/// </summary>
	internal void RefreshInfoPanel(bool useDate)
	{
        switch (infoState)
        {
            case InfoPanelState.HISTORY: OnHistoryPressed(useDate); break;
            case InfoPanelState.UNCLAIM: OnUnclaimedPressed(useDate); break;
        }
	}
	#endregion

	/// <summary>
	/// Pages the summary tab. The range is always today only, as in OnSummaryPressed, and
	/// LoadSummaryData clears the blocker.
	/// </summary>
	public void ChangeSummaryPage(bool increase)
	{
		DateTime epoch = new DateTime(1970, 1, 1);

		DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
		TimeSpan sinceEpoch = now - epoch;

		string fromDateIn = sinceEpoch.TotalMilliseconds.ToString("####");
		string toDateIn = sinceEpoch.TotalMilliseconds.ToString("####");

		Debug.Log (fromDateIn + " " + toDateIn);

		if (increase) 
		{
			if (currentpageNumber < totalPages && currentpageNumber > 0 ) 
			{
				currentOffset += 100;
				currentpageNumber += 1;
			}
		} 
		else 
		{
			if (currentpageNumber > 0 && currentpageNumber <= totalPages ) {
				Debug.Log (currentpageNumber + " page no " + totalCurrentEntry);
				currentOffset -= 100;
				currentpageNumber -= 1;
			}
		}

		string t = sinceEpoch.TotalMilliseconds.ToString ("####");

		string url = "https://cp.elveren.example/pelnetia/gameHistoryREST/playerGamesNew?username=" + GameController.Instance.userName
			+ "&game=" + currentGameID 
			+ "&gametype=" + UIManager.Instance.gameTimerIndex
			+ "&fromDate=" + fromDateIn 
			+ "&toDate=" + toDateIn
			+ "&time=" + t
			+ "&offset=" + currentOffset;

		Debug.Log(url);

		WWW request = new WWW (url);
		StartCoroutine(LoadSummaryData (request));

		summaryPageControl.blocker.SetActive (true);
	}

	/// <summary>
	/// Opens the summary tab and loads page 1 of today's games from the summary endpoint. The panel
	/// is activated before the coroutine starts.
	/// </summary>
	public void OnSummaryPressed () {
		infoState = InfoPanelState.SUMMARY;

		TabsActivate(false, false, false, false, false, false, true);

		payBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		rulesBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		historyBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		unclaimedBtn.GetComponent<Image>().sprite = TabNormalSprite;
		ResultBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		ReportBtn.GetComponent<Image> ().sprite = TabNormalSprite;
		summaryBtn.GetComponent<Image>().sprite = TabPressedSprite;

		DateTime epoch = new DateTime(1970, 1, 1);

		DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
		TimeSpan sinceEpoch = now - epoch;

		string fromDateIn = sinceEpoch.TotalMilliseconds.ToString("####");
		string toDateIn = sinceEpoch.TotalMilliseconds.ToString("####");

		currentOffset = 0;
		currentpageNumber = 1;

		summaryLoadingPanel.SetActive(true);
		string t = sinceEpoch.TotalMilliseconds.ToString("####");

		string url = "https://cp.elveren.example/pelnetia/gameHistoryREST/playerGamesNew?username=" + GameController.Instance.userName
			+ "&game=" + currentGameID
			+ "&gametype=" + UIManager.Instance.gameTimerIndex
			+ "&fromDate=" + fromDateIn 
			+ "&toDate=" + toDateIn
			+ "&time=" + t
			+ "&offset=" + currentOffset;

		WWW request = new WWW (url);
		gameObject.SetActive (true);
		StartCoroutine(LoadSummaryData (request));
	}

	/// <summary>
	/// Parses summary rows into the shared gameHistory list, with the same paging as the other
	/// loaders. Records carry device type, timer type and game name but empty bet and group-bet
	/// lists; PopulateSummary then draws them.
	/// </summary>
	IEnumerator LoadSummaryData(WWW url) 
	{
		Debug.Log(url.url);

		while (!url.isDone) {
			yield return null;
		}

        jsonData_S = jsonData(url);

        JsonData json = JsonMapper.ToObject(jsonData_S);

        int tId = 0;

        // As in the other loaders the shared list is cleared, so history and unclaimed actions see
        // summary records until their own tab reloads.
        GameController.Instance.gameHistory.Clear ();
		totalCurrentEntry = 0;


        JsonData gameHistory = json["data"];

        int totalEntrys = (int)json["totalCount"];

		totalPages = 0;
		Debug.Log(totalEntrys + " total entrys");

		while (totalEntrys > 100)
		{
			totalPages += 1;
			totalEntrys -= 100;
		}
		
		if (totalEntrys > 0)
		{
			totalPages += 1;	
		}

		for (int count = 0; count < gameHistory.Count; count++) {
			
			int pCs = (int)gameHistory[count]["playedChips"];
			int wCs = (int)(double)gameHistory[count]["winChips"];
			int gameIdd = (int)gameHistory[count]["gameId"];
			string deviceType = (string)gameHistory[count]["deviceType"];

            // The response's gameType and gameName are read here and passed to the longer
            // GameHistory constructor; PopulateSummary picks its decoder by game name.
            int timerType = (int)gameHistory[count]["gameType"];
            string gameName = (string)gameHistory[count]["gameName"];

            bool claimedd;
            bool canceled;
            bool hasBonus;

            // Only device types P and MP carry ticket, claim, cancel and bonus fields. Other rows
            // get ticket 0, claimed true, cancelled false and hasBonus true.
            if (deviceType == "P" || deviceType == "MP")
            {
                tId = (int)gameHistory[count]["ticketId"];
                claimedd = (bool)gameHistory[count]["claimed"];
                canceled = (bool)gameHistory[count]["cancelled"];
                hasBonus = (bool)gameHistory[count]["bonusSpin"];
            }
            else
            {
                tId = 0;
                hasBonus = true;
                claimedd = true;
                canceled = false;
            }

            double comm = (double)gameHistory[count]["stokezPoints"];
            string LN = (string)gameHistory[count]["luckyNo"];
			int PSV = (int)gameHistory[count]["bonusSpinVal"];
			string drawTime = (string)gameHistory[count]["spinTime"];
			string ticketTime = (string)gameHistory[count]["ticketTime"];
            int sPoint = (int)(double)gameHistory[count]["startChips"];
            int ePoint = (int)(double)gameHistory[count]["endChips"];

			List<Bets> single = new List<Bets>();
			List<Bets> doublee = new List<Bets>();
			List<Bets> triple = new List<Bets>();
			
			string game = gameIdd.ToString ();

            switch (UIManager.Instance.gameType)
            {
                case GameType.AB1:
                    single.Sort(delegate (Bets x, Bets y) { return x.seatNo.Substring(0, 1).CompareTo(y.seatNo.Substring(0, 1)); });
                    doublee.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                    triple.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                    break;
                default:
                    single.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                    doublee.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                    triple.Sort(delegate (Bets x, Bets y) { return x.seatNo.CompareTo(y.seatNo); });
                    break;
            }

			List<GroupBets> groupBs = new List<GroupBets> ();
			
			GameHistory game_H = new GameHistory(game,
				pCs, 
				wCs, 
				claimedd, 
				tId, 
				single, 
				doublee, 
				triple, 
				LN, 
				PSV, 
				drawTime, 
				ticketTime,
				canceled,
				comm,
				groupBs,
				hasBonus,
				sPoint, 
				ePoint,
                deviceType,
                timerType,
                gameName);


			GameController.Instance.gameHistory.Add (game_H);
		}

		if (GameController.Instance.gameHistory.Count > 0) {
			if (currentpageNumber == 1 && totalPages > 1) {
				summaryPageControl.decreaseBtn.interactable = false;
				summaryPageControl.increaseBtn.interactable = true;

			} else if (currentpageNumber == 1 && currentpageNumber == totalPages) {
				summaryPageControl.decreaseBtn.interactable = false;
				summaryPageControl.increaseBtn.interactable = false;

			} else if (currentpageNumber == totalPages && currentpageNumber > 1) {
				summaryPageControl.decreaseBtn.interactable = true;
				summaryPageControl.increaseBtn.interactable = false;	

			} else {
				summaryPageControl.decreaseBtn.interactable = true;
				summaryPageControl.increaseBtn.interactable = true;	
			}
		} else {
			summaryPageControl.decreaseBtn.interactable = false;
			summaryPageControl.increaseBtn.interactable = false;
			summaryPageControl.pageNumberTxt.text = "0";
		}


		summaryPageControl.pageNumberTxt.text = currentpageNumber.ToString ();
		summaryPageControl.blocker.SetActive(false);

		PrepareSummary ();
	}

	void PrepareSummary () 
	{
		ClearGameHistory (summaryCont);
		PopulateSummary (GameController.Instance.gameHistory);
	}

	/// <summary>
	/// Builds one summary row per record with no filtering and writes the summary footer totals.
	/// Rows of the spin in progress get no result and add nothing to the totals. Other rows add to
	/// the totals unless cancelled and get a result chosen by game name. GameSummaryItem.UpdateData
	/// receives the record, the text and the sprite.
	/// </summary>
	void PopulateSummary (List<GameHistory> gameHistoryList) 
	{
		int count = 0;
		int endPoints = 0;

		playTotal = 0;
		wonTotal = 0;
		endPTotal = 0;
		commTotal = 0;

		Vector2 AllitemSize = new Vector2(summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.x, 70f);

		summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta = new Vector2(AllitemSize.x, AllitemSize.y * gameHistoryList.Count);
		summaryCont.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);

		GameController gameController = GameController.Instance;

		foreach (GameHistory game in gameHistoryList) 
		{
            string primaryTxt = string.Empty;
            Sprite secondarySp = null;

			GameObject item = Instantiate (summaryPrefab);
			item.transform.SetParent (summaryCont.transform.GetChild(0).GetChild(0), false);

			if (game.gameId == gameController.spinID) {
			} 
			else 
			{
                if (!game.cancelled) {
                    playTotal = playTotal + game.playedChips;
                    commTotal = commTotal + game.comm;
                }

                if (game.winChips > 0 && !game.cancelled) 
				{
					wonTotal = wonTotal + game.winChips;
				}
				
				if (!game.cancelled)
				{
					endPoints = game.playedChips-game.winChips;
					endPTotal = endPTotal + endPoints;
				}

                // The game name string selects the decoder, so an unlisted name shows plain
                // luckyNo text. The 20- and 24-card games share ResultProcess24C with their own
                // type.
                switch (game.gameName) {
                    default:
                        primaryTxt = game.luckyNo;
                        break;
                    case "ANDHAR BAHAR TIMER":
                    case "ANDHAR BAHAR MOBILE TIMER":
                        secondarySp = ABC_CResultProcess(game.luckyNo);
                        break;
                    case "ANDAR BAHAR CLASSIC TIMER":
                    case "ANDAR BAHAR CLASSIC MOBILE TIMER":
                        secondarySp = ABC_CResultProcess(game.luckyNo);
                        break;
                    case "JEETO JOKER TIMER":
                    case "JEETO JOKER MOBILE TIMER":
                        secondarySp = JJResultProcess(game.luckyNo, GameType.JJ1);
                        break;
                    case "16 CARDS TIMER":
                    case "16 CARDS MOBILE TIMER":
                        secondarySp = JJResultProcess(game.luckyNo, GameType.SC1);
                        break;
                    case "24 CARDS TIMER":
                    case "24 CARDS MOBILE TIMER":
                        secondarySp = ResultProcess24C(game.luckyNo, GameType.TFC1);
                        break;
                    case "20 CARDS TIMER":
                    case "20 CARDS MOBILE TIMER":
                        secondarySp = ResultProcess24C(game.luckyNo, GameType.TWC1);
                        break;
                    case "52 CARDS TIMER":
                    case "52 CARDS MOBILE TIMER":
                        secondarySp = ResultProcess52C(game.luckyNo);
                        break;
                    case "RASHI TIMER":
                    case "RASHI MOBILE TIMER":
                        // An empty result gives no sprite; otherwise luckyNo n selects
                        // resultImagesRashi[n - 1].
                        secondarySp = game.luckyNo == string.Empty ? null : resultImagesRashi[int.Parse(game.luckyNo) - 1];
                        break;
                }
            }
            item.GetComponent<GameSummaryItem>().UpdateData(game, primaryTxt, secondarySp);

            // Rows from devices other than P and MP all have ticket 0 and so share the name "0GS".
            item.name = game.ticketId.ToString() + "GS";

            item.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            item.transform.localPosition = new Vector3
                (0f, -(count * item.GetComponent<RectTransform>().sizeDelta.y + count * 10), 0f);
            count++;
		}

		summPlayTotalT.text = playTotal.ToString();
		summWonTotalT.text = wonTotal.ToString();
		summEndPTotalT.text = endPTotal.ToString();
		summCommTotalTxt.text = commTotal.ToString();
		summaryLoadingPanel.SetActive (false);

	}
}
