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

        // Only left clicks notify; other buttons are ignored.
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            if (historyClicked != null)
                historyClicked(name.Substring(0, name.Length - 1));

        }

    }
    public void UpdateHistory(int sNo, GameUtil.GameHistory gameHistroy)
    {
        // sNo is zero-based and is shown from 1, so index 0 displays "1".
        sNoTxt.text = (sNo + 1).ToString();
        gameIDTxt.text = gameHistroy.gameId;
        startCTxt.text = gameHistroy.startChip.ToString();
        playTxt.text = gameHistroy.playedChips.ToString();
        winTxt.text = gameHistroy.winChips.ToString();
        endCTxt.text = gameHistroy.endChip.ToString();
        // Shows played minus won, so 100 played and 40 won displays 60.
        endPTxt.text = (gameHistroy.playedChips - gameHistroy.winChips).ToString();

        resultTxt.text = gameHistroy.luckyNo;
        ticketIdTxt.text = gameHistroy.ticketId.ToString();
        ticketTimeTxt.text = gameHistroy.ticketTime.ToString();

        drawTimeTxt.text = gameHistroy.DrawTime.ToString();
    }

}
