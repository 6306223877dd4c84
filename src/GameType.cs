/// <summary>
/// The games a terminal can be assigned. Some rooms open a type of another name (RT5 opens RT1,
/// STW12 opens LC12), see LoginController.OnRoomJoined.
/// </summary>
public enum GameType
{
    TC1,
    STW1,
    STW2,
    DC1,
    JJ1,
    SC1,
    TFC1,
    FC1,
    RT1,
    RT2,
    AB1,
    LC12,
    LC12_2,
    LC10,
    HR1,
    ABC1,
    ABC_C1,
    TWC1
}
