using UnityEngine;

/// <summary>
/// The bonus badges of the result list: element n - 1 shows the multiplier n.
/// </summary>
public class BonusSprites : MonoBehaviour
{
    public Sprite[] bonusSprites;
}
