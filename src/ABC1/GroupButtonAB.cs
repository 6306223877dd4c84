using UnityEngine;

namespace ABC1
{
    /// <summary>
    /// A group bet button of the Andar Bahar board: the seats it covers and the kind of group. The
    /// info panels label a group bet by the button holding the same seats.
    /// </summary>
    public class GroupButtonAB : MonoBehaviour
    {
        public enum GroupBetType
        {
            SINGLE,
            SMALL,
            PERFECT,
            BIG,
            SPADE,
            HEART,
            CLUB,
            DIAMOND,
            RED,
            BLACK,
            ANDAR,
            BAHAR
        }

        public string[] connectButtons;
        public GroupBetType _groupBetTypes;
    }
}
