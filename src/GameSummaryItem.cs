/*
 * Fills one row of a game-history list from a GameHistory record. It writes ticket, point, status,
 * result and time text into UI elements that are assigned on the component. UpdateData first picks
 * a device icon and a timer label, then takes one of three paths. The first handles uncancelled
 * rows for the controller's current spin ID or with unclaimed nonzero winnings. The second handles
 * printed tickets (device codes P and MP), and the third handles everything else. Labels that a
 * path does not write keep whatever text and colour they already held.
 */
using Aptitude;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GameUtil;

public class GameSummaryItem : MonoBehaviour
{
    /// <summary>
    /// Shows the ticket number on the first two paths and is blanked for rows that fall through to
    /// the last path.
    /// </summary>
    public Text ticketId;
    public Text gameId;
    /// <summary>
    /// Starting chip balance, shown on every path.
    /// </summary>
    public Text startPoint;
    /// <summary>
    /// Chips played, shown on every path; it is also the first operand of the net-points
    /// subtraction.
    /// </summary>
    public Text bet;
    /// <summary>
    /// Winnings, left blank for the current spin ID and shown as received on every other path.
    /// </summary>
    public Text won;
    /// <summary>
    /// Net points, computed as played minus won chips; for example, 100 played and 250 won gives
    /// "-150". It is blank for the current spin and forced to "0" for cancelled printed tickets.
    /// </summary>
    public Text endNPoint;
    /// <summary>
    /// Closing chip balance from the record, blank while the row's game ID matches the controller's
    /// spin ID.
    /// </summary>
    public Text endPoint;
    /// <summary>
    /// Icon chosen from the device code; an unrecognised code leaves whatever sprite the image
    /// already had.
    /// </summary>
    public Image deviceType;

    /// <summary>
    /// Reads "Short" when the record's timer type is 2 and "Long" for every other value, including
    /// 0.
    /// </summary>
    public Text timerType;
    public Text gamenameTxt;

    /// <summary>
    /// Status word with colour: NO WIN yellow, DONE green, PENDING blue, CANCELLED red. Paths that
    /// only clear the text leave the previous colour on the label.
    /// </summary>
    public Text status;
    /// <summary>
    /// Result cell. The code expects this transform to hold an Image as child 0 and a Text as child
    /// 1, and each call to UpdateData touches both children, so the row needs both children
    /// present.
    /// </summary>
    public Text result;
    /// <summary>
    /// Draw time and ticket time are copied from the record as given, with no formatting applied
    /// here.
    /// </summary>
    public Text drawTime;
    public Text ticketTime;

    /// <summary>
    /// The four sprites below are the icons for device codes D, P, M and MP, in that order.
    /// </summary>
    [Space]
    public Sprite desktop;
    public Sprite desktopPrint;
    public Sprite mobile;
    public Sprite mobilePrint;

    /// <summary>
    /// Decides what the row shows from the record and GameController.Instance.spinID. The lucky
    /// sprite is displayed only for the card game names listed in the switches.
    /// </summary>
    internal void UpdateData(GameHistory history, string luckyNo, Sprite lucky)
    {
        // Codes are matched exactly and case-sensitively, so a value such as "d" or "Mp" falls to
        // the default case and changes nothing.
        switch (history.deviceType)
        {
            case "D": deviceType.sprite = desktop; break;
            case "P": deviceType.sprite = desktopPrint; break;
            case "M": deviceType.sprite = mobile; break;
            case "MP": deviceType.sprite = mobilePrint; break;
            default: break;
        }
        timerType.text = history.timerType == 2 ? "Short" : "Long";
        // The game name is shown as received and also selects the result layout further down, so a
        // name not spelled exactly like a case label gets the plain-text layout.
        gamenameTxt.text = history.gameName;

        //To solve the issue of already claimed won bets if game is cancelled
        if ((history.gameId == GameController.Instance.spinID && !history.cancelled) || (!history.claimed && !history.cancelled && history.winChips != 0))
        {
            // Rows reach this block when they carry the current spin ID or are unclaimed with
            // nonzero winnings. Cancelled rows never reach it, whichever half of the test would
            // otherwise match, and are left to the printed or fallback path.
            ticketId.text = history.ticketId.ToString();
            startPoint.text = history.startChip.ToString();
            bet.text = history.playedChips.ToString();
            gameId.text = history.gameId;
            // For the current spin ID the outcome cells are blanked rather than filled from the
            // record, so only ticket, start, bet, game ID and draw time show.
            if (history.gameId == GameController.Instance.spinID)
            {
                won.text = string.Empty;
                endPoint.text = string.Empty;
                endNPoint.text = string.Empty;
                if (history.cancelled)
                {
                    status.text = "CANCELLED";
                    status.color = Color.red;
                }
                else
                {
                    status.text = string.Empty;
                }

                result.text = string.Empty;

                // The card image is hidden and the bonus suffix cleared, so neither stays visible
                // from an earlier draw.
                result.transform.GetChild(0).gameObject.SetActive(false);
                result.transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                // The draw time is still shown for the current spin even though every outcome cell
                // is empty.
                drawTime.text = history.DrawTime;
            }
            else

            {
                // Rows here failed the spin-ID match, so the second half of the entry test held:
                // the ticket is unclaimed, not cancelled, and has nonzero winnings.
                won.text = history.winChips.ToString();
                endPoint.text = history.endChip.ToString();

                if (!history.cancelled)
                {
                    // The net is bet minus winnings held as a float; with 50 played and 0 won it
                    // reads "50", and with 50 played and 80 won it reads "-30".
                    float netPoints = history.playedChips - history.winChips;
                    endNPoint.text = netPoints.ToString();
                    // Checks run in order: zero winnings take precedence over the claimed flag,
                    // then claimed, and anything else is pending.
                    if (history.winChips == 0)
                    {
                        status.text = "NO WIN";
                        status.color = Color.yellow;
                    }
                    else if (history.claimed)
                    {
                        status.text = "DONE";
                        status.color = Color.green;
                    }
                    else
                    {
                        status.text = "PENDING";
                        status.color = Color.blue;
                    }
                }
                else
                {
                    // Unreachable while the entry test excludes cancelled rows. A cancelled ticket
                    // would show 0 in the net column, with winnings and closing points as received.
                    endNPoint.text = "0";
                    status.text = "CANCELLED";
                    status.color = Color.red;
                }

                // Game names are compared exactly and case-sensitively. Any name not listed,
                // including a differently cased variant, takes the default plain-text layout.
                switch (history.gameName)
                {
                    // Default layout: the card image is hidden and the suffix child cleared, so
                    // the whole outcome sits in the label's own text. With luckyNo 7, bonusSpinVal
                    // 3 and hasBonus set, it reads "7 -3X".
                    default:

                        result.transform.GetChild(0).gameObject.SetActive(false);
                        result.transform.GetChild(1).GetComponent<Text>().text = string.Empty;

                        // A bonus value of 1 always reads as " -N", regardless of hasBonus. Any
                        // other value appears as " -<value>X" only when hasBonus is set and
                        // otherwise also falls back to " -N".
                        if (history.bonusSpinVal == 1)
                        {
                            result.text = history.luckyNo + " -N";
                        }
                        else
                        {
                            if (history.hasBonus)
                                result.text = history.luckyNo + " -" + history.bonusSpinVal + "X";
                            else
                                result.text = history.luckyNo + " -N";
                        }
                        break;

                    // Card layout: the main label is emptied and the caller's sprite is shown in
                    // child 0, so the outcome reads as the image followed by the suffix text in
                    // child 1.
                    case "ANDHAR BAHAR TIMER":
                    case "ANDHAR BAHAR MOBILE TIMER":

                        result.text = string.Empty;

                        result.transform.GetChild(0).gameObject.SetActive(true);
                        result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                        // Same suffix rule as the default case, but written to child 1:
                        // bonusSpinVal 2 with hasBonus set gives " -2X", and bonusSpinVal 1 gives
                        // " -N".
                        if (history.bonusSpinVal == 1)
                        {
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                        }
                        else
                        {
                            if (history.hasBonus)
                                result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                            else
                                result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                        }
                        break;
                    // Spelled differently from the labels above but rendered identically, with the
                    // card image and a suffix.
                    case "ANDAR BAHAR CLASSIC TIMER":
                    case "ANDAR BAHAR CLASSIC MOBILE TIMER":

                        result.text = string.Empty;

                        result.transform.GetChild(0).gameObject.SetActive(true);
                        result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                        if (history.bonusSpinVal == 1)
                        {
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                        }
                        else
                        {
                            if (history.hasBonus)
                                result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                            else
                                result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                        }
                        break;
                    // Jeeto Joker and 16-card names share one case and the same card-image layout.
                    case "JEETO JOKER TIMER":
                    case "JEETO JOKER MOBILE TIMER":
                    case "16 CARDS TIMER":
                    case "16 CARDS MOBILE TIMER":

                        result.text = string.Empty;

                        result.transform.GetChild(0).gameObject.SetActive(true);
                        result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                        if (history.bonusSpinVal == 1)
                        {
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                        }
                        else
                        {
                            if (history.hasBonus)
                                result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                            else
                                result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                        }
                        break;

                    // The 20-card and 24-card names share one case. Each mobile variant needs its
                    // own label because matching is exact.
                    case "24 CARDS TIMER":
                    case "24 CARDS MOBILE TIMER":
                    case "20 CARDS TIMER":
                    case "20 CARDS MOBILE TIMER":

                        result.text = string.Empty;

                        result.transform.GetChild(0).gameObject.SetActive(true);
                        result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                        if (history.bonusSpinVal == 1)
                        {
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                        }
                        else
                        {
                            if (history.hasBonus)
                                result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                            else
                                result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                        }
                        break;

                    // 52-card names also use the card image; nothing here checks that the sprite
                    // passed in belongs to this game.
                    case "52 CARDS TIMER":
                    case "52 CARDS MOBILE TIMER":

                        result.text = string.Empty;

                        result.transform.GetChild(0).gameObject.SetActive(true);
                        result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                        if (history.bonusSpinVal == 1)
                        {
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                        }
                        else
                        {
                            if (history.hasBonus)
                                result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                            else
                                result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                        }
                        break;

                    // Rashi names take the same card layout as the other listed games.
                    case "RASHI TIMER":
                    case "RASHI MOBILE TIMER":

                        result.text = string.Empty;

                        result.transform.GetChild(0).gameObject.SetActive(true);
                        result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                        if (history.bonusSpinVal == 1)
                        {
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                        }
                        else
                        {
                            if (history.hasBonus)
                                result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                            else
                                result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                        }
                        break;
                }
                // The draw time is written after the switch so that every game name, listed or
                // not, shows it.
                drawTime.text = history.DrawTime;
            }
            // Ticket time is set for both the current-spin row and pending wins.
            ticketTime.text = history.ticketTime;
        }
        else if (history.deviceType == "P" || history.deviceType == "MP")
        {
            // Printed tickets (device codes P and MP) that fail the first test land here, so
            // claimed, no-win and cancelled printed rows are shown in full, with the ticket
            // number.
            ticketId.text = history.ticketId.ToString();
            gameId.text = history.gameId;
            startPoint.text = history.startChip.ToString();
            bet.text = history.playedChips.ToString();
            won.text = history.winChips.ToString();
            // The net is computed before the cancelled check; a cancelled row later overwrites
            // this text with "0".
            float netPoints = history.playedChips - history.winChips;
            endNPoint.text = netPoints.ToString();
            endPoint.text = history.endChip.ToString();

            // Cancelled printed tickets show "0" net, while won and closing points remain as
            // received.
            if (!history.cancelled)
            {
                // Same order of checks as on the pending path: zero winnings first, then claimed,
                // otherwise pending.
                netPoints = history.playedChips - history.winChips;
                endNPoint.text = netPoints.ToString();
                if (history.winChips == 0)
                {
                    status.text = "NO WIN";
                    status.color = Color.yellow;
                }
                else if (history.claimed)
                {
                    status.text = "DONE";
                    status.color = Color.green;
                }
                else
                {
                    status.text = "PENDING";
                    status.color = Color.blue;
                }
            }
            else
            {
                endNPoint.text = "0";
                status.text = "CANCELLED";
                status.color = Color.red;
            }


            // The result layout follows the same rules as on the first path: plain text for
            // unlisted names and card image plus suffix for listed ones.
            switch (history.gameName)
            {
                default:

                    // Hiding the image and clearing the suffix keeps a card from an earlier fill
                    // from showing beside the plain-text result.
                    result.transform.GetChild(0).gameObject.SetActive(false);
                    result.transform.GetChild(1).GetComponent<Text>().text = string.Empty;

                    if (history.bonusSpinVal == 1)
                    {
                        result.text = history.luckyNo + " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.text = history.luckyNo + " -" + history.bonusSpinVal + "X";
                        else
                            result.text = history.luckyNo + " -N";
                    }
                    break;

                // Each listed case empties the main label first, so a plain-text result from an
                // earlier fill does not sit beside the image.
                case "ANDHAR BAHAR TIMER":
                case "ANDHAR BAHAR MOBILE TIMER":

                    result.text = string.Empty;

                    result.transform.GetChild(0).gameObject.SetActive(true);
                    result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                    if (history.bonusSpinVal == 1)
                    {
                        result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                        else
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    break;
                case "ANDAR BAHAR CLASSIC TIMER":
                case "ANDAR BAHAR CLASSIC MOBILE TIMER":
                    // Identical card-image handling to the cases around it.
                    result.text = string.Empty;

                    result.transform.GetChild(0).gameObject.SetActive(true);
                    result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                    if (history.bonusSpinVal == 1)
                    {
                        result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                        else
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    break;
                case "JEETO JOKER TIMER":
                case "JEETO JOKER MOBILE TIMER":
                case "16 CARDS TIMER":
                case "16 CARDS MOBILE TIMER":

                    // Jeeto Joker and 16-card names use the caller's sprite and the usual suffix
                    // rule.
                    result.text = string.Empty;

                    result.transform.GetChild(0).gameObject.SetActive(true);
                    result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                    if (history.bonusSpinVal == 1)
                    {
                        result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                        else
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    break;

                case "24 CARDS TIMER":
                case "24 CARDS MOBILE TIMER":
                case "20 CARDS TIMER":
                case "20 CARDS MOBILE TIMER":

                    // 20-card and 24-card names, desktop and mobile, share this branch.
                    result.text = string.Empty;

                    result.transform.GetChild(0).gameObject.SetActive(true);
                    result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                    if (history.bonusSpinVal == 1)
                    {
                        result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                        else
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    break;

                case "52 CARDS TIMER":
                case "52 CARDS MOBILE TIMER":

                    // 52-card names take the card-image layout here as well.
                    result.text = string.Empty;

                    result.transform.GetChild(0).gameObject.SetActive(true);
                    result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                    if (history.bonusSpinVal == 1)
                    {
                        result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                        else
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    break;

                case "RASHI TIMER":
                case "RASHI MOBILE TIMER":

                    // Rashi names end the listed cases; anything else took the default layout.
                    result.text = string.Empty;

                    result.transform.GetChild(0).gameObject.SetActive(true);
                    result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                    if (history.bonusSpinVal == 1)
                    {
                        result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                        else
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    break;
            }
            // Draw and ticket times close the printed path, as on the first path.
            drawTime.text = history.DrawTime;
            ticketTime.text = history.ticketTime;
        }
        else
        {
            // Remaining rows are not printed and failed the first test: either cancelled, or not
            // the current spin and claimed or without winnings. Their ticket number and status
            // text are blanked, while points and result are still shown.
            ticketId.text = string.Empty;
            gameId.text = history.gameId;
            startPoint.text = history.startChip.ToString();
            bet.text = history.playedChips.ToString();
            won.text = history.winChips.ToString();
            // Unlike the printed path, the net is shown even for cancelled rows here, computed the
            // same way as played minus won.
            float netPoints = history.playedChips - history.winChips;
            endNPoint.text = netPoints.ToString();
            endPoint.text = history.endChip.ToString();
            // Only the status text is cleared; its colour from an earlier fill stays on the label.
            status.text = string.Empty;

            // The same result layout rules as on the other two paths apply.
            switch (history.gameName)
            {
                default:

                    // The plain-text layout clears both children before writing the outcome into
                    // the main label.
                    result.transform.GetChild(0).gameObject.SetActive(false);
                    result.transform.GetChild(1).GetComponent<Text>().text = string.Empty;

                    if (history.bonusSpinVal == 1)
                    {
                        result.text = history.luckyNo + " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.text = history.luckyNo + " -" + history.bonusSpinVal + "X";
                        else
                            result.text = history.luckyNo + " -N";
                    }
                    break;

                case "ANDHAR BAHAR TIMER":
                case "ANDHAR BAHAR MOBILE TIMER":

                    // Andhar Bahar names show the sprite and suffix instead of text.
                    result.text = string.Empty;

                    result.transform.GetChild(0).gameObject.SetActive(true);
                    result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                    if (history.bonusSpinVal == 1)
                    {
                        result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                        else
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    break;

                case "ANDAR BAHAR CLASSIC TIMER":
                case "ANDAR BAHAR CLASSIC MOBILE TIMER":
                    // Classic Andar Bahar names, desktop and mobile, get the same card layout.
                    result.text = string.Empty;

                    result.transform.GetChild(0).gameObject.SetActive(true);
                    result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                    if (history.bonusSpinVal == 1)
                    {
                        result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                        else
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    break;
                case "JEETO JOKER TIMER":
                case "JEETO JOKER MOBILE TIMER":
                case "16 CARDS TIMER":
                case "16 CARDS MOBILE TIMER":

                    // Jeeto Joker and 16-card names share one branch here too.
                    result.text = string.Empty;

                    result.transform.GetChild(0).gameObject.SetActive(true);
                    result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                    if (history.bonusSpinVal == 1)
                    {
                        result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                        else
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    break;
                case "24 CARDS TIMER":
                case "24 CARDS MOBILE TIMER":
                case "20 CARDS TIMER":
                case "20 CARDS MOBILE TIMER":

                    // 20-card and 24-card names share one branch, with the suffix in child 1.
                    result.text = string.Empty;

                    result.transform.GetChild(0).gameObject.SetActive(true);
                    result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                    if (history.bonusSpinVal == 1)
                    {
                        result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                        else
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    break;

                case "52 CARDS TIMER":
                case "52 CARDS MOBILE TIMER":

                    // 52-card names show the caller's sprite in child 0.
                    result.text = string.Empty;

                    result.transform.GetChild(0).gameObject.SetActive(true);
                    result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                    if (history.bonusSpinVal == 1)
                    {
                        result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                        else
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    break;

                case "RASHI TIMER":
                case "RASHI MOBILE TIMER":

                    // Rashi names take the card layout; the suffix rule matches every other case.
                    result.text = string.Empty;

                    result.transform.GetChild(0).gameObject.SetActive(true);
                    result.transform.GetChild(0).GetComponent<Image>().sprite = lucky;

                    if (history.bonusSpinVal == 1)
                    {
                        result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    else
                    {
                        if (history.hasBonus)
                            result.transform.GetChild(1).GetComponent<Text>().text = " -" + history.bonusSpinVal + "X";
                        else
                            result.transform.GetChild(1).GetComponent<Text>().text = " -N";
                    }
                    break;
            }
            // Draw and ticket times are written last, so all three paths end with both time labels
            // filled from the record.
            drawTime.text = history.DrawTime;
            ticketTime.text = history.ticketTime;
        }
    }
}
