/*
 * Walks the app from start to exit through TestScene: connecting, losing the server, logging in
 * with good and bad accounts, first-login settings, remember-me, expired passwords, and entering
 * and leaving games. Tests that need a restart click Exit, call Engine.Reset and then scene.Start,
 * which rebuilds the main scene against the same server and PlayerPrefs file. Whatever the app
 * saved therefore shows on the second start. The server is steered with Command and Stop, and the
 * scene's reactions are awaited with Until.
 */
using System.IO;
using Aptitude;
using UnityEngine;
using Xunit;

/// <summary>
/// Start, connect, log in, lobby, enter a game and leave, through the host's scene.
/// </summary>
public class StartTests
{
    [Fact]
    public void ConnectUnlocksLoginAndServerDownShowsNetworkError()
    {
        using (TestScene scene = new TestScene())
        {
            // Once connected, the Name input is listed without the locked marker. Stopping the
            // server raises the retry panel, and a failed retry leads to the network error panel
            // with the field locked.
            Assert.Contains("Canvas/Login/Name [input]", scene.Run("show Canvas/Login"));
            scene.server.Stop();
            TestScene.Until(() => TestScene.Visible("Canvas/RetryConPanel"));
            scene.Run("click Canvas/RetryConPanel/Retry");
            TestScene.Until(() => TestScene.Visible("Canvas/NetworkErrorPanel"));
            Assert.Contains("[input, locked]", scene.Run("show Canvas/Login/Name"));
        }
    }

    [Fact]
    public void SlowConnectionShowsAlert()
    {
        using (TestScene scene = new TestScene())
        {
            // With the server lagging, a fresh start raises the Slow Internet alert.
            scene.server.Command("lag 1500");
            scene.Run("click Canvas/Login/Exit");
            Engine.Reset();
            scene.Start();
            Assert.StartsWith("Slow Internet", TestScene.TextOf("Canvas/PopupManager/Alert/Text"));
        }
    }

    [Fact]
    public void LoginFillsLobbyAndHeaderAndRemembersFirstLogin()
    {
        using (TestScene scene = new TestScene())
        {
            // On the first cashier login the name field is cleared and the header shows the
            // greeting and balance. The Select GameType alert and the settings panel open, and
            // Print is on for the cashier.
            scene.LogIn("cashier", "pass");
            TestScene.Until(() => TestScene.Visible("Canvas/Lobby/Games/STW1"));
            Assert.Equal("", TestScene.TextOf("Canvas/Login/Name"));
            Assert.Equal(new[] { "DC1", "TC1", "STW1" }, GameController.Instance.assginedGames);
            Assert.Equal("Welcome, cashier", TestScene.TextOf("Canvas/Header/Username"));
            Assert.Equal("5000", TestScene.TextOf("Canvas/Header/Balance"));
            Assert.Equal("Select GameType", TestScene.TextOf("Canvas/PopupManager/Alert/Text"));
            Assert.True(TestScene.Visible("Canvas/SettingsPanel"));
            Assert.Contains("ShortTimer [x]", scene.Run("show Canvas/SettingsPanel"));
            Assert.True(UIManager.Instance.Print);

            // After logging out and restarting, the same login skips the settings panel, so the
            // first login is remembered across the restart.
            scene.Run("click Canvas/Lobby/Exit");
            TestScene.Until(() => TestScene.Visible("Canvas/Login"));
            scene.Run("click Canvas/Login/Exit");
            Engine.Reset();
            scene.Start();
            scene.LogIn("cashier", "pass");
            TestScene.Until(() => TestScene.Visible("Canvas/Lobby"));
            Assert.False(TestScene.Visible("Canvas/SettingsPanel"));
        }
    }

    [Fact]
    public void RememberMeKeepsFieldsAcrossRestart()
    {
        using (TestScene scene = new TestScene())
        {
            // With RememberMe on, the name stays in the field after login and after a restart.
            // Unlike the cashier, the player account has Print off.
            scene.Run("set Canvas/Login/RememberMe true");
            scene.LogIn("player", "pass");
            TestScene.Until(() => TestScene.Visible("Canvas/Lobby"));
            Assert.Equal("player", TestScene.TextOf("Canvas/Login/Name"));
            Assert.False(UIManager.Instance.Print);
            scene.Run("click Canvas/Lobby/Exit");
            Engine.Reset();
            scene.Start();
            Assert.Contains("Name [input]: player", scene.Run("show Canvas/Login/Name"));
        }
    }

    [Fact]
    public void LoginErrorsShowTheirMessages()
    {
        using (TestScene scene = new TestScene())
        {
            // A wrong password sets only the LoginError text. The blocked account also shows that
            // same text in the message pop-up.
            scene.LogIn("cashier", "wrong");
            TestScene.Until(() => TestScene.TextOf("Canvas/Login/LoginError") != "");
            Assert.False(TestScene.Visible("Canvas/PopupManager/Message"));

            scene.LogIn("blocked", "pass");
            TestScene.Until(() => TestScene.Visible("Canvas/PopupManager/Message"));
            Assert.Equal(TestScene.TextOf("Canvas/Login/LoginError"), TestScene.TextOf("Canvas/PopupManager/Message/Text"));

            // With the build name set to 0.1, the login ends in the UpdateDialog and buildPath is
            // opened as a URL. The real name is put back right after the click, because
            // GameSettings.Instance is shared by every later step and test.
            string build = GameSettings.Instance.buildName;
            GameSettings.Instance.buildName = "0.1";
            scene.LogIn("cashier", "pass");
            GameSettings.Instance.buildName = build;
            TestScene.Until(() => TestScene.Visible("Canvas/UpdateDialog"));
            Assert.Equal(GameSettings.Instance.buildPath, Application.openedURL);
        }
    }

    [Fact]
    public void ExpiredPasswordIsChangedThroughTheDialog()
    {
        using (TestScene scene = new TestScene())
        {
            scene.LogIn("expired", "pass");
            TestScene.Until(() => TestScene.Visible("Canvas/PasswordDialog"));
            // A wrong old password keeps the dialog open and shows INCORRECT_OLD_PASSWORD. The
            // right one closes it with PASSWORD_CHANGED_EXP, and the new password then reaches the
            // lobby.
            scene.Run("type Canvas/PasswordDialog/OldPassword nope");
            scene.Run("type Canvas/PasswordDialog/NewPassword fresh");
            scene.Run("click Canvas/PasswordDialog/Submit");
            TestScene.Until(() => TestScene.TextOf("Canvas/PopupManager/Alert/Text") == Constants.INCORRECT_OLD_PASSWORD);
            Assert.True(TestScene.Visible("Canvas/PasswordDialog"));
            scene.Run("type Canvas/PasswordDialog/OldPassword pass");
            scene.Run("type Canvas/PasswordDialog/NewPassword fresh");
            scene.Run("click Canvas/PasswordDialog/Submit");
            TestScene.Until(() => TestScene.TextOf("Canvas/PopupManager/Alert/Text") == Constants.PASSWORD_CHANGED_EXP);
            Assert.False(TestScene.Visible("Canvas/PasswordDialog"));
            scene.LogIn("expired", "fresh");
            TestScene.Until(() => TestScene.Visible("Canvas/Lobby"));
        }
    }

    [Fact]
    public void EnteringAGameSwitchesToItsTypeAndLeavingReturns()
    {
        using (TestScene scene = new TestScene("cashier", "DC1"))
        {
            // The constructor's room argument entered DC1, so the game type, the /DC1 root, the
            // header, spinID and playerBonus are all set.
            Assert.Equal(GameType.DC1, UIManager.Instance.gameType);
            Assert.True(TestScene.Visible("/DC1"));
            Assert.True(TestScene.Visible("Canvas/Header"));
            Assert.Equal("5021", GameController.Instance.spinID);
            Assert.True(GameController.Instance.playerBonus);

            // Kicking the cashier from the server returns the scene to the lobby and destroys the
            // /DC1 root.
            scene.server.Command("kick cashier");
            TestScene.Until(() => TestScene.Visible("Canvas/Lobby/Games/DC1"));
            Assert.Null(Engine.FindAny("/DC1"));

            scene.Run("click Canvas/Lobby/Games/STW1");
            TestScene.Until(() => UIManager.Instance.gameType == GameType.STW1);
            // The claim pop-up is switched on by hand to check that leaving through Exit and Yes
            // turns it off along with hiding the header.
            Engine.FindAny("Canvas/Header/ClaimPopup").SetActive(true);
            scene.Run("click Canvas/Header/Exit");
            scene.Run("click Canvas/AlertBox/Yes");
            TestScene.Until(() => TestScene.Visible("Canvas/Login"));
            Assert.False(TestScene.Visible("Canvas/Header"));
            Assert.False(Engine.FindAny("Canvas/Header/ClaimPopup").activeSelf);

            scene.Run("click Canvas/Login/Exit");
            // Exit on the login screen requests application quit.
            Assert.True(Application.quitRequested);
        }
    }

    [Fact]
    public void ServerStopInGameShowsRetryPanel()
    {
        using (TestScene scene = new TestScene("player", "TC1"))
        {
            // Losing the server mid-game drops back to the login screen with the header hidden and
            // the retry panel shown over it.
            scene.server.Stop();
            TestScene.Until(() => TestScene.Visible("Canvas/RetryConPanel"));
            Assert.True(TestScene.Visible("Canvas/Login"));
            Assert.False(TestScene.Visible("Canvas/Header"));
        }
    }
}
