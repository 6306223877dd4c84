using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A date field with its month picker as child 0. date holds the picked day's local midnight in
/// milliseconds since 1970 (no time-zone conversion, "####" format), as the info panels send it.
/// It starts at today; Reset empties it.
/// </summary>
public class CalendarController : MonoBehaviour
{
    public Text dateTxt;
    public Text monthTxt;
    public Button openBtn;
    public Button prevBtn;
    public Button nextBtn;
    /// <summary>Day buttons 1 to 31; days past the month's end are hidden.</summary>
    public Button[] dayBtns;

    DateTime? day = DateTime.Today;
    DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

    public string date
    {
        get { return day == null ? string.Empty : (day.Value - new DateTime(1970, 1, 1)).TotalMilliseconds.ToString("####"); }
    }

    void Start()
    {
        openBtn.onClick.AddListener(() => { transform.GetChild(0).gameObject.SetActive(!transform.GetChild(0).gameObject.activeSelf); });
        prevBtn.onClick.AddListener(() => { ShowMonth(month.AddMonths(-1)); });
        nextBtn.onClick.AddListener(() => { ShowMonth(month.AddMonths(1)); });
        for (int i = 0; i < dayBtns.Length; i++)
        {
            int d = i + 1;
            dayBtns[i].onClick.AddListener(() => { day = month.AddDays(d - 1); ShowDate(); });
        }
        ShowMonth(month);
        ShowDate();
    }

    public void Reset()
    {
        day = null;
        ShowDate();
    }

    void ShowMonth(DateTime m)
    {
        month = m;
        monthTxt.text = m.ToString("MMMM yyyy");
        for (int i = 0; i < dayBtns.Length; i++)
        {
            dayBtns[i].gameObject.SetActive(i < DateTime.DaysInMonth(m.Year, m.Month));
        }
    }

    void ShowDate()
    {
        dateTxt.text = day == null ? string.Empty : day.Value.ToString("dd-MM-yyyy");
    }
}
