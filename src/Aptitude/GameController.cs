using System.Collections.Generic;
using UnityEngine;
using GameUtil;
using Sfs2X.Entities.Data;

namespace Aptitude
{
	/// <summary>
	/// Holds the logged-in player's state and follows the server's extension responses: the current
	/// draw and bonus flag on joining a room, and the balance after a claim or cancel.
	/// </summary>
	public class GameController : MonoBehaviour
	{
		public static GameController Instance;

		public string userName;
		public int balance;
		public List<string> assginedGames = new List<string> ();
		public List<GameHistory> gameHistory = new List<GameHistory> ();
		public string spinID;
		public bool playerBonus;

		void Awake ()
		{
			Instance = this;
		}

		public void AddListener ()
		{
			RemoveListener ();
			SFSConnect.Instance.onExtensionResponse += OnExtensionResponse;
		}

		public void RemoveListener ()
		{
			SFSConnect.Instance.onExtensionResponse -= OnExtensionResponse;
		}

		void OnExtensionResponse (string cmd, SFSObject data)
		{
			switch (cmd) {
			case "init":
				spinID = data.GetUtfString ("spin_id");
				playerBonus = data.GetBool ("bonus");
				break;
			case "PRINTER_CLAIM_TICKET":
			case "PRINTER_CLAIM_TODAY_TICKETS":
			case "PRINTER_DELETE":
				if (data.ContainsKey ("error")) {
					UIManager.Instance.ShowPopup (PopupManager.PopupType.ALERT, data.GetUtfString ("error"));
					return;
				}
				balance = data.GetInt ("balance");
				UIManager.Instance.header.GetComponent<Header> ().balChipTxt.text = balance.ToString ();
				PrintTicket (cmd, data);
				if (UIManager.Instance.infoPanel.gameObject.activeSelf) {
					UIManager.Instance.infoPanel.RefreshInfoPanel (true);
				}
				break;
			}
		}

		/// <summary>
		/// Prints the claimed (or all claimed) or cancelled tickets when the cashier chose to print claims or cancels.
		/// </summary>
		void PrintTicket (string cmd, SFSObject data)
		{
			bool cancel = cmd == "PRINTER_DELETE";
			bool all = cmd == "PRINTER_CLAIM_TODAY_TICKETS";
			if (!UIManager.Instance.Print || !(cancel ? UIManager.Instance.cancelPrint : UIManager.Instance.claimPrint) || !(all || data.ContainsKey ("ticket_id"))) {
				return;
			}
			foreach (GameHistory game in gameHistory) {
				if (all ? UIManager.Instance.infoPanel.allClaimTickets.Contains (game.ticketId) : game.ticketId == data.GetLong ("ticket_id")) {
					UIManager.Instance.printJob.CreateData (game, all ? PrinterComponents.PrintType.ALL_CLAIM : cancel ? PrinterComponents.PrintType.CANCEL : PrinterComponents.PrintType.CLAIM, 0);
				}
			}
		}
	}
}
