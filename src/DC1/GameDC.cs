using UnityEngine;
using UnityEngine.UI;

namespace DC1
{
    /// <summary>
    /// The DC1 board: holds the current power spin and the result text that the wheel shows.
    /// </summary>
    public class GameDC : MonoBehaviour
    {
        public int powerSpinValue;
        public bool powerSpinMode;
        public Text Result;
    }
}
