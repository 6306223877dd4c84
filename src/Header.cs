using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar shown in a game: the player's name and balance, the claim popup and the blocker that
/// stops the header's buttons while the info panel is open.
/// </summary>
public class Header : MonoBehaviour
{
    public Text usernameTxt;
    public Text balChipTxt;
    public GameObject ClaimPopup;
    public GameObject headerButtonBlocker;
}
