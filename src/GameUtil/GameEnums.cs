/*
 * Declares shared enums for device type, spin and game phases, buttons, timer kinds, time formats,
 * sound clips, info panels and random-bet modes, plus the internal GameCentre interface. A class
 * implementing GameCentre gets one method per kind of server reply. Most replies arrive as
 * unpacked values, and a few pass the raw SmartFoxServer command name and SFSObject through for
 * the implementer to read.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using Sfs2X.Entities.Data;

namespace GameUtil
{
    public enum GameDeviceType
    {
        PRINT,
        NORMAL
    }

    public enum GameSpinState
    {
        SESSION,
        SPINNING
    }

    // Current game state
    public enum GameState
    {
        /// <summary>
        /// No explicit values are set, so INITIATED is 0 and LAST_WARNING is 7, and reordering
        /// members changes the integer each name maps to.
        /// </summary>
        INITIATED,
        COUNTDOWN,
        WAITING_TO_END_TIME,
        SPINNING,
        SHOWING_RESULT,
        STOP_BETTING,
        STOP_COUNTDOWN,
        LAST_WARNING,
    }

    // Types of button
    public enum ButtonType
    {
        CLEAR,
        REPEAT,
        DOUBLE,
        INFO,
        ODD,
        EVEN,
        TRIPLE,
        EXIT,
        TAKE,
        BET,
        CANCELSPECIFIC,
        REMOVE
    }

    public enum GameTimerType
    {
        TIMER,
        SPIN
    }

    public enum TimeFormat
    {
        SEC,
        MIN_SEC
    }

    // audio clips / sound
    public enum Music
    {
        /// <summary>
        /// The 28 clips take 0 to 27 by declaration order, so inserting a member shifts every later
        /// value.
        /// </summary>
        PLACE_BETS,
        WHEEL_SPIN,
        FINAL_CHANCE,
        WIN,
        COIN_ANIMATION,
        NO_MORE_BET,
        CHIPS,
        BUTTON,
        UNDO,
        WHEEL_STOP,
        INFO_BTN,
        RED,
        BLACK,
        GREEN,
        NO_WIN,
        FINAL_NUMBER,
        BET,
        ODD,
        EVEN,
        SEC30,
        PLAY_PLEASE,
        NO_MORE_BET_2,
        COUNTDOWN,
        INFO,
        HOUSE_CARD,
        ANDAR,
        BAHAR,
        AFTER_SPIN
    }

    public enum InfoPanelType
    {
        COMMON,
        UNIQUE
    }

    public enum RandomBet
    {
        FULL,
        PARTIAL,
        NONE
    }

    // Methods to be executed on client response
    internal interface GameCentre
    {
        /// <summary>
        /// These are read-only to callers, and each implementer supplies its own game time and
        /// name.
        /// </summary>
        int gameTimeR { get; }
        string gameNameR { get; }

        void StopGame();
        void UpdateGameTimer(int v, bool hideTimer);
        void ClearGame();

        /// <summary>
        /// gType selects between the PRINT and NORMAL device variants declared above.
        /// </summary>
        void InitGame(string gameID, GameDeviceType gType);

        void UpdateStatusMsg(string data);
        /// <summary>
        /// Carries the full initial room snapshot in one call, including balance, bet limits,
        /// power-spin state, spin history, and card and round data.
        /// </summary>
        void UpdateInitResponse(int balance, int inplay, string roomID, int gameTime, string rules, int singleBetLimit, int doubleBetLimit, int tripleBetLimit, bool powerSpinMode, int powerSpinValue, List<SpinHistory> spinHistory, bool gameStarted, PreviousSpinDetails previousSD, string spinID, string nextSpin, int totalGTime, string cardData, int roundData);
        void UpdateCurrentTimeResponse(int sec);
        void UpdateRoundTwoResponse(int sec, Dictionary<string, int> seatBet);
        void UpdateLuckyResponse(string luckyNumber, bool hasWin,
               int betAmount, int winAmount, TotalWinAmount TWA, List<SpinHistory> spinHistory, int bal, string gID, bool powerSpinM, int powerSpinV);
        /// <summary>
        /// Receives the command name and SFSObject unparsed, leaving field reading to the
        /// implementer, and the stop and not-claimed replies work the same way.
        /// </summary>
        void UpdateCheckNetworkResponse(string cmd, SFSObject obj);
        void UpdateStopResponse(string cmd, SFSObject obj);
        void UpdateBonusResponse(bool powerMode, int powerValue);
        void UpdateResetResponse(ResetData rData, string spinID);
        void UpdateBetSavedResponse(GameHistory ticketData, int balance, string ticketID, string nextSpinHis);
        void UpdateClaimTicketResponse(string ticketID, int bal);
        void UpdateAutoClaimResponse(bool autoC);
        void UpdateClaimTodayTicketResponse(int bal);
        void UpdateNotClaimedResponse(string cmd, SFSObject obj);
        void UpdateDeleteResponse(string tid, int balance);

        void UpdateBetResponse(int bal, int betInplay);
        void UpdateBetErrorResponse();
        void UpdateStopBettingResponse();
        void UpdateBetNotSavedResponse(int bal);
        void UpdateClearResponse(int bal, int betInplay);
        void UpdateBettingResponse(ISFSObject dt, int bal, int betInplay);
        void UpdateDoubleResponse(int bal, int betInplay, ISFSArray seatsChipsDoubeArr);
        void UpdateTransferPointResponse(int tPoint);
        void UpdateAdjustPointResponse(int aPoint);
    }
}
