using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when the server needs a newer client build: Upgrade opens the download of the new build.
/// </summary>
public class UpdateDialog : MonoBehaviour
{
    public Text statusTxt;

    public void Upgrade()
    {
        statusTxt.text = "Downloading " + GameSettings.Instance.buildName;
        Application.OpenURL(GameSettings.Instance.buildPath);
    }
}
