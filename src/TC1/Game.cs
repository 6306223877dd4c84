using UnityEngine;
using UnityEngine.UI;

namespace TC1
{
    /// <summary>
    /// The TC1 board: its chip buttons, the chip picked and the highlight that marks it.
    /// </summary>
    public class Game : MonoBehaviour
    {
        public GameObject[] selectedChip;
        public int curChip;
        public bool ShowChipHighlight = true;
        public Image chipHighlight;
    }
}
