/*
 * Rebuilds the lobby's game buttons from GameController's assigned games each time the lobby is
 * joined, after hiding login and showing the lobby. The banner shows once for each time showBanner
 * is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Aptitude;

/// <summary>
/// The lobby: one button for each game assigned to the terminal; a press joins the game's room.
/// </summary>
public class LobbyCS : MonoBehaviour
{
    public bool showBanner;
    public GameObject banner;
    public GameObject gameButtonPrefab;
    public Transform gameCont;

    public void OnLobbyJoined()
    {
        UIManager.Instance.RestLoginAndLobby(false, true);
        banner.SetActive(showBanner);
        // Cleared so the banner shows only on the next lobby join after showBanner is set.
        showBanner = false;
        foreach (Transform child in gameCont)
        {
            // Old buttons go first, so a repeated join does not stack duplicates.
            Destroy(child.gameObject);
        }
        foreach (string room in GameController.Instance.assginedGames)
        {
            // An empty room name gets no button.
            if (room == string.Empty)
            {
                continue;
            }
            GameObject item = Instantiate(gameButtonPrefab, gameCont);
            item.name = room;
            item.SetActive(true);
            item.transform.GetChild(0).GetComponent<Text>().text = room;
            // room is the foreach variable, so each closure joins its own room.
            item.GetComponent<Button>().onClick.AddListener(() => { SFSConnect.Instance.JoinRoom(room); });
        }
    }
}
