using UnityEngine;

/// <summary>
/// Attach this sccript to gameobject if you want to hide it after animation end
/// </summary>
public class AnimationEndE : MonoBehaviour {
	
	/// <summary>
	/// Disables this game object
	/// </summary>
    public void DisableObject()
    {
        // Also deactivates every child object until this one is reactivated.
        gameObject.SetActive(false);
    }
}
