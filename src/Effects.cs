/// <summary>
/// Sound effects that AudioManager.PlayEffects plays.
/// </summary>
public enum Effects
{
    COIN_ANIMATION
}
