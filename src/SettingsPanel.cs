using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The terminal's settings: printer game, game timer (short or long) and mute; Save keeps them in
/// UIManager and saves them with the user.
/// </summary>
public class SettingsPanel : MonoBehaviour
{
    public Toggle printerGameToggle;
    public Toggle shortTimerToggle;
    public Toggle longTimerToggle;
    public Toggle muteToggle;
    public Button saveBtn;

    void Start()
    {
        saveBtn.onClick.AddListener(OnSavePressed);
    }

    public void EnablePanel(bool enable)
    {
        UpdateGameDetails(UIManager.Instance.printerGame, UIManager.Instance.gameTimerIndex, UIManager.Instance.muteB);
        gameObject.SetActive(enable);
    }

    public void UpdateGameDetails(bool printerGame, int timerIndex, bool mute)
    {
        printerGameToggle.isOn = printerGame;
        shortTimerToggle.isOn = timerIndex == 2;
        longTimerToggle.isOn = timerIndex != 2;
        muteToggle.isOn = mute;
    }

    public void OnSavePressed()
    {
        UIManager.Instance.printerGame = printerGameToggle.isOn;
        UIManager.Instance.gameTimerIndex = shortTimerToggle.isOn ? 2 : 1;
        UIManager.Instance.muteB = muteToggle.isOn;
        AudioManager.Instance.MuteEffects(muteToggle.isOn);
        UIManager.Instance.SaveUser();
        gameObject.SetActive(false);
    }
}
