/*
 * When its animation completes, passes the ancestor GameDC's power-spin value and mode to the
 * parent's WheelDC for display.
 */
using UnityEngine;

namespace DC1
{
    public class InnerWheelDC : MonoBehaviour
    {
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
