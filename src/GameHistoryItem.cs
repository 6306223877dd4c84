using System;

/// <summary>
/// A ticket row of the cashier panel: a HistoryItem whose click hands the row's ticket id on
/// through gameHistoryClicked, which is the same listener list as historyClicked.
/// </summary>
public class GameHistoryItem : HistoryItem
{
    public Action<string> gameHistoryClicked
    {
        get { return historyClicked; }
        set { historyClicked = value; }
    }
}
