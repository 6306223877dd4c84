/*
 * Defines card suits, card ranks from ACE to KING, and the two round stages for the card game
 * code.
 */
namespace ABC_C
{
    // Card suit
    public enum CardSuite
    {
        Spade,
        Heart,
        Club,
        Diamond
    }

    // Card value
    public enum CardValue
    {
        ACE,
        TWO,
        THREE,
        FOUR,
        FIVE,
        SIX,
        SEVEN,
        EIGHT,
        NINE,
        TEN,
        JACK,
        QUEEN,
        KING
    }

    public enum RoundState
    {
        ROUND1,
        ROUND2
    }
}
