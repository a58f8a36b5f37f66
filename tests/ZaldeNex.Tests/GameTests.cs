using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    private CScene m_Scene;

    public GameTests()
    {
        // Clears the previous test's saves; otherwise Start would restore a bonus left in
        // progress.
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Load(false);
    }

    private void Load(bool _IsTournamentActive)
    {
        // A bet of 3 makes every pay three times its cost.
        m_Scene = CScene.Load(3, _IsTournamentActive);
        // Six frames, so Start has run on every behaviour.
        m_Scene.Run(0.1f);
    }

    private CBonusGame Bonus => m_Scene.BonusGame;

    private bool IsMusicPlaying => Bonus.BonusBackgroundGroup.GetComponent<AudioSource>().isPlaying;

    /// <summary>
    /// Single throws unless exactly one icon has the chosen type.
    /// </summary>
    private CSymbol PickedIcon => Bonus.AllIcons.Single(Icon => Icon.GetSymbolType() == m_Scene.SlotMachine.GetBonusIconType());

    // Three books, then the panel with the pays, then the panel leaves.
    private void StartFreeGames()
    {
        m_Scene.SlotMachine.StartBonusGame();
        // 150 frames.
        m_Scene.Run(2.5f);
    }

    [Fact]
    public void FreeGamesStartWithTheLastPageShown()
    {
        StartFreeGames();
        // The page name uses the picked icon's 1-based place in AllIcons: a ST_QUEEN pick, at
        // index 1, expects "OpenPageIcon2".
        Assert.Equal("OpenPageIcon" + (Bonus.AllIcons.IndexOf(PickedIcon) + 1), Bonus.PageAnim.GetComponent<Animator>().State);
        Assert.Same(PickedIcon.GetBonusIconOnHUD(), Bonus.IconImage.sprite);
        Assert.False(IsMusicPlaying);
        m_Scene.Run(3.5f);
        Assert.True(IsMusicPlaying);
        // StartBonusGame saves nothing itself, so this 10 comes from a later save.
        Assert.Equal(10, PlayerPrefs.GetInt("BonusSpinCount"));
    }

    [Theory]
    [InlineData(0, "- 15 75 300", false)]
    [InlineData(2, "15 120 1200 6000", true)]
    public void PaysAreCostTimesBetForTheCountsThatPay(int _Icon, string _Pays, bool _IsPaidForTwo)
    {
        // With a single icon left, the pick is forced to it.
        Bonus.AllIcons = new List<CSymbol> { Bonus.AllIcons[_Icon] };
        StartFreeGames();
        // Reversed to read the counts 2 to 5. ST_TEN's costs -1, -1, 5, 25, 100 at bet 3 give 15,
        // 75 and 300 for three to five, and two pays nothing, so its text is inactive and shows
        // "-". ST_KING gives 15 120 1200 6000.
        Assert.Equal(_Pays, string.Join(" ", Bonus.PayDataValueTexts.AsEnumerable().Reverse().Select(Text => Text.gameObject.activeSelf ? Text.text : "-")));
        // The x4 label shows when four counts pay, x3 when three do.
        Assert.Equal(_IsPaidForTwo, Bonus.PayLabel_x4.activeSelf);
        Assert.Equal(!_IsPaidForTwo, Bonus.PayLabel_x3.activeSelf);
    }

    [Fact]
    public void FreeSpinCountsDownAndAddsTheWin()
    {
        StartFreeGames();
        m_Scene.SlotMachine.OnBonusSpinEnded(40);
        m_Scene.SlotMachine.OnBonusSpinEnded(5);
        // 10 spins minus 2 leaves 8, and 40 + 5 = 45.
        Assert.Equal("8", Bonus.SpinCountText.text);
        Assert.Equal("45", Bonus.WinText.text);
    }

    [Fact]
    public void MoreFreeGamesAddSpinsWithoutTheBook()
    {
        StartFreeGames();
        m_Scene.Run(3.5f);
        // Book plays counted before the retrigger, to show that it plays no book.
        int BookPlays = Bonus.BookAnim.GetComponent<Animator>().Plays;
        m_Scene.SlotMachine.StartBonusGame();
        // 10 left plus another 10, set before any further frame runs.
        Assert.Equal("20", Bonus.SpinCountText.text);
        Assert.True(Bonus.MoreFreeGamesText.activeSelf);
        m_Scene.Run(4.0f);
        Assert.Equal(BookPlays, Bonus.BookAnim.GetComponent<Animator>().Plays);
        Assert.Equal(20, PlayerPrefs.GetInt("BonusSpinCount"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FreeGamesFinishWithTheFeatureWin(bool _IsTournamentActive)
    {
        Load(_IsTournamentActive);
        StartFreeGames();
        m_Scene.Run(3.5f);
        for (int Spin = 0; Spin < 10; Spin++)
        {
            // Wins 0, 7, … 63 add up to 7 × 45 = 315.
            m_Scene.SlotMachine.OnBonusSpinEnded(Spin * 7);
        }
        m_Scene.Run(6.5f);
        Assert.False(IsMusicPlaying);
        Assert.Equal("315", Bonus.FeatureWinValueText.text);
        Assert.Equal("BaseUIAnimFadeIn", Bonus.BaseUIGroup.GetComponent<Animator>().State);
        // Without a tournament, SetUIVisible is never called, so no state was ever played and
        // State stays null.
        Assert.Equal(_IsTournamentActive ? "TournamentUIAnimFadeIn" : null, m_Scene.TournamentGame.UIGroup.GetComponent<Animator>().State);
        m_Scene.Run(2.5f);
        Assert.False(Bonus.BonusUIGroup.activeSelf);
        // After the finish the saved count is 0, so the new Start restores nothing and the spin
        // text keeps its empty default.
        Load(_IsTournamentActive);
        Assert.False(IsMusicPlaying);
        Assert.Equal("", Bonus.SpinCountText.text);
    }

    [Fact]
    public void NewStartRestoresTheBonusInProgress()
    {
        StartFreeGames();
        m_Scene.Run(3.5f);
        m_Scene.SlotMachine.OnBonusSpinEnded(12);
        ESymbolType Picked = m_Scene.SlotMachine.GetBonusIconType();
        // Reloads mid-bonus with 9 spins left and a win of 12 saved.
        Load(false);
        Assert.Equal(Picked, m_Scene.SlotMachine.GetBonusIconType());
        Assert.Same(PickedIcon.GetBonusIconOnReel(), Bonus.SelectedIcon.GetComponent<SpriteRenderer>().sprite);
        Assert.Same(PickedIcon.GetBonusIconOnHUD(), Bonus.IconImage.sprite);
        Assert.Equal("9", Bonus.SpinCountText.text);
        Assert.Equal("12", Bonus.WinText.text);
        // Music comes back on the restore without the start sequence.
        Assert.True(IsMusicPlaying);
    }

    [Theory]
    [InlineData(ECardType.CT_FIVE, ECardType.CT_NINE, "200")]
    [InlineData(ECardType.CT_NINE, ECardType.CT_FIVE, "0")]
    [InlineData(ECardType.CT_NINE, ECardType.CT_NINE, "100")]
    public void RiskRoundComparesThePickedCardWithTheDealers(ECardType _Dealer, ECardType _Picked, string _Sum)
    {
        CRiskGame Risk = m_Scene.RiskGame;
        Risk.StartGame(100);
        // One second after the deal, the dealer card is open and the player cards are closed.
        m_Scene.Run(1.0f);
        Assert.True(Risk.DealerCard.IsOpen());
        Assert.DoesNotContain(Risk.PlayerCards, Card => Card.IsOpen());
        // Ranks are overwritten after the deal so the outcome does not hang on the random draw;
        // the cards keep their open or closed state.
        Risk.DealerCard.SetData(new CCardData { m_Type = _Dealer });
        Risk.PlayerCards[1].SetData(new CCardData { m_Type = _Picked });
        CScene.Click(Risk.PlayerCards[1]);
        // Checked right after the click, before any frame: every collider is off, so a second
        // click would do nothing.
        Assert.DoesNotContain(Risk.PlayerCards, Card => Card.GetComponent<BoxCollider2D>().enabled);
        m_Scene.Run(1.0f);
        // 5 against 9 doubles 100 to 200, 9 against 5 zeroes it, and a tie keeps 100.
        Assert.Equal(_Sum, Risk.SumText.text);
        Assert.True(Risk.PlayerCards.All(Card => Card.IsOpen()));
    }

    [Fact]
    public void DotsGoRoundOneStepPerDelay()
    {
        float Delay = m_Scene.DotsText.GetComponent<CDotsAnim>().IncDotsDelay;
        List<string> Texts = new List<string>();
        for (int Step = 0; Step < 4; Step++)
        {
            // Each Step is exactly one delay long, so the dots move on once per step and wrap from
            // three back to one.
            Engine.Step(Delay);
            Texts.Add(m_Scene.DotsText.text);
        }
        Assert.Equal(new[] { "..", "...", ".", ".." }, Texts);
    }
}
