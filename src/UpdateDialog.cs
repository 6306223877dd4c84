using UnityEngine;

/// <summary>
/// Shown when the server needs a newer client build: Upgrade opens the download of the new build.
/// </summary>
public class UpdateDialog : MonoBehaviour
{
    public void Upgrade()
    {
        Application.OpenURL(GameSettings.Instance.buildPath);
    }
}
