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
    public PassPanelState state;

    public void EnablePanel(bool enable, PassPanelState panelState)
    {
        state = panelState;
        oldPassInput.text = string.Empty;
        newPassInput.text = string.Empty;
        gameObject.SetActive(enable);
    }

    public void OnSubmitPressed()
    {
        string userName = UIManager.Instance.login.GetComponent<LoginController>().nameInput.text;
        SFSConnect.Instance.SendChangePassword(userName, oldPassInput.text, newPassInput.text);
    }
}
