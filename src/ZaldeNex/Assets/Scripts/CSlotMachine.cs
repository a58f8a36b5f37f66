/*
 * Counts the free spins left and their summed win, and saves both with the bonus symbol in
 * PlayerPrefs, so that a new Start, right after BonusGame.Init, brings back a bonus in progress
 * through BonusGame.LoadGame. StartBonusGame either opens a bonus or, while spins remain, adds
 * another SpinCount to them. OnBonusSpinEnded counts one spin down, saves, updates the texts and
 * asks for the finish panel when the count reaches zero.
 */
using UnityEngine;

public class CSlotMachine : MonoBehaviour
{
    public CBonusGame BonusGame;
    public int Bet = 1;
    public int ReelsCount = 5;
    public bool m_IsTournamentActive;
    public CTournamentGame m_TournamentGame;

    private int m_BonusSpinCount;
    private int m_WinSum;
    private ESymbolType m_BonusIconType;

    private void Start()
    {
        BonusGame.Init(this);
        // A missing key reads as 0, so a first start restores nothing.
        m_BonusSpinCount = PlayerPrefs.GetInt("BonusSpinCount");
        if (m_BonusSpinCount > 0)
        {
            m_WinSum = PlayerPrefs.GetInt("BonusWinSum");
            m_BonusIconType = (ESymbolType)PlayerPrefs.GetInt("BonusIconType");
            BonusGame.LoadGame();
        }
    }

    //three books on the reels
    public void StartBonusGame()
    {
        if (m_BonusSpinCount > 0)
        {
            // The win sum keeps running; for example, 10 spins left plus a SpinCount of 10 gives
            // 20.
            m_BonusSpinCount += BonusGame.SpinCount;
            BonusGame.ShowPanel(true, false);
            return;
        }
        // Nothing is saved here; the count reaches PlayerPrefs only with the next spin or panel
        // hide.
        m_WinSum = 0;
        m_BonusSpinCount = BonusGame.SpinCount;
        if (m_IsTournamentActive)
        {
            m_TournamentGame.SetUIVisible(false, true);
        }
        BonusGame.ShowPanel(false, false);
    }

    //a free spin stopped with this win
    public void OnBonusSpinEnded(int _WinSum)
    {
        m_BonusSpinCount--;
        m_WinSum += _WinSum;
        SaveBonusGame();
        BonusGame.SetSpinCountText(m_BonusSpinCount);
        BonusGame.SetWinText(m_WinSum);
        if (m_BonusSpinCount == 0)
        {
            BonusGame.ShowPanel(true, true);
        }
    }

    //the panel has gone; at the finish CBonusGame.OnPanelShowed has already shown the base and tournament UI again
    public void OnHidedBonusPanel(bool _IsActive, bool _IsFinish)
    {
        // Saving here records the counts set by StartBonusGame, which saves nothing itself.
        SaveBonusGame();
    }

    private void SaveBonusGame()
    {
        PlayerPrefs.SetInt("BonusSpinCount", m_BonusSpinCount);
        PlayerPrefs.SetInt("BonusWinSum", m_WinSum);
        // The symbol is stored as its enum int and cast back in Start.
        PlayerPrefs.SetInt("BonusIconType", (int)m_BonusIconType);
    }

    public int GetBet()
    {
        return Bet;
    }

    public int GetReelsCount()
    {
        return ReelsCount;
    }

    public int GetWinSum()
    {
        return m_WinSum;
    }

    public int GetBonusSpinCount()
    {
        return m_BonusSpinCount;
    }

    public ESymbolType GetBonusIconType()
    {
        return m_BonusIconType;
    }

    public void SetBonusIconType(ESymbolType _IconType)
    {
        m_BonusIconType = _IconType;
    }
}
