/*
 * Each test starts from a reset Engine, its own PlayerPrefs file and a freshly built main scene.
 * It then loads a board through UIManager or a TestScene and drives it by calling its methods,
 * clicking, sending messages by path through Commands, and stepping Engine frames by hand. Checks
 * of fades, spins and delayed updates therefore count frames explicitly. The checks read back
 * animator clips, sprite names, scales, active flags and the last sound effect played.
 */
using System;
using System.IO;
using Aptitude;
using DC1;
using TC1;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The DC1 and TC1 boards as SwitchGame loads them into the main scene, the loading screen and the
/// small animation helpers.
/// </summary>
public class BoardTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test. The PlayerPrefs
    /// path gets a random file name, so preferences saved by one test are not read by the next.
    /// </summary>
    public BoardTests()
    {
        Engine.Reset();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        MainScene.Build();
        // Steps one frame so the built scene has run once before any test acts on it.
        Engine.Frame(Engine.frameTime);
    }

    /// <summary>
    /// Switches the main scene to a board by its GameType, passing the enum's name as the second
    /// argument. It steps one frame before returning the root object from UIManager.Instance.game.
    /// </summary>
    static GameObject Load(GameType type)
    {
        UIManager.Instance.SwitchGame(type, type.ToString());
        Engine.Frame(Engine.frameTime);
        return UIManager.Instance.game;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(Engine.frameTime);
        }
    }

    /// <summary>
    /// Name of the clip last played on the effects source, used to check which sound an action
    /// triggered.
    /// </summary>
    static string Played()
    {
        return AudioManager.Instance.effectsSource.lastPlayed.name;
    }

    [Fact]
    public void WheelLoadsIdleFromTheLobbyAndCrossFadesOnStartAndStop()
    {
        using TestScene scene = new TestScene("cashier", "DC1");
        // The DC1 scene opened as "cashier" is disposed at the end of the method by the using
        // declaration. The wheel must come up with the bonus flag set, the "DoubleChance" clip,
        // and the coin particles parented to the centre wheel, hidden and at scale 0.66.
        WheelDC wheel = GameObject.Find("DC1/Wheel").GetComponent<WheelDC>();
        Assert.True(GameController.Instance.playerBonus);
        Animator anim = wheel.centerWheel.GetComponent<Animator>();
        Assert.Equal("DoubleChance", anim.currentClip);
        Assert.Same(wheel.centerWheel.transform, wheel.coinPS.transform.parent);
        Assert.False(wheel.coinPS.gameObject.activeSelf);
        Assert.Equal(new Vector3(0.66f, 0.66f, 0.66f), wheel.coinPS.transform.localScale);
        // Start and stop each switch the animator straight to the given clip name, with no frame
        // stepped in between.
        wheel.StartCenterWheelRotation("spin");
        Assert.Equal("spin", anim.currentClip);
        wheel.StopCenterWheelRotation("stop7");
        Assert.Equal("stop7", anim.currentClip);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void PowerSpinPicksOneBasedSpriteAndLiftsResultOnlyWithBonus()
    {
        GameDC game = Load(GameType.DC1).GetComponent<GameDC>();
        WheelDC wheel = game.GetComponentInChildren<WheelDC>();
        Transform result = game.Result.transform;
        GameController.Instance.playerBonus = true;
        game.powerSpinValue = 3;
        game.powerSpinMode = true;
        // With power spin mode on and a value of 3, sending OnXAnimComplete to the centre wheel by
        // path shows the "Power3" sprite and raises the result text to y 15.
        Commands.Run("send DC1/Wheel/CenterWheel OnXAnimComplete");
        Assert.Equal("Power3", wheel.powerSpinImg.sprite.name);
        Assert.True(wheel.powerSpinImg.gameObject.activeSelf);
        Assert.Equal(15f, result.localPosition.y);
        // The expected sprite for value 0 is "Power1", not "Power0".
        wheel.ShowPowerModeOnSpin(0, true);
        Assert.Equal("Power1", wheel.powerSpinImg.sprite.name);
        GameController.Instance.playerBonus = false;
        // Without the player bonus, a spin hides the image, keeps the last sprite and puts the
        // result back to y 0.
        wheel.ShowPowerModeOnSpin(4, false);
        Assert.Equal("Power1", wheel.powerSpinImg.sprite.name);
        Assert.False(wheel.powerSpinImg.gameObject.activeSelf);
        Assert.Equal(0f, result.localPosition.y);
    }

    [Fact]
    public void ResetPulsesOnlyAfterAPowerSpin()
    {
        WheelDC wheel = Load(GameType.DC1).GetComponentInChildren<WheelDC>();
        Animator anim = wheel.centerWheel.GetComponent<Animator>();
        Text result = wheel.GetComponentInParent<GameDC>().Result;
        // Without the bonus, a reset after a spin leaves the "spin" clip running.
        wheel.StartCenterWheelRotation("spin");
        wheel.ShowPowerModeOnSpin(2, false);
        wheel.ShowPowerModeOnReset(2, false);
        Assert.Equal("spin", anim.currentClip);

        GameController.Instance.playerBonus = true;
        wheel.ShowPowerModeOnSpin(2, true);
        // The result is hidden by hand to check that ShowPowerModeAfterSpin turns it back on.
        result.gameObject.SetActive(false);
        wheel.ShowPowerModeAfterSpin(2, true);
        Assert.True(wheel.powerSpinImg.gameObject.activeSelf);
        Assert.True(result.gameObject.activeSelf);
        wheel.ShowPowerModeOnReset(2, true);
        // After a bonus power spin, reset switches to "centreWheelAnim" and starts the power image
        // fully transparent. Ten frames later the image has faded in and the result has shrunk
        // below scale 1.
        Assert.Equal("centreWheelAnim", anim.currentClip);
        Assert.Equal(0f, wheel.powerSpinImg.color.a);
        Frames(10);
        Assert.True(wheel.powerSpinImg.color.a > 0f);
        Assert.True(result.transform.localScale.x < 1f);
        // A new spin ends the pulse, and ten frames later the result is back at scale one.
        wheel.ShowPowerModeOnSpin(2, true);
        Frames(10);
        Assert.Equal(Vector3.one, result.transform.localScale);
    }

    [Fact]
    public void ThrowCoinsShowsAndPlaysTheBurstUntilReset()
    {
        WheelDC wheel = Load(GameType.DC1).GetComponentInChildren<WheelDC>();
        wheel.ThrowCoins();
        Assert.True(wheel.coinPS.gameObject.activeInHierarchy);
        Assert.True(wheel.coinPS.isPlaying);
        Assert.Equal("COIN_ANIMATION", Played());
        // A reset with no bonus turns the coin burst off again.
        wheel.ShowPowerModeOnReset(0, false);
        Assert.False(wheel.coinPS.gameObject.activeSelf);
    }

    [Fact]
    public void ClickingAChipPicksItAndResetsTheOneBefore()
    {
        Game game = Load(GameType.TC1).GetComponent<Game>();
        // Index 1 of selectedChip holds the 5 chip and index 2 the 10 chip, as the curChip checks
        // show.
        GameObject five = game.selectedChip[1], ten = game.selectedChip[2];
        Transform face = five.transform.GetChild(0);
        game.ShowChipHighlight = false;
        // With the highlight off, clicking picks the chip and enlarges it to 1.2 but keeps the
        // highlight hidden. The chip's face then turns over the next three frames.
        Engine.Click(five);
        Assert.Equal(5, game.curChip);
        Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), five.transform.localScale);
        Assert.False(game.chipHighlight.gameObject.activeSelf);
        Frames(3);
        Assert.NotEqual(Vector3.zero, face.localEulerAngles);

        game.ShowChipHighlight = true;
        // Picking another chip freezes the first chip's face where it is and restores its scale
        // and selection. It also moves the highlight onto the new chip's local position.
        Engine.Click(ten);
        Vector3 stopped = face.localEulerAngles;
        Frames(3);
        Assert.Equal(stopped, face.localEulerAngles);
        Assert.Equal(10, game.curChip);
        Assert.Equal(Vector3.one, five.transform.localScale);
        Assert.False(five.GetComponent<BetChip_TC>().selected);
        Assert.True(ten.GetComponent<BetChip_TC>().selected);
        Assert.True(game.chipHighlight.gameObject.activeSelf);
        Assert.Equal(ten.transform.localPosition, game.chipHighlight.transform.localPosition);
    }

    [Fact]
    public void PointerEnterAndExitScaleAChip()
    {
        Load(GameType.TC1);
        Commands.Run("enter TC1/Chips/Chip1");
        Transform chip = GameObject.Find("TC1/Chips/Chip1").transform;
        Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), chip.localScale);
        Commands.Run("exit TC1/Chips/Chip1");
        Assert.Equal(Vector3.one, chip.localScale);
    }

    [Fact]
    public void LoaderMovesTheSliderOnTheNextFrameAndSetsItsText()
    {
        GameObject loading = Engine.FindAny("Canvas/Loading");
        loading.SetActive(true);
        GenericLoader loader = loading.GetComponent<GenericLoader>();
        loader.SetProgress(0.4f);
        // The slider takes the new value one frame after SetProgress, so it still reads 0 until
        // Engine.Frame runs.
        Assert.Equal(0f, loader.slider.value);
        Engine.Frame(Engine.frameTime);
        Assert.Equal(0.4f, loader.slider.value);
        loader.SetLoadingTxt("Loading DC1");
        Assert.Contains("Canvas/Loading/Text: Loading DC1", Commands.Run("show Canvas/Loading"));
    }

    [Fact]
    public void AnimationEndAndScoreCardHideTheirObject()
    {
        WheelDC wheel = Load(GameType.DC1).GetComponentInChildren<WheelDC>();
        wheel.ThrowCoins();
        // DisableObject is delivered as a message and turns the coin object off.
        wheel.coinPS.gameObject.SendMessage("DisableObject");
        Assert.False(wheel.coinPS.gameObject.activeSelf);
        Load(GameType.TC1);
        // GameObject.Find skips inactive objects, so null means the score card was turned off or
        // removed.
        Commands.Run("send TC1/HistoryScoreCard DisableObject");
        Assert.Null(GameObject.Find("TC1/HistoryScoreCard"));
    }
}
