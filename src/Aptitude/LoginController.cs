using UnityEngine;
using UnityEngine.UI;

namespace Aptitude
{
	/// <summary>
	/// Login controller handles Login actions for the player.
	/// </summary>
	public class LoginController : MonoBehaviour
	{

		/// <summary>
		/// The name input Login field
		/// </summary>
		public InputField nameInput;

		/// <summary>
		/// The pass input Login field
		/// </summary>
		public InputField passInput;
		/// <summary>
		/// The login button.
		/// </summary>
		public Button loginButton;

		/// <summary>
		/// The error text to be displayed when error occurs.
		/// </summary>
		public Text errorText;
		/// <summary>
		/// The login error text to be displayed when login fails.
		/// </summary>
		public Text loginErrorTxt;

		/// <summary>
		/// The signal BG image displayed for different connection status.
		/// </summary>
		public Image signalBG;
		/// <summary>
		/// The signal status message.
		/// </summary>
		public Text signalStatusMsg;

		/// <summary>
		/// The lobby user name text.
		/// </summary>
		public Text LobbyUserNameTxt;
		/// <summary>
		/// The lobby balance text.
		/// </summary>
		public Text LobbyBalanceTxt;

		/// <summary>
		/// Eg: off line image.
		/// </summary>
		public Sprite offlineSprite;
		/// <summary>
		/// Eg: on line image.
		/// </summary>
		public Sprite onlineSprite;

		/// <summary>
		/// Start this instance. Initializes event subscription
		/// </summary>
		void Start ()
		{
			UIManager.Instance.frontPanel.SetActive (true);
			UIManager.Instance.RestLoginAndLobby (true, false);
			// Keeps the player receiving server events while the window is unfocused, so
			// connection loss and logout still reach the handlers below.
			Application.runInBackground = true;
			// Each handler is added once per Start; running Start again on another instance would
			// deliver every event twice.
			SFSConnect.Instance.onConnection += OnConnection;
			SFSConnect.Instance.onConnectionLost += OnConnectionLost;
			SFSConnect.Instance.onLogout += OnLogout;
			SFSConnect.Instance.onUDPInitSuccess += OnUDPInitSuccess;
			SFSConnect.Instance.onUDPInitFailure += OnUDPInitFailure;
			SFSConnect.Instance.onError += ShowErrorAndMsg;
			SFSConnect.Instance.onLoginError += OnLoginError;
			SFSConnect.Instance.onLoginSuccess += OnLoginSuccess;
			SFSConnect.Instance.onLobbyDataRecieved += OnLobbyDataRecieved;
			SFSConnect.Instance.onRoomJoined += OnRoomJoined;
			SFSConnect.Instance.onConStatusUpdate += OnUpdateConnectionStatus;
			SFSConnect.Instance.onUserLeaveRoom += OnUserLeaveRoom;
			errorText.text = string.Empty;
			// Runs after all handlers are attached so that an immediate connection result is not
			// missed.
			Reconnect ();
		}

		/// <summary>
		/// Reconnect to the server.
		/// </summary>
		public void Reconnect ()
		{
			// Login stays locked until OnConnection(true) re-enables it.
			EnableLoginUI (false);
			if (!SFSConnect.IsInitialized) {
				SFSConnect.Instance.InitSmartFox ();
				SFSConnect.Instance.Connect ();
			} else {
				if (SFSConnect.IsConnected) {
					// Already connected, so no connect event will arrive; the handler is called
					// directly to unlock the login fields.
					OnConnection (true);
				} else {
					SFSConnect.Instance.InitSmartFox ();
					SFSConnect.Instance.Connect ();
				}
			}
		}

		/// <summary>
		/// Raises the login button click event. Send login request
		/// </summary>
		public void OnLoginButtonClick ()
		{
			loginErrorTxt.text = string.Empty;
			UIManager.Instance.login.GetComponent<Login> ().PlayLoaderAnim ();
			SFSConnect.Instance.SendLoginRequest (nameInput.text, passInput.text);
		}

		/// <summary>
		/// Enables and Disables the Login UI.
		/// </summary>
		/// <param name="enable">If set to <c>true</c> enable.</param>
		private void EnableLoginUI (bool enable)
		{
			nameInput.interactable = enable;
			passInput.interactable = enable;
			loginButton.interactable = enable;
			nameInput.Select ();
			nameInput.ActivateInputField ();
		}

		/// <summary>
		/// Shows the error and msg in alert popup.
		/// </summary>
		/// <param name="msg">Message.</param>
		public void ShowErrorAndMsg (string msg)
		{
			UIManager.Instance.ShowPopup (PopupManager.PopupType.ALERT, msg);
		}

		/// <summary>
		/// Raises the room joined event. Initiates the joined game scene.
		/// </summary>
		/// <param name="roomName">Game's room name.</param>
		private void OnRoomJoined (string roomName)
		{
			Debug.Log ("roomName: " + roomName);
			// Login and lobby are hidden before switching so neither panel stays visible behind
			// the game.
			UIManager.Instance.RestLoginAndLobby (false, false);
			// Room names with no case leave the login and lobby hidden with no game opened.
			switch (roomName) {
			case "TC1":
				UIManager.Instance.SwitchGame (GameType.TC1, roomName);
				break;
			case "STW1":
				UIManager.Instance.SwitchGame (GameType.STW1, roomName);
				break;	
			case "STW2":
				UIManager.Instance.SwitchGame (GameType.STW2, roomName);
				break;
			case "DC1":
				UIManager.Instance.SwitchGame (GameType.DC1, roomName);
				break;
			case "JJ1":
				UIManager.Instance.SwitchGame (GameType.JJ1, roomName);
				break;
			case "SC1":
				UIManager.Instance.SwitchGame (GameType.SC1, roomName);
				break;
			case "TFC1":
				UIManager.Instance.SwitchGame (GameType.TFC1, roomName);
				break;
			case "FC1":
				UIManager.Instance.SwitchGame (GameType.FC1, roomName);
				break;
			case "RT5":
				// Rooms RT5 and RT6 map to the RT1 and RT2 game types, so room name and game type
				// do not always share a suffix.
				UIManager.Instance.SwitchGame (GameType.RT1, roomName);
				break;
			case "RT6":
				UIManager.Instance.SwitchGame (GameType.RT2, roomName);
				break;
			case "AB1":
				UIManager.Instance.SwitchGame (GameType.AB1, roomName);
				break;
			case "STW12":
				// The STW12, STW12_2 and STW10 rooms open the LC game types.
				UIManager.Instance.SwitchGame (GameType.LC12, roomName);
				break;
			case "STW12_2":
				UIManager.Instance.SwitchGame (GameType.LC12_2, roomName);
				break;
			case "STW10":
				UIManager.Instance.SwitchGame (GameType.LC10, roomName);
				break;
			case "HR1":
				UIManager.Instance.SwitchGame (GameType.HR1, roomName);
				break;
			case "ABC1":
				UIManager.Instance.SwitchGame (GameType.ABC1, roomName);
				break;
			case "ABRC1":
				UIManager.Instance.SwitchGame (GameType.ABC_C1, roomName);
				break;
			case "TWC1":
				UIManager.Instance.SwitchGame (GameType.TWC1, roomName);
				break;
			}
		}

		/// <summary>
		/// Update the player's assigned games list once the lobby data is received from the server
		/// Eg: Update player's device configuration (10P, 12P, ...)
		/// Eg: Show settings panel if first time player login on the terminal
		/// Eg: Update player's coin balance
		/// </summary>
		/// <param name="username">Players name.</param>
		/// <param name="balance">Player's balance.</param>
		/// <param name="rooms">Assigned games.</param>
		/// <param name="deviceConfig">Device configuration.</param>
		private void OnLobbyDataRecieved (string username, string balance, string rooms, DeviceConfig deviceConfig)
		{
			// Room names are comma-separated; String.Split keeps empty entries, so an empty or
			// trailing-comma list adds "" to assignedGames.
			string[] roomsSplit = rooms.Split (new char[] { ',' });
			// Cleared before refilling so a second lobby update replaces the list instead of
			// appending to it.
			GameController.Instance.assginedGames.Clear ();
			foreach (string r in roomsSplit) {
				GameController.Instance.assginedGames.Add (r);
			}
			UIManager.Instance.header.GetComponent<Header> ().usernameTxt.text = "Welcome, " + username;
			GameController.Instance.userName = username;
			// float.Parse reads the server's dot-separated balance with the invariant culture and
			// throws FormatException on a non-numeric balance, which stops the rest of this handler.
			UIManager.Instance.header.GetComponent<Header> ().balChipTxt.text = float.Parse (balance, System.Globalization.CultureInfo.InvariantCulture).ToString ();
			// The cast truncates toward zero, so a balance of "150.75" is stored as 150 while the
			// header shows 150.75.
			GameController.Instance.balance = (int)float.Parse (balance, System.Globalization.CultureInfo.InvariantCulture);
			
			// First login of this name on the terminal: open settings so a game type is chosen,
			// then record the name so later logins skip this step.
			if (!isPastUser (username)) {
				UIManager.Instance.settingsPanel.EnablePanel (true);
				UIManager.Instance.popupManager.ShowPopup (PopupManager.PopupType.ALERT, "Select GameType");
				UIManager.Instance.firstOpenSettings = true;
				if (UIManager.Instance.firstSettingsPlayerName == string.Empty) {
					UIManager.Instance.firstSettingsPlayerName = username;
				} else {
					// The list is comma-joined, e.g. "alice" then "bob" gives "alice,bob"; a name
					// containing a comma would not match on the next lookup.
					UIManager.Instance.firstSettingsPlayerName = UIManager.Instance.firstSettingsPlayerName + "," + username;
				}
				UIManager.Instance.SaveUser ();
			}
			UIManager.Instance.UpdateSelectedDeviceType(deviceConfig);
		}

		/// <summary>
		/// Determines player's device configuration already exists.
		/// </summary>
		/// <returns><c>true</c> if is past user; otherwise, <c>false</c>.</returns>
		/// <param name="uName">U name.</param>
		private bool isPastUser (string uName)
		{
			bool isPastUser = false;
			// A null name fails the string.Empty test and is caught by the null test, so Split is
			// never called on it.
			if (UIManager.Instance.firstSettingsPlayerName == string.Empty || UIManager.Instance.firstSettingsPlayerName == null) {
				isPastUser = false;
			} else {
				string[] names = UIManager.Instance.firstSettingsPlayerName.Split (new char[]{ ',' });
				foreach (string u in names) {
					// The match is exact and case-sensitive, so "Bob" and "bob" count as different
					// users.
					if (u == uName)
						isPastUser = true;
				}
			}
			return isPastUser;					
		}

		/// <summary>
		/// Raises the login error event. Displays various login error messages
		/// </summary>
		/// <param name="msg">Message.</param>
		/// <param name="errorCode">Error code.</param>
		private void OnLoginError (string msg, string errorCode)
		{
		    loginErrorTxt.text = msg;
			UIManager.Instance.login.GetComponent<Login> ().StopLoaderAnim ();
			// Convert.ToInt32 throws on a non-numeric code; a null code becomes 0 and codes
			// without a case only show the message text.
			switch (System.Convert.ToInt32(errorCode)) {
			case 204:
				// Code 204 opens the update dialog and starts the upgrade at once.
				UIManager.Instance.ShowUpdateDialog ();
				UIManager.Instance.updateDialog.GetComponent<UpdateDialog> ().Upgrade ();
				break;
			case 206:
				UIManager.Instance.ShowPopup (PopupManager.PopupType.MESSAGE, msg);
				break;
			case 207:
				UIManager.Instance.ShowPopup (PopupManager.PopupType.MESSAGE, msg);
				break;
			case 208:
				// Code 208 opens the password dialog in expired-password mode.
				UIManager.Instance.passwordDialog.GetComponent<PasswordDialog> ().EnablePanel (true, PassPanelState.EXPIRED_PASS);
				break;
			case 209:
				// Code 209 shows the old-password alert and keeps the expired-password dialog open
				// for another try.
				UIManager.Instance.ShowPopup (PopupManager.PopupType.ALERT, Constants.INCORRECT_OLD_PASSWORD);
				UIManager.Instance.passwordDialog.GetComponent<PasswordDialog> ().EnablePanel (true, PassPanelState.EXPIRED_PASS);
				break;
			case 210:
				// Code 210 reports the changed password and closes the dialog so the player can
				// log in again.
				UIManager.Instance.ShowPopup (PopupManager.PopupType.ALERT, Constants.PASSWORD_CHANGED_EXP);
				UIManager.Instance.passwordDialog.GetComponent<PasswordDialog> ().EnablePanel (false, PassPanelState.EXPIRED_PASS);
				break;
			}
		}

		/// <summary>
		/// Raises the login success event. Initializes default Game settings once the login succeeds.
		/// Eg: Login fields are cleared unless remember me is set.
		/// Eg: Lobby banner is initiated.
		/// </summary>
		private void OnLoginSuccess ()
		{
			// Resets the game timer choice to index 2 on every login before the settings panel is
			// updated.
			UIManager.Instance.gameTimerIndex = 2;

			UIManager.Instance.settingsPanel.UpdateGameDetails(UIManager.Instance.printerGame, UIManager.Instance.gameTimerIndex, UIManager.Instance.muteB);

			Debug.Log ("OnLogin Success");
			UIManager.Instance.SaveUser ();
			// With remember-me set, the typed name and password stay in the fields for the next
			// login.
			if (!UIManager.Instance.rememberMe) {
				nameInput.text = string.Empty;
				passInput.text = string.Empty;
			}
			UIManager.Instance.lobby.GetComponent<LobbyCS> ().showBanner = true;
			UIManager.Instance.login.GetComponent<Login> ().StopLoaderAnim ();
		}

		/// <summary>
		/// Raises the logout event. Clears the game and returns to the login screen.
		/// </summary>
		private void OnLogout ()
		{
			// Depends on an object named "Main Camera" that carries a GameController; Find returns
			// null otherwise and the next line throws.
			GameController controller = GameObject.Find ("Main Camera").GetComponent<GameController> ();
			controller.RemoveListener ();
			UIManager.Instance.ClearGame ();
			UIManager.Instance.StopGame ();
			// Listeners are removed and the game cleared before coroutines stop, so a running
			// coroutine cannot react to the teardown.
			controller.StopAllCoroutines ();
			// Cancels every pending Invoke on SFSConnect, not only ones tied to the game.
			SFSConnect.Instance.CancelInvoke ();
			UIManager.Instance.lobby.GetComponent<LobbyCS> ().showBanner = true;
			UIManager.Instance.EnableHeader (false);
			UIManager.Instance.frontPanel.SetActive (true);
			UIManager.Instance.RestLoginAndLobby (true, false);
			// With no game loaded an empty name is passed to UnloadGameScene.
			UIManager.Instance.UnloadGameScene (UIManager.Instance.game != null ? UIManager.Instance.game.name : string.Empty);
		}

		/// <summary>
		/// Raises the user leave room event. Initiates the lobby scene once the player leaves the particular game room.
		/// </summary>
		private void OnUserLeaveRoom ()
		{

			GameController controller = GameObject.Find ("Main Camera").GetComponent<GameController> ();
			controller.RemoveListener ();
			UIManager.Instance.ClearGame ();
			UIManager.Instance.StopGame ();
			controller.StopAllCoroutines ();
			SFSConnect.Instance.CancelInvoke ();
			UIManager.Instance.frontPanel.SetActive (true);
			// Unlike logout, this returns to the lobby rather than the login screen, since the
			// session is still active.
			UIManager.Instance.RestLoginAndLobby (false, true);
			UIManager.Instance.lobby.GetComponent<LobbyCS> ().OnLobbyJoined ();
			UIManager.Instance.UnloadGameScene (UIManager.Instance.game != null ? UIManager.Instance.game.name : string.Empty);

		}

		/// <summary>
		/// Raises the UDP init success event. Notifies the lobby that it was joined.
		/// </summary>
		private void OnUDPInitSuccess ()
		{
			UIManager.Instance.lobby.GetComponent<LobbyCS> ().OnLobbyJoined ();
		}

		/// <summary>
		/// Raises the UDP init failure event. Displays error when SFSConnect fails on UDP Init.
		/// </summary>
		/// <param name="message">Message.</param>
		private void OnUDPInitFailure (string message)
		{
			ShowErrorAndMsg (message);
		}

		/// <summary>
		/// Raises the connection lost event. Clearls the game and indicates the connection failure.
		/// </summary>
		/// <param name="message">Message.</param>
		private void OnConnectionLost (string message)
		{
			GameController controller = GameObject.Find ("Main Camera").GetComponent<GameController> ();
			controller.RemoveListener ();
			UIManager.Instance.ClearGame ();
			UIManager.Instance.StopGame ();
			controller.StopAllCoroutines ();
			SFSConnect.Instance.CancelInvoke ();
			UIManager.Instance.lobby.GetComponent<LobbyCS> ().showBanner = true;
			UIManager.Instance.EnableHeader (false);
			UIManager.Instance.RestLoginAndLobby (true, false);
			UIManager.Instance.frontPanel.SetActive (true);
			// The retry panel lets the player reconnect; the header is hidden because no user is
			// logged in.
			UIManager.Instance.retryConPanel.SetActive (true);
		}

		/// <summary>
		/// Raises the update connection status event.
		/// </summary>
		/// <param name="message">Message.</param>
		public void OnUpdateConnectionStatus (string message)
		{

		}

		/// <summary>
		/// Raises the connection event. Eg: Enables the login UI when connected, shows the network error panel otherwise.
		/// </summary>
		/// <param name="connected">If set to <c>true</c> connected.</param>
		private void OnConnection (bool connected)
		{
			if (connected) {
				UIManager.Instance.retryConPanel.SetActive (false);
				if(SFSConnect.Instance.IsSlowInternetConnectivity)
				{
					ShowErrorAndMsg("Slow Internet Connectivity. Playing PelriFen Games is not recommended on this connection");
				}
				EnableLoginUI (true);
			} else {
				// On failure the retry panel is swapped for the network error panel.
				UIManager.Instance.retryConPanel.SetActive (false);
				UIManager.Instance.networkErrorPanel.SetActive (true);
			}
		}


	}
}
