using System.Collections;
using Aptitude;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The report tab of the cashier panel: the totals of the player's tickets of this game over the
/// two calendars' range (played, won, end points, commission).
/// </summary>
public class Report : MonoBehaviour
{
    public CalendarController fromCalendar;
    public CalendarController toCalendar;
    public Button viewBtn;
    public Text ticketsTxt;
    public Text playedTxt;
    public Text wonTxt;
    public Text endPointsTxt;
    public Text commissionTxt;

    void Start()
    {
        viewBtn.onClick.AddListener(OnReportPressed);
    }

    protected virtual string GameID()
    {
        return transform.parent.GetComponent<InfoPanel>().currentGameID;
    }

    public void OnReportPressed()
    {
        fromCalendar.transform.GetChild(0).gameObject.SetActive(false);
        toCalendar.transform.GetChild(0).gameObject.SetActive(false);
        viewBtn.interactable = false;

        string url = "https://cp.elveren.example/pelnetia/printerGameResultREST/report?username=" + GameController.Instance.userName
            + "&game=" + GameID()
            + "&gametype=" + UIManager.Instance.gameTimerIndex
            + "&fromDate=" + fromCalendar.date
            + "&toDate=" + toCalendar.date;

        // Activated first: a coroutine does not start on an inactive object.
        gameObject.SetActive(true);
        StartCoroutine(LoadReport(new WWW(url)));
    }

    IEnumerator LoadReport(WWW url)
    {
        while (!url.isDone)
        {
            yield return null;
        }

        JsonData json = JsonMapper.ToObject(url.text);
        ticketsTxt.text = ((int)json["tickets"]).ToString();
        playedTxt.text = ((int)json["played"]).ToString();
        wonTxt.text = ((int)json["won"]).ToString();
        endPointsTxt.text = ((int)json["endPoints"]).ToString();
        commissionTxt.text = ((double)json["commission"]).ToString();
        viewBtn.interactable = true;
    }
}
