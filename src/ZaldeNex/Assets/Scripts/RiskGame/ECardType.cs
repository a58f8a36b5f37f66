/// <summary>
/// Card ranks from two to ace; the risk game compares cards by this order.
/// </summary>
public enum ECardType
{
    CT_TWO,
    CT_THREE,
    CT_FOUR,
    CT_FIVE,
    CT_SIX,
    CT_SEVEN,
    CT_EIGHT,
    CT_NINE,
    CT_TEN,
    CT_JACK,
    CT_QUEEN,
    CT_KING,
    CT_ACE
}
