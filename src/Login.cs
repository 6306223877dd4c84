/*
 * Hides the loader at start, copies the remember-me toggle into UIManager.rememberMe, and spins
 * the loader back and forth until StopLoaderAnim cancels it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The login panel's loader and remember-me toggle.
/// </summary>
public class Login : MonoBehaviour
{
    public GameObject loader;
    public Toggle rememberMeToggle;

    void Start()
    {
        loader.SetActive(false);
        rememberMeToggle.onValueChanged.AddListener((bool remember) => { UIManager.Instance.rememberMe = remember; });
    }

    public void PlayLoaderAnim()
    {
        loader.SetActive(true);
        // pingPong turns the loader 360 degrees one way, then back, each pass taking one second.
        LeanTween.rotateAroundLocal(loader, Vector3.back, 360f, 1f).setLoopType(LeanTweenType.pingPong);
    }

    public void StopLoaderAnim()
    {
        // The tween is cancelled before hiding, so it does not keep running on the hidden loader.
        LeanTween.cancel(loader);
        loader.SetActive(false);
    }
}
