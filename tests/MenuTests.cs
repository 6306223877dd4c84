/*
 * Checks the player's menu, the audio pop-up, chip sounds and the settings panel through TestScene
 * commands. Mute state is read both from UIManager's flags and from AudioManager's effects and
 * music sources. Sliders are set with set commands, where 1 means muted, and show commands return
 * a line of text per object for the tests to match. The settings test restarts the scene with
 * Engine.Reset and Start to see saved choices return, and the last test reads
 * GameSettings.Instance with no scene built at all.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Menu, audio pop-up, sound, settings and the settings asset, through the host's scene.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Shorthand for the effects AudioSource that the mute checks read.
    /// </summary>
    static AudioSource Effects { get { return AudioManager.Instance.effectsSource; } }

    [Fact]
    public void MenuOpensHistoryAndRulesAndItsSlidersMute()
    {
        using (TestScene scene = new TestScene("player", "DC1"))
        {
            scene.Run("click Canvas/Header/Menu");
            // A value of 0.5 does not mute. Only 1 sets muteB, and MuteBG at 1 mutes the music
            // source as well.
            scene.Run("set Canvas/MenuPanel/MuteSound 0.5");
            Assert.False(UIManager.Instance.muteB);
            scene.Run("set Canvas/MenuPanel/MuteSound 1");
            scene.Run("set Canvas/MenuPanel/MuteBG 1");
            Assert.True(UIManager.Instance.muteB && UIManager.Instance.muteBG);
            Assert.True(Effects.mute && AudioManager.Instance.musicSource.mute);

            // History in the menu closes the menu and opens the player's InfoPanelNormal rather
            // than the cashier panel.
            scene.Run("click Canvas/MenuPanel/History");
            Assert.False(TestScene.Visible("Canvas/MenuPanel"));
            Assert.True(TestScene.Visible("Canvas/InfoPanelNormal"));

            scene.Run("click Canvas/Header/Menu");
            // After reopening, the menu shows the slider still at 1, so the mute choice outlives
            // closing the menu.
            Assert.Contains("MuteSound [slider]: 1", scene.Run("show Canvas/MenuPanel"));
            scene.Run("click Canvas/MenuPanel/Rules");
            Assert.True(TestScene.Visible("Canvas/RulesPage"));
            Assert.False(TestScene.Visible("Canvas/MenuPanel"));
        }
    }

    [Fact]
    public void AudioPopUpStartsFromFlagsAndOkMutes()
    {
        using (TestScene scene = new TestScene("player", "DC1"))
        {
            scene.Run("click Canvas/Header/Audio");
            // The pop-up slider starts at 0 because muteB is off. Setting it to 1 sets muteB at
            // once, but the effects source is muted only when OK is clicked, and the music stays
            // on.
            Assert.Contains("Sound [slider]: 0", scene.Run("show Canvas/AudioPopUp/Sound"));
            scene.Run("set Canvas/AudioPopUp/Sound 1");
            Assert.True(UIManager.Instance.muteB);
            Assert.False(Effects.mute);
            scene.Run("click Canvas/AudioPopUp/OK");
            Assert.True(Effects.mute);
            Assert.False(AudioManager.Instance.musicSource.mute);
            Assert.False(TestScene.Visible("Canvas/AudioPopUp"));
        }
    }

    [Fact]
    public void ChipSoundPlaysUnlessMuted()
    {
        using (TestScene scene = new TestScene("player", "TC1"))
        {
            scene.Run("click /TC1/Chips/Chip5");
            // show lists the source with its clip and play count, and carriage returns are
            // stripped so the comparison holds across newline styles. After muting, the second
            // chip click leaves the count at 1 and the source is shown as muted.
            Assert.Equal("/Audio/Effects [audio]: CHIPS, played 1\n", scene.Run("show /Audio/Effects").Replace("\r", ""));
            scene.Run("click Canvas/Header/Menu");
            scene.Run("set Canvas/MenuPanel/MuteSound 1");
            scene.Run("click /TC1/Chips/Chip10");
            Assert.Equal("/Audio/Effects [audio, muted]: CHIPS, played 1\n", scene.Run("show /Audio/Effects").Replace("\r", ""));
        }
    }

    [Fact]
    public void SettingsAreSavedAndComeBackAfterRestart()
    {
        // No user is passed, so the test logs in by itself and gets the settings panel that a
        // first login opens.
        using (TestScene scene = new TestScene())
        {
            scene.LogIn("player", "pass");
            TestScene.Until(() => TestScene.Visible("Canvas/SettingsPanel"));
            scene.Run("set Canvas/SettingsPanel/PrinterGame true");
            scene.Run("set Canvas/SettingsPanel/Mute true");
            scene.Run("set Canvas/SettingsPanel/LongTimer true");
            scene.Run("click Canvas/SettingsPanel/Save");
            Assert.False(TestScene.Visible("Canvas/SettingsPanel"));
            Assert.True(Effects.mute);
            // LongTimer maps to gameTimerIndex 1.
            Assert.Equal(1, UIManager.Instance.gameTimerIndex);

            scene.Run("click Canvas/Lobby/Exit");
            // The scene is rebuilt from scratch, yet the saved flags come back from PlayerPrefs
            // before login. The PrinterGame toggle is set again once the lobby shows.
            Engine.Reset();
            scene.Start();
            Assert.True(UIManager.Instance.printerGame && UIManager.Instance.muteB);
            scene.LogIn("player", "pass");
            TestScene.Until(() => TestScene.Visible("Canvas/Lobby"));
            Assert.True(Engine.FindAny("Canvas/SettingsPanel/PrinterGame").GetComponent<UnityEngine.UI.Toggle>().isOn);
        }
    }

    [Fact]
    public void GameSettingsLoadsTheShippedAsset()
    {
        // Loads the shipped settings asset with no scene, checking its host, test port, zone and
        // REST URL prefix.
        GameSettings settings = GameSettings.Instance;
        Assert.Equal("127.0.0.1", settings.host);
        Assert.Equal(9934, settings.testPort);
        Assert.Equal("BettingZone", settings.zone);
        Assert.StartsWith("https://cp.elveren.example/", settings.restUrl);
    }
}
