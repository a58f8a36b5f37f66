/*
 * Plays a double-or-nothing round. StartGame deals the dealer card face up and each player card
 * face down from CardsData, and OnCardOpened compares the opened card's rank with the dealer's. A
 * higher rank doubles the sum, a lower one zeroes it and a tie keeps it; then the other player
 * cards are opened. OnCardSelected turns clicking off on every player card, so only one pick
 * counts.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

public class CRiskGame : MonoBehaviour
{
    public CCard DealerCard;
    public List<CCard> PlayerCards;
    public List<CCardData> CardsData;
    public Sprite BackSprite;
    public float OpeningCardTime = 0.5f;
    public TextMeshProUGUI SumText;

    private int m_Sum;

    private void Start()
    {
        DealerCard.Init(this, BackSprite, true);
        foreach (CCard Card in PlayerCards)
        {
            Card.Init(this, BackSprite, false);
        }
    }

    public void StartGame(int _Sum)
    {
        m_Sum = _Sum;
        SumText.text = m_Sum.ToString();
        DealCard(DealerCard);
        DealerCard.OpenCard();
        foreach (CCard Card in PlayerCards)
        {
            DealCard(Card);
            Card.CloseCard();
        }
    }

    private void DealCard(CCard _Card)
    {
        // Random.Range's upper bound is exclusive, so any entry can come up; each card draws on
        // its own, so ranks can repeat.
        _Card.SetData(CardsData[Random.Range(0, CardsData.Count)]);
        _Card.SetStartState();
    }

    public float GetOpeningCardTime()
    {
        return OpeningCardTime;
    }

    public void OnCardSelected()
    {
        foreach (CCard Card in PlayerCards)
        {
            Card.SetClickEnabled(false);
        }
    }

    public void OnCardOpened(ECardType _Type)
    {
        // Ranks compare by enum order, from two lowest to ace highest: a stake of 100 with a
        // dealer CT_FIVE and a picked CT_NINE gives 200.
        if (_Type > DealerCard.GetCardType())
        {
            m_Sum *= 2;
        }
        else if (_Type < DealerCard.GetCardType())
        {
            m_Sum = 0;
        }
        SumText.text = m_Sum.ToString();
        foreach (CCard Card in PlayerCards)
        {
            if (!Card.IsOpen())
            {
                Card.OpenCard();
            }
        }
    }
}
