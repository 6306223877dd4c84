/*
 * Menu panel whose Init registers listeners on its close, history and rules buttons and its two
 * mute sliders. Slider changes store a mute flag on UIManager.Instance and pass it to the assigned
 * Action delegates. OnEnable copies those flags back into the sliders each time the panel is
 * shown. Close, history and rules each hide this panel's own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : MonoBehaviour
{
    public Button historyButton;
    public Button rulesButton;

    [Space]
    public Slider muteSoundSlider;
    public Slider muteBGSlider;

    [Space]
    public Button closeBtn;
    public Button closeBtnBig;

    public System.Action historyPressed;

    public System.Action<bool> muteSoundAction;
    public System.Action<bool> muteBGSoundAction;

    [Space]
    public GameObject rulesPage;
    

    private void Start()
    {
    }

    public void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            EnablePanel(false);
        });
        
        closeBtnBig.onClick.AddListener(() =>
        {
            EnablePanel(false);
        });

        historyButton.onClick.AddListener(() =>
        {
            OnHistoryPressed();
        });
        
        rulesButton.onClick.AddListener(OnRulesPressed);
        // Rules page starts hidden; OnRulesPressed shows it while hiding this panel.
        rulesPage.SetActive(false);
        
        muteSoundSlider.onValueChanged.AddListener(MuteSound);
        muteBGSlider.onValueChanged.AddListener(MuteBGSound);
    }

    public void MuteSound(float value)
    {
        // Only a slider value of exactly 1 counts as muted, so 0.5 stores false.
        UIManager.Instance.muteB = value == 1;
        // Invoked without a null check, so muteSoundAction must be assigned before the slider
        // changes.
        muteSoundAction(UIManager.Instance.muteB);
    }

    public void MuteBGSound(float value)
    {
        UIManager.Instance.muteBG = value == 1;
        muteBGSoundAction(UIManager.Instance.muteBG);
    }

    public void OnHistoryPressed()
    {
        historyPressed();
        EnablePanel(false);
    }

    public void OnRulesPressed()
    {
        rulesPage.SetActive(true);
        EnablePanel(false);
    }

    public void EnablePanel(bool Enable)
    {
        gameObject.SetActive(Enable);
    }

    public void OnEnable()
    {
        // Setting a slider to a different value fires onValueChanged, which re-runs MuteSound or
        // MuteBGSound with the stored flag.
        muteSoundSlider.value = UIManager.Instance.muteB ? 1 : 0;
        muteBGSlider.value = UIManager.Instance.muteBG ? 1 : 0;
    }
}
