using UnityEngine;

namespace DC1
{
    public class InnerWheelDC : MonoBehaviour
    {
        /// <summary>
        /// Requires the direct parent to carry a WheelDC, otherwise this throws a null reference.
        /// </summary>
        GameDC gameS
        {
            get
            {
                return GetComponentInParent<GameDC>();
            }
        }

        void OnXAnimComplete()
        {
            transform.parent.GetComponent<WheelDC>().ShowPowerModeOnSpin(gameS.powerSpinValue, gameS.powerSpinMode);
        }
    }
}
