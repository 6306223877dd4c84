/*
 * Defines serializable data records for bet tickets, spin results, unclaimed previous bets, game
 * history, result history and saved login preferences, plus two message-less exception types and a
 * table of bet-label strings. None of the classes hold logic: each constructor copies its
 * arguments into public fields. Any field a constructor does not take keeps its initializer or C#
 * default. Collections passed to constructors are stored by reference, so the caller and the new
 * object share one list or dictionary afterward. The several GameHistory overloads fill
 * progressively more fields, so which fields are set depends on the overload used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameUtil
{
    /// <summary>
    /// One bet ticket: a game id, ticket id, ticket time and the stake per seat.
    /// </summary>
    [Serializable]
    public class MultiBet
    {
        /// <summary>
        /// unique ticket id received from the server
        /// </summary>
        public string ticketID;
        /// <summary>
        /// unique id of the game recevied from api call
        /// </summary>
        public string gameID;
        /// <summary>
        /// Ticket time is kept as the string passed in, with no parsing.
        /// </summary>
        public string ticketTime;
        /// <summary>
        /// the dictionary will have seat name as a key and bet amount as a value.
        /// </summary>
        public Dictionary<string, int> multibetDict = new Dictionary<string, int>();
        /// <param name="gId"> unique id of the game recevied from api call</param>
        /// <param name="tickID">Unique ticket id received from the server.</param>
        /// <param name="dict">key is the seat name. Value is the bet amount on particular seat.</param>
        /// <param name="tickTime"> Time of the ticket printed</param>
        public MultiBet(string gId, string tickID, Dictionary<string, int> dict, string tickTime)
        {
            gameID = gId;
            ticketID = tickID;
            // Stores the caller's dictionary itself in place of the empty initializer; passing
            // null leaves the field null.
            multibetDict = dict;
            ticketTime = tickTime;
        }
    }

    /// <summary>
    /// Records one drawn spin: the lucky number as text, a bonus-spin value and the draw time as
    /// text.
    /// </summary>
    [Serializable]
    public class SpinHistory
    {
        public string luckyNo;
        public int bonusSpin;
        public string drawTime;
        public bool isBahar;
        /// <summary>
        /// The three-argument overload leaves isBahar false.
        /// </summary>
        public SpinHistory(string lNo, int bonus, string drawT) { drawTime = drawT; luckyNo = lNo; bonusSpin = bonus; }
        public SpinHistory(string lNo, int bonus, string dTime, bool bahar) { drawTime = dTime; luckyNo = lNo; bonusSpin = bonus; isBahar = bahar; }
    }

    /// <summary>
    /// State of the player's last bet round: whether it was claimed, the unclaimed amount, the bets
    /// placed, and the current and last game ids.
    /// </summary>
    [Serializable]
    public class PreviousSpinDetails
    {
        public bool betClaimed;
        public int unClaimedAmount;
        /// <summary>
        /// Game ids here are 64-bit numbers, while other records in this file keep game ids as
        /// strings.
        /// </summary>
        public System.Int64 currentGameID;
        public System.Int64 lastGameID;
        /// <summary>
        /// Replaced by the constructor's list, which stays shared with the caller.
        /// </summary>
        public List<BetDetails> lastbetArray = new List<BetDetails>();

        public PreviousSpinDetails(bool isClaimed, int unclaimedA, List<BetDetails> betDetails, System.Int64 cGID, System.Int64 lGID)
        {
            betClaimed = isClaimed;
            unClaimedAmount = unclaimedA;
            lastbetArray = betDetails;
            currentGameID = cGID;
            lastGameID = lGID;
        }

    }

    /// <summary>
    /// One stake on a seat, optionally tagged with a group id.
    /// </summary>
    [Serializable]
    public class BetDetails
    {
        public string groupID;
        public string seatName;
        public int betAmount;

        /// <summary>
        /// This overload leaves groupID null.
        /// </summary>
        public BetDetails(string sName, int bet)
        {
            seatName = sName;
            betAmount = bet;
        }
        public BetDetails(string gID, string sName, int bet)
        {
            groupID = gID;
            seatName = sName;
            betAmount = bet;
        }
    }

    /// <summary>
    /// Win totals per bet kind; every field starts at 0 and there is no explicit constructor.
    /// </summary>
    [Serializable]
    public class TotalWinAmount
    {
        public int singleWin;
        public int doubleWin;
        public int tripleWin;
        public int andarWin;
        public int baharWin;
    }

    /// <summary>
    /// Saved login and preference data; the parameterless constructor gives blank credentials and
    /// all switches off.
    /// </summary>
    [Serializable]
    public class UserLoginDetails
    {
        public string userName;
        public string passWord;
        public bool rememberMe;
        public bool printTicket;
        public bool muteB;
        public bool printGame;
        /// <summary>
        /// The parameterless constructor also sets 2; tutorialPlayed stays 0, date stays
        /// DateTime.MinValue, and the settings-panel fields stay false and null.
        /// </summary>
        public int timerType = 2;
        public int tutorialPlayed;
        public DateTime date;
        public bool settingPanelFirstOpen;
        public string settingPanelFirstOpenPlayerName;

        public UserLoginDetails()
        {
            userName = string.Empty;
            passWord = string.Empty;
            rememberMe = false;
            printTicket = false;
            muteB = false;
            printGame = false;
            timerType = 2;
        }
        /// <summary>
        /// Copies every field, including the ones the parameterless constructor leaves at default.
        /// </summary>
        public UserLoginDetails(string userN, string password, bool remember, bool printT, bool mute, bool pGame, int tType, int tutorialPlayed, DateTime date, bool settingPanelFirstOpen, string firstSettingsPlayerName)
        {
            userName = userN;
            passWord = password;
            rememberMe = remember;
            printTicket = printT;
            muteB = mute;
            printGame = pGame;
            timerType = tType;
            this.tutorialPlayed = tutorialPlayed;
            this.date = date;
            this.settingPanelFirstOpen = settingPanelFirstOpen;
            this.settingPanelFirstOpenPlayerName = firstSettingsPlayerName;
        }
    }

    /// <summary>
    /// Carries no message or data; callers can tell these conditions apart only by exception type.
    /// </summary>
    public class NotEnoughCoinsException : Exception
    {
        public NotEnoughCoinsException()
        {
        }
    }

    public class MaxLimitReachedException : Exception
    {
        public MaxLimitReachedException()
        {
        }
    }

    /// <summary>
    /// Snapshot of the pending round: spin number, game time, id, next spin and card data; no
    /// constructor argument sets hasData, so it stays false until assigned directly.
    /// </summary>
    [Serializable]
    public class ResetData
    {
        /// <summary>
        /// The spin no. of the current pending spin.
        /// </summary>
        public string spinNo;

        /// <summary>
        /// Time for pending game.
        /// </summary>
        public int gameTime;

        /// <summary>
        /// Id of the current pending spin.
        /// </summary>
        public string gameID;

        /// <summary>
        /// If there is a game ongoing?
        /// </summary>
        public bool hasData;

        /// <summary>
        /// The upcoming spin.
        /// </summary>
        public string nextSpin;
        /// <summary>
        /// Card data of the running round, as the server sends it.
        /// </summary>
        public string cardData;
        /// <summary>
        /// Stuff for  the reset data
        /// </summary>
        /// <param name="sN">The spin no. of the current pending spin.</param>
        /// <param name="gTime">Time for pending game.</param>
        /// <param name="gID"> Id of the current pending spin.</param>
        /// <param name="nS">The upcoming spin.</param>
        public ResetData(string sN, int gTime, string gID, string nS, string cardData)
        {
            spinNo = sN;
            gameTime = gTime;
            gameID = gID;
            nextSpin = nS;
            this.cardData = cardData;
        }
    }
    
    /// <summary>
    /// One played ticket's record: stake, win, three bet lists, group bets, chip balance before and
    /// after, and ticket details.
    /// </summary>
    [Serializable]
    public class GameHistory
    {
        // Game History Records
        /// <summary>
        /// Played chips for a particular game period
        /// </summary>
        public int playedChips;
        public int winChips;
        public int ticketId;
        public string gameId;
        public string luckyNo;
        public int bonusSpinVal;
        public List<GroupBets> GroupBs;
        public string DrawTime;
        public string ticketTime;
        public bool cancelled;
        public double comm;
        public bool hasBonus;
        public int startChip;
        public int endChip;
        public bool claimed;
        public string deviceType;
        public int timerType;
        public string gameName;
        /// <summary>
        /// The three bet lists start empty, but every constructor that takes lists replaces them,
        /// so passing null leaves them null; the four-argument overload keeps them empty and
        /// GroupBs null.
        /// </summary>
        public List<Bets> BetS = new List<Bets>();
        public List<Bets> BetD = new List<Bets>();
        public List<Bets> BetT = new List<Bets>();

        /// <summary>
        /// Sets only the id, stake, win and lucky number; every other field stays at its default.
        /// </summary>
        public GameHistory(string gameId, int bet, int win, string lucky)
        {
            this.gameId = gameId;
            playedChips = bet;
            winChips = win;
            luckyNo = lucky;
        }

        /// <summary>
        /// Fills the bet lists and the bonus value but leaves chip counts, times and ticket id at
        /// their defaults.
        /// </summary>
        public GameHistory(int played, int winChips, string gameID, int bonus, string lucky, List<Bets> betS,
            List<Bets> betD, List<Bets> betT, List<GroupBets> groupB)
        {
            playedChips = played;
            this.winChips = winChips;
            gameId = gameID;
            bonusSpinVal = bonus;
            luckyNo = lucky;
            BetS = betS;
            BetD = betD;
            BetT = betT;
            GroupBs = groupB;
        }

        /// <summary>
        /// Same as the previous overload, plus the start and end chip counts sP and eP.
        /// </summary>
        public GameHistory(int played, int winChips, string gameID, int bonus, string lucky, List<Bets> betS,
            List<Bets> betD, List<Bets> betT, List<GroupBets> groupB, int sP, int eP)
        {
            playedChips = played;
            this.winChips = winChips;
            gameId = gameID;
            bonusSpinVal = bonus;
            luckyNo = lucky;
            BetS = betS;
            BetD = betD;
            BetT = betT;
            GroupBs = groupB;
            startChip = sP;
            endChip = eP;
        }

        /// <summary>
        /// Adds the ticket time, the draw time (sTime) and the numeric ticket id to the previous
        /// overload.
        /// </summary>
        public GameHistory(int played, int winChips, string gameID, int bonus, string lucky, List<Bets> betS,
            List<Bets> betD, List<Bets> betT, List<GroupBets> groupB, int sP, int eP, string tTime, string sTime,
            int tID)
        {
            ticketTime = tTime;
            DrawTime = sTime;
            ticketId = tID;
            playedChips = played;
            this.winChips = winChips;
            gameId = gameID;
            bonusSpinVal = bonus;
            luckyNo = lucky;
            BetS = betS;
            BetD = betD;
            BetT = betT;
            GroupBs = groupB;
            startChip = sP;
            endChip = eP;
        }

        /// <summary>
        /// Argument order differs from the overloads above: the game id comes first, LNum fills
        /// luckyNo and powerS fills bonusSpinVal.
        /// </summary>
        public GameHistory(string gId, int played, int winChips, bool claim, int ticketID, List<Bets> betS,
            List<Bets> betD, List<Bets> betT, string LNum, int powerS, string drawTime, string tickTime,
            bool cancelledd, double commision, List<GroupBets> groupB, bool hasBonuss, int sP, int eP)
        {

            startChip = sP;
            endChip = eP;
            hasBonus = hasBonuss;
            GroupBs = groupB;
            comm = commision;
            cancelled = cancelledd;
            ticketTime = tickTime;
            gameId = gId;
            playedChips = played;
            this.winChips = winChips;
            claimed = claim;
            ticketId = ticketID;
            BetS = betS;
            BetD = betD;
            BetT = betT;
            luckyNo = LNum;
            bonusSpinVal = powerS;
            DrawTime = drawTime;

        }
        /// <summary>
        /// Sets everything the previous overload does, plus deviceType, timerType and gameName,
        /// which no other overload fills.
        /// </summary>
        public GameHistory(string gId, int played, int winChips, bool claim, int ticketID, List<Bets> betS,
            List<Bets> betD, List<Bets> betT, string LNum, int powerS, string drawTime, string tickTime,
            bool cancelledd, double commision, List<GroupBets> groupB, bool hasBonuss, int sP, int eP, string dType, int tType, string gName)
        {
            deviceType = dType;
            timerType = tType;
            startChip = sP;
            endChip = eP;
            hasBonus = hasBonuss;
            GroupBs = groupB;
            comm = commision;
            cancelled = cancelledd;
            ticketTime = tickTime;
            gameId = gId;
            playedChips = played;
            this.winChips = winChips;
            claimed = claim;
            ticketId = ticketID;
            BetS = betS;
            BetD = betD;
            BetT = betT;
            luckyNo = LNum;
            bonusSpinVal = powerS;
            DrawTime = drawTime;
            gameName = gName;
        }
    }

    /// <summary>
    /// A dated result line with a text result and a lucky number.
    /// </summary>
    [Serializable]
    public class ResultHistory
    {
        public string date;
        public string result;
        /// <summary>
        /// Unlike SpinHistory and GameHistory, this record holds the lucky number as an int.
        /// </summary>
        public int lucky;

        public ResultHistory(string datee, string resultt, int luck)
        {
            date = datee;
            result = resultt;
            lucky = luck;
        }
    }

    /// <summary>
    /// Stake on a single seat with its prize; GroupBets adds a group id to the same shape.
    /// </summary>
    [Serializable]
    public class Bets
    {
        public string seatNo;
        public int chips;
        /// <summary>
        /// Prize is a double here, while PayslipSlot.winPrize is an int.
        /// </summary>
        public double prize;

        public Bets(string seatN, int chips, double pri)
        {
            seatNo = seatN;
            this.chips = chips;
            prize = pri;
        }
    }

    [Serializable]
    public class GroupBets
    {
        public string groupID;
        public string seatNo;
        public int chips;
        public double prize;

        public GroupBets(string grpID, string seatN, int chips, double pri)
        {
            groupID = grpID;
            seatNo = seatN;
            this.chips = chips;
            prize = pri;
        }
    }

    /// <summary>
    /// Seat, stake and win prize for one payslip row, all stored exactly as passed.
    /// </summary>
    [Serializable]
    public class PayslipSlot
    {
        public string seat;
        public int chip;
        public int winPrize;
        public PayslipSlot(string seat, int chip, int winPrize)
        {
            this.winPrize = winPrize;
            this.chip = chip;
            this.seat = seat;
        }
    }
    
    public class ButtonSplits
    {
        /// <summary>
        /// Static but not readonly, so any code can reassign these labels at run time.
        /// </summary>
        public static string TopLine5 = "Topline With Odds 6:1";
        public static string Street3 = "Street With Odds 11:1";
        public static string Split12 = "Split With Odds 2:1";
        public static string Corner4 = "Corner With Odds 8:1";
        public static string Split2 = "Split With Odds 17:1";
        public static string Single1 = "Straight up With Odds 35:1";
        public static string Line6 = "Line With Odds 5:1";
        public static string Split18 = "Split With Odds 1:1";
    }
}
