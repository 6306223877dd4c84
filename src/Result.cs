/*
 * Eases the object's transform scale: while startScale is set, Update moves it a scaleStep
 * fraction toward uniform 10 each frame, and AlterPlayerScale takes one such step toward a
 * computed uniform target.
 */
using UnityEngine;

public class Result : MonoBehaviour
{
    private float scaleStep;
    private bool startScale;

    public void ApplyScale()
    {
    }

    void Update()
    {
        if (startScale)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(10, 10, 10), scaleStep);
        }

    }

    public void AlterPlayerScale(float scaleValue, float initMagnitude, float scalingDuration)
    {
        // Both magnitudes are summed per axis, e.g. initMagnitude 1 and scaleValue 0.5 give (1.5,
        // 1.5, 1.5).
        Vector3 targetScale = new Vector3(initMagnitude + scaleValue, initMagnitude + scaleValue, initMagnitude + scaleValue);
        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, scaleStep);
    }
}
