/*
 * Assembles two game boards as component trees. BuildDC1 and BuildTC1 each create a root object,
 * add the game component to it, and hang child objects under it through the UI helper. The game
 * component's fields are then filled with the children just created. BuildDC1 keeps its root
 * inactive while it wires these fields and activates it at the end. BuildTC1 leaves its root
 * active throughout and assigns each field right after adding the component.
 */
using UnityEngine;
using UnityEngine.UI;
using DC1;
using TC1;

/// <summary>
/// Builds the DC1 and TC1 game boards from the real components, as their scenes would.
/// </summary>
public static class Boards
{
    public static GameObject BuildDC1()
    {
        // The root stays inactive until every field below is wired, and it is activated only at
        // the end of the method.
        GameObject root = new GameObject("DC1");
        root.SetActive(false);
        GameDC game = root.AddComponent<GameDC>();
        game.Result = UI("Result", root.transform).AddComponent<Text>();
        game.Result.gameObject.AddComponent<Result>();

        // The holder is inactive, so the coin burst under it stays dormant and is reached only
        // through coinPSPrefab.
        GameObject prefabs = UI("Prefabs", root.transform);
        prefabs.SetActive(false);
        GameObject coinBurst = UI("CoinBurst", prefabs.transform);
        coinBurst.AddComponent<ParticleSystem>();
        coinBurst.AddComponent<AnimationEndE>();

        GameObject wheel = UI("Wheel", root.transform);
        GameObject center = UI("CenterWheel", wheel.transform);
        center.AddComponent<Animator>();
        center.AddComponent<InnerWheelDC>();
        UI("LuckyNo", center.transform).AddComponent<Image>();
        WheelDC wheelDC = wheel.AddComponent<WheelDC>();
        wheelDC.centerWheel = center;
        wheelDC.powerSpinImg = UI("PowerSpin", wheel.transform).AddComponent<Image>();
        // Index i gets the name Power(i + 1), so index 0 holds Power1 and index 4 holds Power5.
        wheelDC.powerValSprite = new Sprite[5];
        for (int i = 0; i < wheelDC.powerValSprite.Length; i++)
        {
            wheelDC.powerValSprite[i] = new Sprite { name = "Power" + (i + 1) };
        }
        wheelDC.coinPSPrefab = coinBurst;
        root.SetActive(true);
        return root;
    }

    public static GameObject BuildTC1()
    {
        GameObject root = new GameObject("TC1");
        Game game = root.AddComponent<Game>();
        GameObject chips = UI("Chips", root.transform);
        // Each value names its chip, sets its BetChip_TC amount and places it along x; index 2
        // gives Chip10 with chips = 10 at x = 200.
        int[] values = { 1, 5, 10, 50, 100 };
        game.selectedChip = new GameObject[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            GameObject chip = UI("Chip" + values[i], chips.transform);
            chip.AddComponent<Image>();
            chip.AddComponent<Button>();
            chip.AddComponent<BetChip_TC>().chips = values[i];
            chip.transform.localPosition = new Vector3(i * 100f, 0f, 0f);
            UI("Face", chip.transform).AddComponent<Image>();
            game.selectedChip[i] = chip;
        }
        game.chipHighlight = UI("Highlight", chips.transform).AddComponent<Image>();
        game.chipHighlight.gameObject.SetActive(false);
        UI("HistoryScoreCard", root.transform).AddComponent<HistoryScoreCardJJ>();
        return root;
    }

    /// <summary>
    /// Passing false to SetParent keeps the new object's local transform instead of preserving a
    /// world position.
    /// </summary>
    static GameObject UI(string name, Transform parent)
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent, false);
        return o;
    }
}
