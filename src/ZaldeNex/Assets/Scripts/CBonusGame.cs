/*
 * Runs the slot machine's bonus-round panel in three modes chosen by the two flags given to
 * ShowPanel. In the start mode a book opens and pages flip through the shuffled icons to pick the
 * bonus icon. In the active mode the panel only re-shows the chosen icon, and in the finish mode
 * it counts up the feature win and then fades back to the base UI. Update slides the panel in or
 * out and runs two timers; arriving at either end calls OnPanelShowed or OnPanelHided, which
 * branch on the same flags. Animation events drive the page flipping, and the chosen icon and the
 * end of each panel pass are reported to the slot machine. Init must run before any other call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

public class CBonusGame : MonoBehaviour
{
    public GameObject BaseBackgroundGroup;
    public GameObject BaseUIGroup;
    public GameObject BonusBackgroundGroup;
    public GameObject BonusUIGroup;
    public GameObject Panel;
    public GameObject BookAnim;
    public GameObject PageAnim;
    public GameObject FreeGamesText;
    public GameObject FeatureWinText;
    public GameObject MoreFreeGamesText;
    public GameObject SelectedIcon;
    public GameObject PayLabel_x3;
    public GameObject PayLabel_x4;
    public Sprite PanelSelect;
    public Sprite PanelSelected;
    public Sprite PanelEnd;
    public Image IconImage;
    public TextMeshProUGUI SpinCountText;
    public TextMeshProUGUI WinText;
    public TextMeshProUGUI FeatureWinValueText;
    public List<TextMeshProUGUI> PayDataValueTexts;
    public List<CSymbol> AllIcons; 
    public float MovePanelSpeed = 7.0f;
    public int SpinCount = 10;
    public float BookTimeout = 5.25f;
    public float BookFadeInTime = 1.0f;
    public float BookOpenTime = 0.75f;
    public float BookAnimPageTime = 0.5f;
    public float SelectIconTimeout = 0.3f;
    public float ShowSelectedIconTimeout = 2.0f;
    public float ShowWinTextTimeout = 7.0f;
    public float HideBonusPanelDelay = 4.0f;
    public AudioClip MovePanel;
    public AudioClip Book;
    public AudioClip Page;
    public AudioClip Finish;
    public AudioClip SelectedIcons;
    public AudioClip Flash;

    /// <summary>
    /// The two end points of the panel slide; Update snaps the panel exactly onto whichever one it
    /// is heading for.
    /// </summary>
    private Vector3 PanelHidePosition = new Vector3(0.0f, 4.5f, 1.0f);
    private Vector3 PanelShowPosition = new Vector3(0.0f, 0.0f, 1.0f);
    /// <summary>
    /// Compared against the squared distance, so the snap happens once the panel is within about
    /// 0.022 units of its target.
    /// </summary>
    private float MinTransformOffset = 0.0005f;
    /// <summary>
    /// Direction of the current slide; PTT_INACTIVE makes Update skip all panel movement.
    /// </summary>
    private ETransType m_TransType;
    private CSlotMachine m_SlotMachine;
    private bool m_IsNeedOpenBook;
    private float m_BookTime;
    private bool m_IsNeedSelectIcon;
    private float m_SelectIconTime;
    private bool m_IsNeedShowSelectedIcon;
    private float m_ShowSelectedIconTime;
    private bool m_IsNeedShowWinText;
    private float m_ShowWinTextTime;
    private bool m_IsActive;
    private bool m_IsFinish;
    private AudioSource m_Audio;
    private int m_TotalWinSum;
    /// <summary>
    /// Position in RandomIndex of the next page to play, which also equals the number of pages
    /// already started.
    /// </summary>
    private int m_PlayingIconIndex;
    /// <summary>
    /// Index into AllIcons of the chosen icon, taken from the last shuffled entry so that the final
    /// page flipped shows it.
    /// </summary>
    private int m_SelectedIconIndex = -1;
    /// <summary>
    /// Shuffled AllIcons indices in page order; ShowPanel empties it, and only OpenBook refills it.
    /// </summary>
    private List<int> RandomIndex = new List<int>();

    /// <summary>
    /// Stores the slot machine and audio source that later calls use, and leaves the panel still.
    /// </summary>
    public void Init(CSlotMachine _SlotMachine)
    {
        m_SlotMachine = _SlotMachine;
        m_TransType = ETransType.PTT_INACTIVE;
        m_Audio = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Resets the page state, shows the bonus groups and mode texts, and starts the slide in. With
    /// neither flag set the free-games text and book appear, with only the active flag set the
    /// more-free-games text and icon appear, and with the finish flag set the feature-win text
    /// appears and the book is hidden.
    /// </summary>
    public void ShowPanel(bool _IsActive, bool _IsFinish)
    {
        m_IsActive = _IsActive;
        m_IsFinish = _IsFinish;
        RandomIndex.Clear();
        m_PlayingIconIndex = 0;
        BonusBackgroundGroup.SetActive(true);
        BonusUIGroup.SetActive(true);
        HideUI();
        IconImage.gameObject.SetActive(m_IsActive);
        FreeGamesText.SetActive(!m_IsFinish && !m_IsActive);
        MoreFreeGamesText.SetActive(!m_IsFinish && m_IsActive);
        FeatureWinText.SetActive(m_IsFinish);
        SetSpinCountText(m_SlotMachine.GetBonusSpinCount());
        SetWinText(m_SlotMachine.GetWinSum());
        // Only the start mode shows the book, in its BookAnimStart state, with the page and
        // selected icon hidden until the flipping begins.
        if (!m_IsFinish && !m_IsActive)
        {
            BookAnim.SetActive(true);
            PageAnim.SetActive(false);
            SelectedIcon.SetActive(false);
            BookAnim.GetComponent<Animator>().PlayInFixedTime("BookAnimStart");
        }
        if (m_IsFinish)
        {
            BookAnim.SetActive(false);
            PageAnim.SetActive(false);
            SelectedIcon.SetActive(false);
        }
        ShowPanel();
        // With both flags set the bonus background music stops.
        if (m_IsActive && m_IsFinish)
        {
            BonusBackgroundGroup.GetComponent<AudioSource>().Stop();
        }
    }

	/// <summary>
	/// Restores the bonus-round visuals directly, without the panel slide, for the icon type the
	/// slot machine holds. If no entry in AllIcons matches that type, the random pick made first is
	/// kept.
	/// </summary>
	public void LoadGame()
	{
        BaseUIGroup.GetComponent<Animator>().PlayInFixedTime("BaseUIAnimInvisible");
        BonusBackgroundGroup.SetActive(true);
        BonusUIGroup.SetActive(true);
        HideUI();
		ESymbolType iconType = m_SlotMachine.GetBonusIconType();
        CSymbol activeBonusIcon = AllIcons[GetRandomBonusIconIndex()];
		foreach (CSymbol item in AllIcons)
		{
			if (item.GetSymbolType() == iconType)
			{
				activeBonusIcon = item;
				break;
			}
		}
        SelectedIcon.GetComponent<SpriteRenderer>().sprite = activeBonusIcon.GetBonusIconOnReel();
        IconImage.sprite = activeBonusIcon.GetBonusIconOnHUD();
        IconImage.gameObject.SetActive(true);
        SetSpinCountText(m_SlotMachine.GetBonusSpinCount());
        SetWinText(m_SlotMachine.GetWinSum());
        BonusBackgroundGroup.GetComponent<AudioSource>().Play();
    }

    public void SetSpinCountText(int _SpinCount)
    {
        SpinCountText.text = _SpinCount.ToString();
    }

    public void SetWinText(int _WinSum)
    {
        WinText.text = _WinSum.ToString();
    }

    public int GetRandomBonusIconIndex()
    {
        return UnityEngine.Random.Range(0, AllIcons.Count - 1);
    }

    /// <summary>
    /// The two timers run before the inactive check, so they keep counting while the panel is not
    /// moving.
    /// </summary>
    private void Update()
    {

        if (m_IsNeedShowSelectedIcon)
        {
            m_ShowSelectedIconTime += Time.deltaTime;
            if (m_ShowSelectedIconTime > ShowSelectedIconTimeout)
            {
                OnShowedSelectedIcon();
            }
        }
        if (m_IsNeedShowWinText)
        {
            m_ShowWinTextTime += Time.deltaTime;
            if (m_ShowWinTextTime > ShowWinTextTimeout)
            {
                OnShowedFeatureWinText();
            }
        }
        if (m_TransType == ETransType.PTT_INACTIVE)
        {
            return;
        }
        Vector3 DestinationPosition = m_TransType == ETransType.PTT_SHOW ? PanelShowPosition : PanelHidePosition;
        // The panel moves a fixed share of the remaining distance each frame. With speed 7 and a
        // 0.016 s frame it covers 11.2% of the gap. Min caps the share at 1, so a long frame lands
        // on the target instead of passing it.
        Panel.transform.position = Vector3.Lerp(Panel.transform.position, DestinationPosition, Mathf.Min(MovePanelSpeed * Time.deltaTime, 1.0f));
        if (Vector3.SqrMagnitude(Panel.transform.position - DestinationPosition) < MinTransformOffset)
        {
            Panel.transform.position = DestinationPosition;
            if (m_TransType == ETransType.PTT_SHOW)
            {
                OnPanelShowed();
            }
            else if (m_TransType == ETransType.PTT_HIDE)
            {
                OnPanelHided();
            }
            m_TransType = ETransType.PTT_INACTIVE;
        }
    }

    private void ShowPanel()
    {
        // Each pass starts from the hide position, so the panel always slides in from the same
        // place.
        Panel.transform.position = PanelHidePosition;
        Panel.SetActive(true);
        // The finish sprite overrides the selected sprite, which overrides the default select
        // sprite.
        Sprite PanelSprite = PanelSelect;
        if (m_IsActive)
        {
            PanelSprite = PanelSelected;
        }
        if (m_IsFinish)
        {
            PanelSprite = PanelEnd;
        }
        Panel.GetComponent<SpriteRenderer>().sprite = PanelSprite;
        m_TransType = ETransType.PTT_SHOW;
        m_Audio.PlayOneShot(MovePanel);
        // When the active flag is off, including finish passes with it off, the bonus background
        // and UI fade in and the base UI fades out.
        if (!m_IsActive)
        {
            BonusBackgroundGroup.GetComponent<Animator>().PlayInFixedTime("BackgroungFadeIn");
            BonusUIGroup.GetComponent<Animator>().PlayInFixedTime("BonusUIAnimFadeIn");
            BaseUIGroup.GetComponent<Animator>().PlayInFixedTime("BaseUIAnimFadeOut");
        }
    }

    /// <summary>
    /// Clears the pay texts, then slides the panel out; OnPanelHided follows when it arrives.
    /// </summary>
    private void HidePanel()
    {
        HideUI();
        m_TransType = ETransType.PTT_HIDE;
        m_Audio.PlayOneShot(MovePanel);
    }

    /// <summary>
    /// Fills RandomIndex with 0 to n-1 and swaps each position with a random one. The last entry
    /// becomes the selection. For example, four icons shuffled to [2,0,3,1] flip pages for icons 2,
    /// 0, 3 and 1, and icon 1 is chosen.
    /// </summary>
    private void OpenBook()
    {
        m_IsNeedOpenBook = true;
        m_BookTime = 0.0f;
        int IconsCount = AllIcons.Count;
        RandomIndex.Clear();
        for (int i = 0; i < IconsCount; i++)
        {
            RandomIndex.Add(i);
        }
        for (int i = 0; i < IconsCount; i++)
        {
            int swap_index = UnityEngine.Random.Range(0, IconsCount);
            int tmp = RandomIndex[i];
            RandomIndex[i] = RandomIndex[swap_index];
            RandomIndex[swap_index] = tmp;
        }
        m_SelectedIconIndex = RandomIndex[IconsCount - 1];
        m_Audio.PlayOneShot(Flash);
        // The flash sound plays at once. The book animation starts after 0.5 s, and the book sound
        // follows after a further BookFadeInTime.
        StartCoroutine(DelayAction(0.5f, () =>
        {
            BookAnim.GetComponent<Animator>().PlayInFixedTime("BookAnim");
            StartCoroutine(DelayAction(BookFadeInTime, () =>
            {
                m_Audio.PlayOneShot(Book);
            }));
        }));
    }

    private void SelectIcon()
    {
        m_IsNeedSelectIcon = true;
        m_SelectIconTime = 0.0f;
    }

    private void ShowSelectedIcon()
    {
        m_IsNeedShowSelectedIcon = true;
        m_ShowSelectedIconTime = 0.0f;
    }

    /// <summary>
    /// Starts the timer that hides the panel after ShowWinTextTimeout and begins the count-up from
    /// zero toward the slot machine's current win.
    /// </summary>
    private void ShowFeatureWinText()
    {
        m_Audio.PlayOneShot(Finish);
        m_IsNeedShowWinText = true;
        m_ShowWinTextTime = 0.0f;
        FeatureWinValueText.gameObject.SetActive(true);
        m_TotalWinSum = m_SlotMachine.GetWinSum();
        SetFeatureWinText(0.0f);
    }

    /// <summary>
    /// Each step adds 1/100 of the total every ShowWinTextTimeout/200 seconds, so the count ends
    /// after about half the timeout. For example, a total of 500 with a 7 s timeout rises by 5
    /// every 0.035 s and reaches 500 after 3.5 s. A total of 0 shows 0 at once and stops.
    /// </summary>
    void SetFeatureWinText(float _WinSum)
    {
        if (_WinSum >= m_TotalWinSum)
        {
            FeatureWinValueText.text = m_TotalWinSum.ToString();
            return;
        }
        FeatureWinValueText.text = ((int)_WinSum).ToString();
        float WinTextTimeout = ShowWinTextTimeout / 200.0f;
        StartCoroutine(DelayAction(WinTextTimeout, () =>
        {
            SetFeatureWinText(_WinSum + m_TotalWinSum / 100.0f);
        }));
    }
    /// <summary>
    /// The finish flag is checked first, then the active flag, and otherwise the book is opened.
    /// </summary>
    private void OnPanelShowed()
    {
        if (m_IsFinish)
        {
            ShowFeatureWinText();
            // After HideBonusPanelDelay the base UI is reactivated and faded back in, and the
            // tournament UI is shown again if a tournament is running.
            StartCoroutine(DelayAction(HideBonusPanelDelay, () =>
            {
                BaseUIGroup.SetActive(true);
                BonusBackgroundGroup.GetComponent<Animator>().PlayInFixedTime("BackgroungFadeOut");
                BonusUIGroup.GetComponent<Animator>().PlayInFixedTime("BonusUIAnimFadeOut");
                BaseUIGroup.GetComponent<Animator>().PlayInFixedTime("BaseUIAnimFadeIn");
                if (m_SlotMachine.m_IsTournamentActive)
                {
                    m_SlotMachine.m_TournamentGame.SetUIVisible(true, true);
                }
           }));
        }
        else if (m_IsActive)
        {
            ShowSelectedIcon();
        }
        else
        {
            OpenBook();
        }
    }

    /// <summary>
    /// Only the start mode starts the bonus music here. The slot machine is told which mode ended,
    /// and a finish pass disables the bonus UI.
    /// </summary>
    private void OnPanelHided()
    {
        if (!m_IsActive && !m_IsFinish)
        {
            BonusBackgroundGroup.GetComponent<AudioSource>().Play();
        }
        m_SlotMachine.OnHidedBonusPanel(m_IsActive, m_IsFinish);
        if (m_IsFinish)
        {
            BonusUIGroup.SetActive(false);
        }
    }

    private void OnOpenedBook()
    {
        m_IsNeedOpenBook = false;
        m_BookTime = 0.0f;
        SelectIcon();
    }

    /// <summary>
    /// Shows the chosen icon and its payouts. Text slot i shows the cost for ReelsCount - i
    /// matching symbols times the bet, so with 5 reels four slots cover 5, 4, 3 and 2 symbols. A
    /// negative cost leaves its slot hidden and is not counted.
    /// </summary>
    private void OnSelectedIcon()
    {
        m_IsNeedSelectIcon = false;
        m_SelectIconTime = 0.0f;
        CSymbol _SymbolData = AllIcons[m_SelectedIconIndex];
        IconImage.sprite = _SymbolData.GetBonusIconOnHUD();
        IconImage.gameObject.SetActive(true);
        int ReelsCount = m_SlotMachine.GetReelsCount();
        int SelectedPayDataIndex = 0;
        for (int _PayDataIndex = 0; _PayDataIndex < PayDataValueTexts.Count; _PayDataIndex++)
        {
            int _BetInPayData = _SymbolData.GetCost(ReelsCount - _PayDataIndex);
            if (_BetInPayData < 0)
            {
                continue;
            }
            PayDataValueTexts[_PayDataIndex].text = (_BetInPayData * m_SlotMachine.GetBet()).ToString();
            PayDataValueTexts[_PayDataIndex].gameObject.SetActive(true);
            SelectedPayDataIndex++;
        }
        // The number of payouts shown picks the x3 or x4 label; any other count shows neither.
        PayLabel_x3.SetActive(SelectedPayDataIndex == 3);
        PayLabel_x4.SetActive(SelectedPayDataIndex == 4);
        if (SelectedPayDataIndex == 3)
        {
            BonusUIGroup.GetComponent<Animator>().PlayInFixedTime("BonusUIShowPayLabelX3");
        }
        if (SelectedPayDataIndex == 4)
        {
            BonusUIGroup.GetComponent<Animator>().PlayInFixedTime("BonusUIShowPayLabelX4");
        }
        Panel.GetComponent<SpriteRenderer>().sprite = PanelSelected;
        // Storing the type lets LoadGame and later passes find the same icon.
        m_SlotMachine.SetBonusIconType(_SymbolData.GetSymbolType());
        ShowSelectedIcon();
        m_Audio.PlayOneShot(SelectedIcons);
    }

    private void OnShowedSelectedIcon()
    {
        m_IsNeedShowSelectedIcon = false;
        m_ShowSelectedIconTime = 0.0f;
        HidePanel();
    }

    private void OnShowedFeatureWinText()
    {
        m_IsNeedShowWinText = false;
        m_ShowWinTextTime = 0.0f;
        HidePanel();
    }

    /// <summary>
    /// Hides every pay value, the feature win value and both pay labels.
    /// </summary>
    private void HideUI()
    {
        foreach (TextMeshProUGUI Text in PayDataValueTexts)
        {
            Text.gameObject.SetActive(false);
        }
        FeatureWinValueText.gameObject.SetActive(false);
        PayLabel_x3.SetActive(false);
        PayLabel_x4.SetActive(false);
    }

    /// <summary>
    /// Calls the callback once after the given number of seconds of scaled game time.
    /// </summary>
    IEnumerator DelayAction(float _DeltaTime, System.Action _Callback)
    {
        yield return new WaitForSeconds(_DeltaTime);
        _Callback();
    }

    /// <summary>
    /// Reached from the book-open animation event through CBonusGameAnimDelegate; it starts the
    /// first page.
    /// </summary>
    public void AnimationOpenBookCompleted()
    {
        m_PlayingIconIndex = 0;
        PageAnim.SetActive(true);
        AnimationOpenPageCompleted();
    }

    /// <summary>
    /// Called at the end of each page animation. From the second call on, it shows the previous
    /// page's icon, then plays the next page. When RandomIndex is used up it finalizes the
    /// selection, so n icons take n + 1 calls.
    /// </summary>
    public void AnimationOpenPageCompleted()
    {
        if (m_PlayingIconIndex != 0)
        {
            int PrevIconIndex = RandomIndex[m_PlayingIconIndex - 1];
            CSymbol PrevSymbolData = AllIcons[PrevIconIndex];
            SelectedIcon.GetComponent<SpriteRenderer>().sprite = PrevSymbolData.GetBonusIconOnReel();
            SelectedIcon.SetActive(true);
        }
        if (m_PlayingIconIndex < RandomIndex.Count)
        {
            int _RandomIconIndex = RandomIndex[m_PlayingIconIndex];
            m_Audio.PlayOneShot(Page);
            // Animator state names count from 1, so icon index 2 plays OpenPageIcon3.
            PageAnim.GetComponent<Animator>().PlayInFixedTime("OpenPageIcon" + (_RandomIconIndex + 1));
            m_PlayingIconIndex++;
        }
        else
        {
            OnSelectedIcon();
        }
    }

    private enum ETransType
    {
        PTT_INACTIVE,
        PTT_SHOW,
        PTT_HIDE
    }
}
