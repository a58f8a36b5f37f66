/*
 * Pairs a card rank with the sprite shown for it; the risk game deals from a list of these.
 */
using UnityEngine;

[System.Serializable]
public class CCardData
{
    public ECardType m_Type;
    public Sprite m_Sprite;
}
