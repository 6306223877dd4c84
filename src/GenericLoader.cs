using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GenericLoader : MonoBehaviour
{
    /// <summary>
    /// The slider to fill with the assetbundle progress.
    /// </summary>
    public Slider slider;

    /// <summary>
    /// The progress of the loading or assetBundle downloading.
    /// </summary>
    public float progress;

    // Update is called once per frame
    void Update()
    {
        // The slider is overwritten every frame from progress, so setting slider.value directly
        // has no lasting effect. The slider's own min and max decide which progress values are
        // meaningful.
        slider.value = progress;
    }

    /// <summary>
    /// Set the text at the bottom of the loading screen through out the game.
    /// </summary>
    /// <param name="text">The text to assign</param>
    public void SetLoadingTxt(string text)
    {
        // Requires at least two children, with the second carrying a Text component.
        transform.GetChild(1).GetComponent<Text>().text = text;
    }

    /// <summary>
    /// Set the progress of the current downloading assetBundle.
    /// </summary>
    /// <param name="progress"> The progress for the downloading assetBundle.</param>
    public void SetProgress(float progress)
    {
        this.progress = progress;
    }
}

public class HandCursorButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Vector2 hotSpot;

    void Start()
    {
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
}
