/*
 * Handles exit requests from the UI. When the login panel is showing, it logs out, clears the
 * game, detaches GameController listeners, closes the connection and quits. From any other screen
 * it only hides the claim popup and logs out.
 */
using UnityEngine;
using Aptitude;

public class GameManager : MonoBehaviour
{
    public GameObject AlertBox;

    // Use this for initialization
    void Start()
    {
        AlertBox.SetActive(false);
    }

    public void closeGameRequest()
    {
        Exit();
    }

    public void closeGO(GameObject other)
    {
        other.SetActive(false);
    }

    public void Exit()
    {
        AlertBox.SetActive(false);
        if (UIManager.Instance.login.activeSelf) //If we are in the login panel then close the game.
        {
            SFSConnect.Instance.SendLogoutRequest();
            UIManager.Instance.ClearGame();
            // The camera is found by its object name, so renaming it breaks this lookup.
            GameObject.Find("Main Camera").GetComponent<GameController>().RemoveListener();
            SFSConnect.Instance.OnApplicationQuit();
            Application.Quit();
        }
        else
        {
            UIManager.Instance.header.GetComponent<Header>().ClaimPopup.SetActive(false);
            SFSConnect.Instance.SendLogoutRequest();
        }
    }
}
