using UnityEngine;

public class HistoryScoreCardJJ : MonoBehaviour {

    public HistoryScoreCardJJ() {

    }

    public void DisableObject() {
        // Deactivates the whole GameObject and its children, not just this component.
        gameObject.SetActive(false);
    }
}
