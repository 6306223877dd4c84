/*
 * Holds the terminal's settings, restores them from PlayerPrefs in Awake and writes them back in
 * SaveUser. It moves the main scene between login, lobby and a game. SwitchGame loads a game scene
 * additively, StopGame halts its coroutines, ClearGame resets the player's draw state and hides
 * the info panels, and UnloadGameScene drops the scene. Start wires the menu and audio popups to
 * AudioManager's mute calls and applies the loaded mute flags. This relies on
 * AudioManager.Instance having been set in its Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Aptitude;
using GameUtil;
using LitJson;
using PrinterComponents;

/// <summary>
/// Switches the panels of the main scene and keeps the terminal's settings.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public GameObject login;
    public GameObject lobby;
    public GameObject header;
    public GameObject frontPanel;
    public GameObject retryConPanel;
    public GameObject networkErrorPanel;
    public GameObject updateDialog;
    public GameObject passwordDialog;
    public SettingsPanel settingsPanel;
    public PopupManager popupManager;
    public PrintJob printJob;
    public InfoPanel infoPanel;
    public InfoPanelNormal infoPanelNormal;
    public MenuPanel menuPanel;
    public AudioPopUp audioPopUp;
    public Sprite[] rulesSprites;

    public GameObject game;
    public GameType gameType;
    /// <summary>
    /// SettingsPanel reads 2 as the short timer and any other value as the long one; it saves 1 for
    /// long.
    /// </summary>
    public int gameTimerIndex = 2;
    public GameDeviceType deviceType;

    public bool printerGame;
    public bool rememberMe;
    public bool muteB;
    public bool muteBG;
    public bool claimPrint;
    public bool cancelPrint;
    /// <summary>
    /// True only at a printer device; GameController.PrintTicket prints nothing unless it is set.
    /// </summary>
    public bool Print;
    public bool firstOpenSettings;
    public string firstSettingsPlayerName = string.Empty;

    void Awake()
    {
        Instance = this;
        LoadUser();
        // The claim and cancel print choices live in their own PlayerPrefs keys, not in
        // UserLoginDetails, and default to off.
        claimPrint = PlayerPrefs.GetInt("PJPGDcl", 0) == 1;
        cancelPrint = PlayerPrefs.GetInt("PJPGDccl", 0) == 1;
    }

    void Start()
    {
        menuPanel.Init();
        // History from the menu opens the cashier panel straight on its history tab; the normal
        // panel ignores the flag.
        menuPanel.historyPressed = () => OpenInfoPanel(true);
        menuPanel.muteSoundAction = AudioManager.Instance.MuteEffects;
        menuPanel.muteBGSoundAction = AudioManager.Instance.MuteMusic;
        audioPopUp.Init();
        audioPopUp.muteSoundAction = AudioManager.Instance.MuteEffects;
        audioPopUp.muteBGSoundAction = AudioManager.Instance.MuteMusic;
        infoPanel.Init();
        infoPanelNormal.Init();
        // Applies the mute flags loaded in Awake; LoadUser does not set muteBG, so it keeps its
        // inspector value here.
        AudioManager.Instance.MuteEffects(muteB);
        AudioManager.Instance.MuteMusic(muteBG);
    }

    public void RestLoginAndLobby(bool showLogin, bool showLobby)
    {
        login.SetActive(showLogin);
        lobby.SetActive(showLobby);
    }

    /// <summary>
    /// Loads the game's scene and hands its id and rules to the info panels.
    /// </summary>
    public void SwitchGame(GameType type, string roomName)
    {
        gameType = type;
        frontPanel.SetActive(false);
        EnableHeader(true);
        GameController.Instance.AddListener();
        SceneManager.LoadScene(type.ToString(), LoadSceneMode.Additive);
        // The game scene's root object must carry the type's name, for example /DC1 for
        // GameType.DC1.
        game = GameObject.Find("/" + type);
        // Rules sprites are indexed by the enum value, so DC1, which is 3, takes rulesSprites[3];
        // a type past the array's end gets no rules sprite.
        Sprite rules = (int)type < rulesSprites.Length ? rulesSprites[(int)type] : null;
        infoPanel.EnablePanel(false, roomName, rules);
        infoPanelNormal.EnablePanel(false, roomName, rules);
    }

    /// <summary>
    /// Opens the info panel that fits this terminal: the cashier panel at a printer, else the normal one.
    /// The cashier panel opens on the game's first tab, or on history when asked.
    /// </summary>
    public void OpenInfoPanel(bool history)
    {
        if (deviceType == GameDeviceType.PRINT)
        {
            infoPanel.OnInfoPressed();
            if (history)
            {
                infoPanel.OnHistoryPressed();
            }
        }
        else
        {
            infoPanelNormal.OnInfoPressed();
        }
    }

    public void UnloadGameScene(string sceneName)
    {
        // An empty name only clears game, for when no scene was loaded.
        if (sceneName != string.Empty)
        {
            SceneManager.UnloadSceneAsync(sceneName);
        }
        game = null;
    }

    public void ClearGame()
    {
        GameController.Instance.gameHistory.Clear();
        // Clearing spinID together with the history drops the last draw the init response set.
        GameController.Instance.spinID = string.Empty;
        infoPanel.gameObject.SetActive(false);
        infoPanelNormal.gameObject.SetActive(false);
    }

    public void StopGame()
    {
        if (game != null)
        {
            // GetComponentsInChildren skips inactive objects by default, so only scripts on active
            // objects have their coroutines stopped.
            foreach (MonoBehaviour script in game.GetComponentsInChildren<MonoBehaviour>())
            {
                script.StopAllCoroutines();
            }
        }
    }

    public void EnableHeader(bool enable)
    {
        header.SetActive(enable);
    }

    public void ShowPopup(PopupManager.PopupType type, string msg)
    {
        popupManager.ShowPopup(type, msg);
    }

    public void ShowUpdateDialog()
    {
        updateDialog.SetActive(true);
    }

    public void UpdateSelectedDeviceType(DeviceConfig deviceConfig)
    {
        deviceType = deviceConfig.deviceType;
        Print = deviceType == GameDeviceType.PRINT;
    }

    /// <summary>
    /// Keeps the terminal's choices and the remembered login in PlayerPrefs.
    /// </summary>
    public void SaveUser()
    {
        LoginController loginC = login.GetComponent<LoginController>();
        // Name and password are kept only with remember-me on; otherwise empty strings are stored,
        // and LoadUser later fills the login fields with them.
        UserLoginDetails user = new UserLoginDetails(rememberMe ? loginC.nameInput.text : string.Empty, rememberMe ? loginC.passInput.text : string.Empty,
            rememberMe, Print, muteB, printerGame, gameTimerIndex, 0, System.DateTime.Now, firstOpenSettings, firstSettingsPlayerName);
        PlayerPrefs.SetString("UserLoginDetails", JsonMapper.ToJson(user));
        PlayerPrefs.Save();
    }

    void LoadUser()
    {
        // Without saved details, every field keeps its inspector default, for example
        // gameTimerIndex 2.
        if (!PlayerPrefs.HasKey("UserLoginDetails"))
        {
            return;
        }
        // Reads back what SaveUser wrote; Print is saved but not restored here, because
        // UpdateSelectedDeviceType sets it from the lobby data.
        UserLoginDetails user = JsonMapper.ToObject<UserLoginDetails>(PlayerPrefs.GetString("UserLoginDetails"));
        rememberMe = user.rememberMe;
        muteB = user.muteB;
        printerGame = user.printGame;
        gameTimerIndex = user.timerType;
        firstOpenSettings = user.settingPanelFirstOpen;
        // A missing name becomes empty, so later compares never meet null.
        firstSettingsPlayerName = user.settingPanelFirstOpenPlayerName ?? string.Empty;
        LoginController loginC = login.GetComponent<LoginController>();
        loginC.nameInput.text = user.userName;
        loginC.passInput.text = user.passWord;
        // Shows the remembered choice on the login panel's toggle.
        login.GetComponent<Login>().rememberMeToggle.isOn = rememberMe;
    }
}
