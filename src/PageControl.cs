using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The page buttons under an info panel list. The panel wires the buttons and sets the page text;
/// the blocker covers them while a page loads.
/// </summary>
public class PageControl : MonoBehaviour
{
    public GameObject blocker;
    public Button increaseBtn;
    public Button decreaseBtn;
    public Text pageNumberTxt;
}
