using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an alert or a message popup with its text; each popup's OK button closes it.
/// </summary>
public class PopupManager : MonoBehaviour
{
    public enum PopupType
    {
        ALERT,
        MESSAGE
    }

    public GameObject alertPopup;
    public Text alertTxt;
    public GameObject messagePopup;
    public Text messageTxt;

    public void ShowPopup(PopupType type, string msg)
    {
        switch (type)
        {
            case PopupType.ALERT:
                alertTxt.text = msg;
                alertPopup.SetActive(true);
                break;
            case PopupType.MESSAGE:
                messageTxt.text = msg;
                messagePopup.SetActive(true);
                break;
        }
    }
}
