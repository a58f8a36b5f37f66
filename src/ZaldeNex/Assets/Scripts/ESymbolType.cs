/// <summary>
/// Symbol kinds; their int values are what PlayerPrefs stores for the bonus symbol.
/// </summary>
public enum ESymbolType
{
    ST_TEN,
    ST_JACK,
    ST_QUEEN,
    ST_KING,
    ST_ACE
}
