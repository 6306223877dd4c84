/*
 * Pop-up for mute settings: Init copies UIManager.Instance's two mute flags into the sliders and
 * wires listeners, slider changes write the flags back, and OK reports both flags through the
 * callbacks and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AudioPopUp : MonoBehaviour
{
    public Slider sound;
    public Slider bgSound;
    public Button okBtn;

    public Action<bool> muteSoundAction;
    public Action<bool> muteBGSoundAction;

    private void Start()
    {
        
    }

    public void Init()
    {
        // The values are set before the listeners are added, so this sync doesn't call MuteSound
        // or MuteBGSound.
        sound.value = UIManager.Instance.muteB ? 1f : 0f;
        bgSound.value = UIManager.Instance.muteBG ? 1f : 0f;
        okBtn.onClick.AddListener(() => OKButtonPressed());
        sound.onValueChanged.AddListener(MuteSound);
        bgSound.onValueChanged.AddListener(MuteBGSound);
    }   
    
    public void MuteSound(float value)
    {
        // Only exactly 1 counts as muted, so a value of 0.5 unmutes.
        UIManager.Instance.muteB = (value == 1f);
    }

    public void MuteBGSound(float value)
    {
        UIManager.Instance.muteBG = (value == 1f);
    }

    public void OKButtonPressed()
    {
        // Both callbacks must be assigned before OK is pressed.
        muteSoundAction(UIManager.Instance.muteB);
        muteBGSoundAction(UIManager.Instance.muteBG);
        EnablePanel(false);
    }

    public void EnablePanel(bool enable)
    {
        this.gameObject.SetActive(enable);        
    }
}
