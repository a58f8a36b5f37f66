// Does Unity's part: builds the scene in code with the values the inspector would set, plays its frames,
// fires the clips' animation events and clicks cards as the mouse does. The example and the tests use it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Fields are filled only by Load; the example and the tests read and drive the game through them.
/// </summary>
public class CScene
{
    public CSlotMachine SlotMachine;
    public CBonusGame BonusGame;
    public CTournamentGame TournamentGame;
    public CRiskGame RiskGame;
    public TextMeshProUGUI DotsText;

    /// <summary>
    /// Animator.Plays counts last seen by Run for the book and page objects, so each play sends its
    /// event once.
    /// </summary>
    private int m_BookPlays;
    private int m_PagePlays;

    /// <summary>
    /// Load leaves PlayerPrefs alone, so a bonus saved by an earlier scene is there for the new
    /// slot machine's Start to restore; no Start runs inside Load, only on the first frame of the
    /// next Run.
    /// </summary>
    public static CScene Load(int _Bet, bool _IsTournamentActive)
    {
        // Must come before any object is made: each new GameObject joins the engine's list when it
        // is constructed, and clearing afterwards would drop it from the frame loop.
        Engine.NewScene();
        CScene Scene = new CScene();
        CBonusGame Bonus = Scene.BonusGame = New<CBonusGame>();
        Bonus.gameObject.AddComponent<AudioSource>();
        Bonus.BaseBackgroundGroup = new GameObject();
        Bonus.BaseUIGroup = New<Animator>().gameObject;
        // The music the tests check is this object's AudioSource; the group also gets an Animator.
        Bonus.BonusBackgroundGroup = New<AudioSource>().gameObject;
        Bonus.BonusBackgroundGroup.AddComponent<Animator>();
        Bonus.BonusUIGroup = New<Animator>().gameObject;
        Bonus.Panel = New<SpriteRenderer>().gameObject;
        Bonus.BookAnim = New<Animator>().gameObject;
        // Run's SendMessage goes to every component of BookAnim and PageAnim; besides the Animator
        // and Transform, that is this delegate, which points at the bonus game.
        Bonus.BookAnim.AddComponent<CBonusGameAnimDelegate>().BonusGameController = Bonus;
        Bonus.PageAnim = New<Animator>().gameObject;
        Bonus.PageAnim.AddComponent<CBonusGameAnimDelegate>().BonusGameController = Bonus;
        Bonus.FreeGamesText = new GameObject();
        Bonus.FeatureWinText = new GameObject();
        Bonus.MoreFreeGamesText = new GameObject();
        Bonus.SelectedIcon = New<SpriteRenderer>().gameObject;
        Bonus.PayLabel_x3 = new GameObject();
        Bonus.PayLabel_x4 = new GameObject();
        // Sprites carry names only so that the example's output can show which one is set.
        Bonus.PanelSelect = new Sprite { name = "PanelSelect" };
        Bonus.PanelSelected = new Sprite { name = "PanelSelected" };
        Bonus.PanelEnd = new Sprite { name = "PanelEnd" };
        Bonus.IconImage = New<Image>();
        Bonus.SpinCountText = New<TextMeshProUGUI>();
        Bonus.WinText = New<TextMeshProUGUI>();
        Bonus.FeatureWinValueText = New<TextMeshProUGUI>();
        // Four texts hold the pays for five down to two symbols, with index 0 for five; the
        // example prints them in this order and a test reverses it.
        Bonus.PayDataValueTexts = new List<TextMeshProUGUI>();
        for (int Index = 0; Index < 4; Index++)
        {
            Bonus.PayDataValueTexts.Add(New<TextMeshProUGUI>());
        }
        // Costs hold the pay for n symbols at index n - 1, with -1 where nothing is paid; of these
        // three icons only ST_KING pays for two (5).
        Bonus.AllIcons = new List<CSymbol>
        {
            Icon(ESymbolType.ST_TEN, -1, -1, 5, 25, 100),
            Icon(ESymbolType.ST_QUEEN, -1, -1, 5, 25, 100),
            Icon(ESymbolType.ST_KING, -1, 5, 40, 400, 2000)
        };
        // One AudioClip object serves all six sounds.
        Bonus.MovePanel = Bonus.Book = Bonus.Page = Bonus.Finish = Bonus.SelectedIcons = Bonus.Flash = new AudioClip();

        Scene.TournamentGame = New<CTournamentGame>();
        Scene.TournamentGame.UIGroup = New<Animator>().gameObject;
        Scene.SlotMachine = New<CSlotMachine>();
        Scene.SlotMachine.BonusGame = Bonus;
        Scene.SlotMachine.Bet = _Bet;
        // Public fields are set as the inspector would set them, so the tournament state is fixed
        // for each Load.
        Scene.SlotMachine.m_IsTournamentActive = _IsTournamentActive;
        Scene.SlotMachine.m_TournamentGame = Scene.TournamentGame;

        CRiskGame Risk = Scene.RiskGame = New<CRiskGame>();
        // Only player cards get a BoxCollider2D, so Click can reach them alone.
        Risk.DealerCard = Card(false);
        Risk.PlayerCards = new List<CCard> { Card(true), Card(true), Card(true), Card(true) };
        Risk.CardsData = new List<CCardData>();
        // Only four ranks are dealt, and with Random seeded the deal repeats from run to run.
        foreach (ECardType Type in new[] { ECardType.CT_TWO, ECardType.CT_SEVEN, ECardType.CT_JACK, ECardType.CT_ACE })
        {
            Risk.CardsData.Add(new CCardData { m_Type = Type, m_Sprite = new Sprite { name = Type.ToString() } });
        }
        Risk.BackSprite = new Sprite { name = "Back" };
        Risk.SumText = New<TextMeshProUGUI>();

        Scene.DotsText = New<TextMeshProUGUI>();
        // CDotsAnim lives on the text's own object and is handed that text to write to.
        Scene.DotsText.gameObject.AddComponent<CDotsAnim>().DotsText = Scene.DotsText;
        return Scene;
    }

    // Frames of 1/60 s; after each, the events of the clips that were played: "BookAnim" ends with
    // AnimationOpenBookCompleted, each "OpenPageIcon..." with AnimationOpenPageCompleted.
    public void Run(float _Seconds)
    {
        // Frame counts up while it is below _Seconds × 60, so 2.5 s runs 150 frames and 0.1 s runs
        // 6.
        for (int Frame = 0; Frame < _Seconds * 60.0f; Frame++)
        {
            Engine.Step(1.0f / 60.0f);
            Animator Book = BonusGame.BookAnim.GetComponent<Animator>();
            // Comparing Plays with the last count fires once per play, even when the same state is
            // played again and State stays the same. A clip played before Run has its event sent
            // after Run's first frame, with no clip length waited.
            if (Book.Plays != m_BookPlays && Book.State == "BookAnim")
            {
                m_BookPlays = Book.Plays;
                BonusGame.BookAnim.SendMessage("AnimationOpenBookCompleted");
            }
            Animator Page = BonusGame.PageAnim.GetComponent<Animator>();
            // StartsWith lets any page clip, such as "OpenPageIcon2", count.
            if (Page.Plays != m_PagePlays && Page.State.StartsWith("OpenPageIcon"))
            {
                m_PagePlays = Page.Plays;
                BonusGame.PageAnim.SendMessage("AnimationOpenPageCompleted");
            }
        }
    }

    // A mouse click reaches only a card whose collider is enabled.
    public static void Click(CCard _Card)
    {
        if (_Card.GetComponent<BoxCollider2D>().enabled)
        {
            // Down comes before up, as in a real click; each message goes by method name to every
            // component of the card's object.
            _Card.gameObject.SendMessage("OnMouseDown");
            _Card.gameObject.SendMessage("OnMouseUp");
        }
    }

    /// <summary>
    /// Each component gets its own new GameObject, which joins the frame loop at once, so its Start
    /// runs on the next Step.
    /// </summary>
    private static T New<T>() where T : Component, new()
    {
        return new GameObject().AddComponent<T>();
    }

    private static CSymbol Icon(ESymbolType _Type, params int[] _Costs)
    {
        CSymbol Symbol = New<CSymbol>();
        Symbol.SymbolType = _Type;
        // Sprite names come from the type, e.g. "ST_KING on reel", so that the two sprites can be
        // told apart in output.
        Symbol.BonusIconOnReel = new Sprite { name = _Type + " on reel" };
        Symbol.BonusIconOnHUD = new Sprite { name = _Type + " on HUD" };
        // The costs go into a new list in the order they are given.
        Symbol.Costs = new List<int>(_Costs);
        return Symbol;
    }

    /// <summary>
    /// Dealer and player cards differ only in the collider.
    /// </summary>
    private static CCard Card(bool _IsPlayer)
    {
        CCard Card = New<CCard>();
        Card.gameObject.AddComponent<SpriteRenderer>();
        Card.gameObject.AddComponent<AudioSource>();
        if (_IsPlayer)
        {
            Card.gameObject.AddComponent<BoxCollider2D>();
        }
        return Card;
    }
}
