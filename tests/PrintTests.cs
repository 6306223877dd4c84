/*
 * Builds the main scene with no server, adds one ticket to GameController's history and calls
 * PrintTicket. It then reads the text file the print job writes into the PRINTER_OUT folder. The
 * folder is set before the scene is built, and one engine frame runs before the ticket is added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aptitude;
using GameUtil;
using UnityEngine;
using Xunit;

/// <summary>
/// A reprint from the cashier panel goes through the print job to the printer stand-in's folder.
/// </summary>
public class PrintTests
{
    [Fact]
    public void ReprintWritesTheTicketWithItsBarcode()
    {
        string dir = Path.Combine(Path.GetTempPath(), "printed-" + Guid.NewGuid());
        Environment.SetEnvironmentVariable("PRINTER_OUT", dir);
        Engine.Reset();
        MainScene.Build();
        Engine.Frame(Engine.frameTime);
        GameController.Instance.gameHistory.Add(new GameHistory("DC1-77", 30, 70, false, 1234,
            new List<Bets> { new Bets("7", 10, 0) }, new List<Bets> { new Bets("12", 10, 0) }, new List<Bets>(), "7", 0, "10:05",
            "2024-05-01 10:01", false, 0, new List<GroupBets> { new GroupBets("G1", "1-3", 10, 0) }, false, 100, 140));
        UIManager.Instance.Print = true;
        UIManager.Instance.infoPanel.selectedTicket = "1234";
        // With Print on and selectedTicket set to 1234, PrintTicket writes 1234_REPRINT.txt.
        UIManager.Instance.infoPanel.PrintTicket();

        string[] lines = File.ReadAllLines(Path.Combine(dir, "1234_REPRINT.txt"));
        Assert.Equal(new[] { "REPRINT", "Ticket ID: 1234", "Game ID: DC1-77", "Ticket Time: 2024-05-01 10:01", "Single 7: 10",
            "Double 12: 10", "Group G1 1-3: 10", "Total Bet: 30", "Total Win: 70" }, lines[..9]);
        Assert.Equal("1234", lines[10]);
        Directory.Delete(dir, true);
    }
}
