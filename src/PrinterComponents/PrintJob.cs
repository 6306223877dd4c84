/*
 * Builds a ticket as text, one line at a time. It writes the print type, the ids and the time,
 * then every single, double, triple and group bet. After the totals it adds a Code 128 barcode of
 * the ticket id with the id in plain digits. The text goes to Printer.Print under a job name made
 * from the ticket id and the type.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GameUtil;
using OnBarcode.Barcode.WinForms;
using PrinterControl;

namespace PrinterComponents
{
    /// <summary>
    /// Lays out a ticket from a GameHistory as plain text, with its ticket id as a Code 128 barcode,
    /// and sends it to the printer.
    /// </summary>
    public class PrintJob : MonoBehaviour
    {
        /// <param name="x">Every caller passes 0; the ticket does not use it.</param>
        public void CreateData(GameHistory game, PrintType type, int x)
        {
            StringBuilder ticket = new StringBuilder();
            // The PrintType name, such as CLAIM, CANCEL or ALL_CLAIM, heads the ticket.
            ticket.AppendLine(type.ToString());
            ticket.AppendLine("Ticket ID: " + game.ticketId);
            ticket.AppendLine("Game ID: " + game.gameId);
            ticket.AppendLine("Ticket Time: " + game.ticketTime);
            AddBets(ticket, "Single", game.BetS);
            AddBets(ticket, "Double", game.BetD);
            AddBets(ticket, "Triple", game.BetT);
            // A null bet list adds no lines, here and in AddBets.
            if (game.GroupBs != null)
            {
                foreach (GroupBets bet in game.GroupBs)
                {
                    ticket.AppendLine("Group " + bet.groupID + " " + bet.seatNo + ": " + bet.chips);
                }
            }
            ticket.AppendLine("Total Bet: " + game.playedChips);
            ticket.AppendLine("Total Win: " + game.winChips);

            Linear barcode = new Linear();
            barcode.Type = BarcodeType.CODE128;
            barcode.Data = game.ticketId.ToString();
            ticket.AppendLine(barcode.drawBarcode());
            ticket.AppendLine(barcode.Data);
            // The job name joins the id and the type; for example, ticket 5012 claimed gives
            // 5012_CLAIM.
            Printer.Print(game.ticketId + "_" + type, ticket.ToString());
        }

        void AddBets(StringBuilder ticket, string kind, List<Bets> bets)
        {
            if (bets != null)
            {
                foreach (Bets bet in bets)
                {
                    ticket.AppendLine(kind + " " + bet.seatNo + ": " + bet.chips);
                }
            }
        }
    }
}
