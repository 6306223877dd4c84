/*
 * Fills one UI history row from a GameUtil.GameHistory record and, on a left click, reports the
 * row's GameObject name minus its last character to whatever handler is assigned to
 * historyClicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class HistoryItem : MonoBehaviour, IPointerClickHandler
{
    public Action<string> historyClicked = null;
    public Text sNoTxt, gameIDTxt, startCTxt, playTxt, winTxt, endCTxt, endPTxt, resultTxt, ticketIdTxt, ticketTimeTxt, drawTimeTxt;
    public void OnPointerClick(PointerEventData eventData)
    {

        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (historyClicked != null)
                historyClicked(name.Substring(0, name.Length - 1));

        }

    }
    public void UpdateHistory(int sNo, GameUtil.GameHistory gameHistory)
    {
        // The index arrives zero-based and is shown one-based, so 0 displays "1".
        sNoTxt.text = (sNo + 1).ToString();
        gameIDTxt.text = gameHistory.gameId;
        startCTxt.text = gameHistory.startChip.ToString();
        playTxt.text = gameHistory.playedChips.ToString();
        winTxt.text = gameHistory.winChips.ToString();
        endCTxt.text = gameHistory.endChip.ToString();
        // Shows played minus won chips, e.g. 50 played and 20 won shows 30.
        endPTxt.text = (gameHistory.playedChips - gameHistory.winChips).ToString();

        resultTxt.text = gameHistory.luckyNo;
        ticketIdTxt.text = gameHistory.ticketId.ToString();
        ticketTimeTxt.text = gameHistory.ticketTime.ToString();

        drawTimeTxt.text = gameHistory.DrawTime.ToString();
    }

}
