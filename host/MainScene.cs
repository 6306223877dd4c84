// The host's part of the engine: builds the main scene from the real components and wires them as
// the scene's inspector would. Placeholder sprites and clips are blank objects with their names.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Aptitude;

/// <summary>
/// Build registers the two board builders and then makes three inactive roots: camera, audio and
/// canvas. It wires fields and listeners on all of them and hides the panels that open on demand.
/// It activates the roots last, in the order camera, audio, canvas.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Builds the scene inactive, wires it, then activates it so Awake sees the wired fields.
    /// </summary>
    public static void Build()
    {
        // The builders are stored as delegates here and are not called.
        SceneManager.builders["DC1"] = Boards.BuildDC1;
        SceneManager.builders["TC1"] = Boards.BuildTC1;

        // The camera holds the game, connection, manager and print components, and it stays
        // inactive until the end of Build.
        GameObject camera = new GameObject("Main Camera");
        camera.SetActive(false);
        GameController gameController = camera.AddComponent<GameController>();
        camera.AddComponent<SFSConnect>();
        GameManager gameManager = camera.AddComponent<GameManager>();
        GameObject sound = new GameObject("Audio");
        sound.SetActive(false);
        AudioManager audio = sound.AddComponent<AudioManager>();
        audio.effectsSource = Make("Effects", sound).AddComponent<AudioSource>();
        audio.musicSource = Make("Music", sound).AddComponent<AudioSource>();
        // The music source starts with a clip named BACKGROUND.
        audio.musicSource.clip = new AudioClip { name = "BACKGROUND" };
        // clips lists every GameUtil.Music name, then every Effects name, so effect k sits at
        // music.Length + k; with 3 music names, effect 0 is at index 3.
        string[] music = Enum.GetNames(typeof(GameUtil.Music));
        string[] effects = Enum.GetNames(typeof(Effects));
        audio.clips = new AudioClip[music.Length + effects.Length];
        for (int i = 0; i < audio.clips.Length; i++)
        {
            audio.clips[i] = new AudioClip { name = i < music.Length ? music[i] : effects[i - music.Length] };
        }

        GameObject canvas = new GameObject("Canvas");
        canvas.SetActive(false);
        UIManager ui = canvas.AddComponent<UIManager>();
        // PrintJob goes on the camera object even though UIManager holds it.
        ui.printJob = camera.AddComponent<PrinterComponents.PrintJob>();

        // Login
        ui.login = Make("Login", canvas);
        // The login panel carries both LoginController and Login, and its button calls the
        // controller directly.
        LoginController loginC = ui.login.AddComponent<LoginController>();
        Login login = ui.login.AddComponent<Login>();
        loginC.nameInput = Make("Name", ui.login).AddComponent<InputField>();
        loginC.passInput = Make("Password", ui.login).AddComponent<InputField>();
        loginC.loginButton = MakeButton("LoginButton", ui.login, loginC.OnLoginButtonClick);
        loginC.errorText = MakeText("Error", ui.login);
        loginC.loginErrorTxt = MakeText("LoginError", ui.login);
        loginC.signalBG = Make("Signal", ui.login).AddComponent<Image>();
        loginC.signalStatusMsg = MakeText("SignalStatus", ui.login);
        // These are bare sprites with only a name, which is what show prints for the signal image.
        loginC.offlineSprite = new Sprite { name = "offline" };
        loginC.onlineSprite = new Sprite { name = "online" };
        login.rememberMeToggle = Make("RememberMe", ui.login).AddComponent<Toggle>();
        login.loader = Make("Loader", ui.login);
        MakeButton("Exit", ui.login, gameManager.Exit);

        // Lobby
        ui.lobby = Make("Lobby", canvas);
        LobbyCS lobby = ui.lobby.AddComponent<LobbyCS>();
        lobby.banner = Make("Banner", ui.lobby);
        lobby.gameCont = Make("Games", ui.lobby).transform;
        // The game button prefab has no parent; it gets its Text child and is made inactive after
        // it is built.
        lobby.gameButtonPrefab = MakeButton("GameButton", null, null).gameObject;
        MakeText("Text", lobby.gameButtonPrefab);
        lobby.gameButtonPrefab.SetActive(false);
        MakeButton("Exit", ui.lobby, gameManager.Exit);

        ui.frontPanel = Make("FrontPanel", canvas);

        // Header
        ui.header = Make("Header", canvas);
        Header header = ui.header.AddComponent<Header>();
        header.usernameTxt = MakeText("Username", ui.header);
        header.balChipTxt = MakeText("Balance", ui.header);
        MakeButton("Info", ui.header, () => ui.OpenInfoPanel(false));
        header.ClaimPopup = Make("ClaimPopup", ui.header);
        header.headerButtonBlocker = Make("Blocker", ui.header);
        header.headerButtonBlocker.SetActive(false);

        // Retry and network error panels
        ui.retryConPanel = Make("RetryConPanel", canvas);
        MakeButton("Retry", ui.retryConPanel, loginC.Reconnect);
        ui.networkErrorPanel = Make("NetworkErrorPanel", canvas);
        // This Retry first closes its own panel and then reconnects, whereas the retry panel's
        // Retry only reconnects.
        MakeButton("Retry", ui.networkErrorPanel, () => { gameManager.closeGO(ui.networkErrorPanel); loginC.Reconnect(); });

        // Popups and dialogs
        ui.popupManager = Make("PopupManager", canvas).AddComponent<PopupManager>();
        // MakePopup returns the popup and passes its Text out straight into the popup manager's
        // field.
        ui.popupManager.alertPopup = MakePopup("Alert", ui.popupManager.gameObject, gameManager, out ui.popupManager.alertTxt);
        ui.popupManager.messagePopup = MakePopup("Message", ui.popupManager.gameObject, gameManager, out ui.popupManager.messageTxt);

        ui.updateDialog = Make("UpdateDialog", canvas);
        ui.updateDialog.AddComponent<UpdateDialog>();

        ui.passwordDialog = Make("PasswordDialog", canvas);
        PasswordDialog password = ui.passwordDialog.AddComponent<PasswordDialog>();
        password.oldPassInput = Make("OldPassword", ui.passwordDialog).AddComponent<InputField>();
        password.newPassInput = Make("NewPassword", ui.passwordDialog).AddComponent<InputField>();
        MakeButton("Submit", ui.passwordDialog, password.OnSubmitPressed);

        ui.settingsPanel = Make("SettingsPanel", canvas).AddComponent<SettingsPanel>();
        GameObject settings = ui.settingsPanel.gameObject;
        ui.settingsPanel.printerGameToggle = Make("PrinterGame", settings).AddComponent<Toggle>();
        ui.settingsPanel.shortTimerToggle = Make("ShortTimer", settings).AddComponent<Toggle>();
        ui.settingsPanel.longTimerToggle = Make("LongTimer", settings).AddComponent<Toggle>();
        // The two timer toggles mirror each other: turning one on turns the other off, and turning
        // it off turns the other on.
        ui.settingsPanel.shortTimerToggle.onValueChanged.AddListener(on => ui.settingsPanel.longTimerToggle.isOn = !on);
        ui.settingsPanel.longTimerToggle.onValueChanged.AddListener(on => ui.settingsPanel.shortTimerToggle.isOn = !on);
        ui.settingsPanel.muteToggle = Make("Mute", settings).AddComponent<Toggle>();
        // Save has no listener here.
        ui.settingsPanel.saveBtn = MakeButton("Save", settings, null);

        // Info panels
        ui.infoPanel = InfoPanelScene.BuildPrinter(canvas.transform);
        ui.infoPanelNormal = InfoPanelScene.BuildNormal(canvas.transform);
        // There is one rules sprite per GameType name, and (GameType)i prints the member name
        // whose value is i, or the number when no member has that value.
        ui.rulesSprites = new Sprite[Enum.GetNames(typeof(GameType)).Length];
        for (int i = 0; i < ui.rulesSprites.Length; i++)
        {
            ui.rulesSprites[i] = new Sprite { name = "Rules" + (GameType)i };
        }

        // Menu and audio pop-up
        ui.menuPanel = Make("MenuPanel", canvas).AddComponent<MenuPanel>();
        GameObject menu = ui.menuPanel.gameObject;
        // History, Rules and both close buttons get no listener here; only the rules page Close
        // and the header Menu button are wired.
        ui.menuPanel.historyButton = MakeButton("History", menu, null);
        ui.menuPanel.rulesButton = MakeButton("Rules", menu, null);
        ui.menuPanel.muteSoundSlider = Make("MuteSound", menu).AddComponent<Slider>();
        ui.menuPanel.muteBGSlider = Make("MuteBG", menu).AddComponent<Slider>();
        ui.menuPanel.closeBtn = MakeButton("Close", menu, null);
        ui.menuPanel.closeBtnBig = MakeButton("CloseBig", menu, null);
        ui.menuPanel.rulesPage = Make("RulesPage", canvas);
        MakeButton("Close", ui.menuPanel.rulesPage, () => gameManager.closeGO(ui.menuPanel.rulesPage));
        MakeButton("Menu", ui.header, () => ui.menuPanel.EnablePanel(true));

        ui.audioPopUp = Make("AudioPopUp", canvas).AddComponent<AudioPopUp>();
        GameObject audioPopUp = ui.audioPopUp.gameObject;
        ui.audioPopUp.sound = Make("Sound", audioPopUp).AddComponent<Slider>();
        ui.audioPopUp.bgSound = Make("BGSound", audioPopUp).AddComponent<Slider>();
        ui.audioPopUp.okBtn = MakeButton("OK", audioPopUp, null);
        MakeButton("Audio", ui.header, () => ui.audioPopUp.EnablePanel(true));

        // Loading screen and the exit question
        GameObject loading = Make("Loading", canvas);
        // The loader gets a slider and a text, and the loading screen is made inactive here rather
        // than in the list below.
        loading.AddComponent<GenericLoader>().slider = Make("Slider", loading).AddComponent<Slider>();
        MakeText("Text", loading);
        loading.SetActive(false);

        // AlertBox holds the exit question: Yes calls closeGameRequest, No closes the box, and the
        // header Exit button shows it.
        gameManager.AlertBox = Make("AlertBox", canvas);
        MakeButton("Yes", gameManager.AlertBox, gameManager.closeGameRequest);
        MakeButton("No", gameManager.AlertBox, () => gameManager.closeGO(gameManager.AlertBox));
        MakeButton("Exit", ui.header, () => gameManager.AlertBox.SetActive(true));

        // These panels start hidden, while login, lobby and the front panel are left active.
        foreach (GameObject panel in new GameObject[] { ui.header, ui.retryConPanel, ui.networkErrorPanel, ui.popupManager.alertPopup,
            ui.popupManager.messagePopup, ui.updateDialog, ui.passwordDialog, settings, menu, ui.menuPanel.rulesPage, audioPopUp })
        {
            panel.SetActive(false);
        }

        // The roots are activated in this order, so the camera's components wake before the audio
        // and the canvas.
        camera.SetActive(true);
        sound.SetActive(true);
        canvas.SetActive(true);
    }

    static GameObject Make(string name, GameObject parent)
    {
        // SetParent is called with its default here, which keeps world position, and no
        // RectTransform is added.
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    static Text MakeText(string name, GameObject parent)
    {
        Text text = Make(name, parent).AddComponent<Text>();
        text.text = string.Empty;
        return text;
    }

    static Button MakeButton(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        // The Image is added after the Button here, the reverse of the info panel helper.
        button.gameObject.AddComponent<Image>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static GameObject MakePopup(string name, GameObject parent, GameManager gameManager, out Text text)
    {
        GameObject popup = Make(name, parent);
        text = MakeText("Text", popup);
        // The lambda captures the popup, so each OK closes only its own popup through closeGO.
        MakeButton("OK", popup, () => gameManager.closeGO(popup));
        return popup;
    }
}
