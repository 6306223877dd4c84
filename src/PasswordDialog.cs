using UnityEngine;
using UnityEngine.UI;
using Aptitude;

/// <summary>
/// The expired-password form: sends the old and new password; the server answers through the
/// login error codes 209 (wrong old password) and 210 (changed).
/// </summary>
public class PasswordDialog : MonoBehaviour
{
    public InputField oldPassInput;
    public InputField newPassInput;
    public Text errorTxt;
    public PassPanelState state;

    public void EnablePanel(bool enable, PassPanelState panelState)
    {
        state = panelState;
        errorTxt.text = string.Empty;
        oldPassInput.text = string.Empty;
        newPassInput.text = string.Empty;
        gameObject.SetActive(enable);
    }

    public void OnSubmitPressed()
    {
        if (newPassInput.text == string.Empty)
        {
            errorTxt.text = "Enter a new password";
            return;
        }
        string userName = UIManager.Instance.login.GetComponent<LoginController>().nameInput.text;
        SFSConnect.Instance.SendChangePassword(userName, oldPassInput.text, newPassInput.text);
    }
}
