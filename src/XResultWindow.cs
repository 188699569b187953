/*
 * Drives the end-of-round result screen: a darkening cut scene, an optional revive prompt, an
 * objective page with the puzzle card, the earned-coin count-down and finally the store. Show sets
 * the private show property, which starts ShowWindow; the top panel's bring-in transition then
 * starts ShowScoreBoard. ShowScoreBoard either revives the player or opens the main panel and goes
 * to the objective page (ToNextPage and its fade callbacks) or straight to ShowButtonAndScore.
 * ShowButtonAndScore starts CountEarnCoint, which counts the coins down, records the score, offers
 * Facebook sharing and opens the store. The private fields at the bottom carry state between these
 * steps: the current puzzle card, the queued cut-scene callbacks and the sharing-wait flag.
 */
using UnityEngine;
using System.Collections;
using P31;

/*
    ResultWindow : CutScene -> Bg -> Panel ->
    [ 
        (ObjectivePanel) [ NextPageStep1 -> NextPageStep2 ] -> ScorePanel -> Store 
        (ScorePanel) -> Store 
    ]


    NextPageStep1 : ToNextPage => <OldPuzzleUIFadeOut> NextPageStep2
                                : OnFadeOutDel => <NewPuzzleUIFadeOut> ShowNextPageStep2
    NextPageStep2:  DestroyOldPuzzleUI => ShowButtonAndScore
*/

public class XResultWindow : MonoBehaviour
{
    /// <summary>
    /// Score, earned-coin and coin texts are refreshed by the events subscribed in OnEnable and by
    /// ShowScoreBoard; m_c2mVal and m_bestScoreVal are written directly by ShowButtonAndScore and
    /// CountEarnCoint.
    /// </summary>
    public SpriteText m_scoreVal;
    public SpriteText m_earnCoinVal;
    public SpriteText m_c2mVal;
    public SpriteText m_bestScoreVal;
    public SpriteText m_coinVal;
    public UIButton m_menu;
    public UIButton m_again;
    public UIButton m_store;
    public UIButton m_nextPage;
    public UIButton m_back;
    public UIButton m_purchaseBut;
    public UIButton m_fbBut;
    public UIButton m_gcBut;         // GameCenter
    /// <summary>
    /// Full-screen overlay: ShowWindow fades its alpha from 1 down to 0 during the cut scene, and
    /// ShowScoreBoard turns it black behind the main panel.
    /// </summary>
    public UIButton m_bk;
    public UIPanel m_bkTop;
    public UIPanel m_bkDown;
    public UIPanel m_panel;
    public UIPanel m_ObjectivePanel;
    public UIPanel m_scorePanel;
    public UIPanel m_storePanel;
    public UIScrollList m_scrollListObjective;
    public UIScrollList m_scrollListStore;
    public UIScrollList m_scrollListStoreWeapon;
    public UIScrollList m_scrollListStoreLevelUp;
    /// <summary>
    /// Brought in partway through CountEarnCoint and hidden again when the window closes.
    /// </summary>
    public XPhotoFadIn m_photo;
    public Transform m_fireFlashingRefPos;
    /// <summary>
    /// Template effect, copied anew each time ShowWindow runs and placed at m_fireFlashingRefPos.
    /// </summary>
    public XSFX m_fireFlashing;
    public AudioClip m_butClickSound;
    public AudioClip m_coinSound;
    public AudioClip m_bestScoreSound;
    public AudioClip m_onBuySound;
    public AudioClip m_butTapSound;
    public float m_countSpeed = 0.01f;

    public delegate void CutSceneFinishedDelegate();
    /// <summary>
    /// The callback is appended with +=, so several calls before the cut scene ends queue several
    /// callbacks. ShowScoreBoard invokes and clears them only when the player does not revive.
    /// Passing false closes the window and leaves queued callbacks in place.
    /// </summary>
    public void Show( bool val , CutSceneFinishedDelegate del ) 
    {
        if (del != null)
            _m_cutSceneFinishedDel += del;
        show = val;
    }

    /// <summary>
    /// Only one store list is live at a time: the level-up list is cleared and disabled before the
    /// weapon list is rebuilt from the store's current gun items. Each item gets OnBuyCallback, so
    /// a buy tap on either tab goes through the same purchase path.
    /// </summary>
    public void OnTabWeapon()
    {
        if (m_butTapSound != null)
            XMain.instance.soundEffect.PlayWithClip(m_butTapSound);

        m_scrollListStoreLevelUp.ClearList(true);
        m_scrollListStoreLevelUp.controlIsEnabled = false;
        m_scrollListStoreLevelUp.gameObject.active = false;

        m_scrollListStoreWeapon.ClearList(true);
        m_scrollListStoreWeapon.controlIsEnabled = true;
        m_scrollListStoreWeapon.gameObject.active = true;

        XStoreListItem[] items = XMain.instance.commonData.store.GetGunItems();
        foreach (XStoreListItem item in items)
        {
            item.AddOnBuyDelegate(OnBuyCallback);
            m_scrollListStoreWeapon.AddItem(item.gameObject);

        }
    }
    /// <summary>
    /// Same as OnTabWeapon with the two lists' roles swapped, filled from the store's level-up
    /// items.
    /// </summary>
    public void OnTabLevelUp() 
    { 
        if (m_butTapSound != null)
            XMain.instance.soundEffect.PlayWithClip(m_butTapSound);

        m_scrollListStoreWeapon.ClearList(true);
        m_scrollListStoreWeapon.controlIsEnabled = false;
        m_scrollListStoreWeapon.gameObject.active = false;

        m_scrollListStoreLevelUp.ClearList(true);
        m_scrollListStoreLevelUp.controlIsEnabled = true;
        m_scrollListStoreLevelUp.gameObject.active = true;

        XStoreListItem[] items = XMain.instance.commonData.store.GetLevelUpItems();
        foreach (XStoreListItem item in items)
        {
            item.AddOnBuyDelegate(OnBuyCallback);
            m_scrollListStoreLevelUp.AddItem(item.gameObject);

        }
    }
    /// <summary>
    /// Leaves the objective page in one of three ways. If the puzzle is accomplished and more
    /// puzzles follow, the old card fades out and the next one fades in before the page closes. If
    /// it was the last puzzle, progress still advances but the page closes at once. If it is
    /// unfinished, the card is destroyed without advancing. With no card the page simply closes.
    /// </summary>
    public void ToNextPage() 
    {
        if (m_butClickSound != null)
            XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
        if (_m_puzzleui != null)
        {
            if (XMain.instance.commonData.puzzleAchieve.isAccomplished)
            {
                if (!XMain.instance.commonData.IsTheEndPuzzleAchieve())
                {
                    XMain.instance.commonData.GoNextPuzzleAchieve();
                    // Hiding the button stops a second tap from starting another fade while this
                    // one runs.
                    if (m_nextPage != null)
                        m_nextPage.Hide(true);

                    // OldPuzzleUIFadeOutFinished continues the chain, then
                    // NewPuzzleUIFadeOutFinished and ShowNextPageStep1 lead to ShowNextPageStep2.
                    _m_puzzleui.FadeOut(OldPuzzleUIFadeOutFinished);
                }
                else
                {
                    XMain.instance.commonData.GoNextPuzzleAchieve();
                    GameObject.Destroy(_m_puzzleui.gameObject);
                    _m_puzzleui = null;
                    ShowNextPageStep2();
                }
            }
            else
            {
                GameObject.Destroy(_m_puzzleui.gameObject);
                _m_puzzleui = null;
                ShowNextPageStep2();
            }
        }
        else
        {
            ShowNextPageStep2();
        }

    }
    public void ToMenu() 
    {
        if (m_butClickSound != null)
            XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
        // Closing through the show setter re-enables the GUI cameras, dismisses the panels and
        // hides this window's banner before the lobby loads.
        Show(false , null);

        XGameRuleManager.instance.BackToLobby();
    }
    public void ToAgain() 
    {
        // The round restarts only once the egg machine window calls back into
        // OnGOEggMachineDelegate.
        XMain.instance.m_eggMachineWindow.Show(OnGOEggMachineDelegate, true, false);
    }
    private void OnGOEggMachineDelegate()
    {
        // A new achievement round is opened before the reset, so the next result screen lists only
        // achievements finished in that round.
        XMain.instance.commonData.achievementSystem.NewRound();

        show = false;
        XGameRuleManager.instance.Reset(false);
    }
    public void ToStore() 
    {
        ToStore(true);
    }   
    /// <summary>
    /// Swaps the score panel for the store panel; only the back button stays visible.
    /// CountEarnCoint passes false to skip the click sound when it opens the store on its own.
    /// </summary>
    public void ToStore(bool clickSound)
    {
        if (clickSound && m_butClickSound != null)
            XMain.instance.soundEffect.PlayWithClip(m_butClickSound);

        m_storePanel.BringIn();
        m_scorePanel.Dismiss();

        if (m_back != null)
            m_back.Hide(false);
        if (m_menu != null)
            m_menu.Hide(true);
        if (m_again != null)
            m_again.Hide(true);
        if (m_store != null)
            m_store.Hide(true);
        if (m_fbBut != null)
            m_fbBut.Hide(true);
        if (m_gcBut != null)
            m_gcBut.Hide(true);

        // The weapon tab is the default tab each time the store opens; it also plays the tab sound
        // if one is set.
        OnTabWeapon();

        XMain.instance.statistics.StatEntryStore(XStatistics.EntryStoreItem.Game);


    }
    public void ToBack() 
    {
        if (m_butClickSound != null)
            XMain.instance.soundEffect.PlayWithClip(m_butClickSound);

        // Undoes ToStore: score panel back in, back button hidden, the result buttons shown again.
        m_scrollListStore.ClearList(true);
        m_scorePanel.BringIn();
        m_storePanel.Dismiss();

        if (m_back != null)
            m_back.Hide(true);
        if (m_menu != null)
            m_menu.Hide(false);
        if (m_again != null)
            m_again.Hide(false);
        if (m_store != null)
            m_store.Hide(false);
        if (m_fbBut != null)
        {
            m_fbBut.Hide(false);
            // PlayAnim(0) restarts the share buttons' animation each time they reappear.
            m_fbBut.PlayAnim(0);
        }
        if (m_gcBut != null)
        {
            m_gcBut.Hide(false);
            m_gcBut.PlayAnim(0);
        }
    }
    public void OnPurchase() 
    { 
		XMain.instance.m_purchaseWindow.ShowDir("Purchase COINS", 32, null);
		XMain.instance.statistics.StatIAP(XStatistics.IAPItem.ShowFromEarnCoinBut);

	}
    public void OnFBClick() 
    {
        // The sharing allowance is refreshed first so the popup can tell whether a 300-coin reward
        // is still on offer.
        XMain.instance.commonData.RefliahsGiftCointsWithSharing();

        if( XMain.instance.commonData.giftCointForSharing > 0 )
        {
            XMain.instance.m_popUpWindow.Show("Share this [#FFFF00]SCORE[#FFFFFF] to your Facebook Wall and Get [#FFFF00]300[#FFFFFF] COINS.", OnPostScoreToFacebookWallCallback);
        }
        else
        { 
            XMain.instance.m_popUpWindow.Show("Share this [#FFFF00]SCORE[#FFFFFF] to your Facebook Wall?", OnPostScoreToFacebookWallCallback);
        } 
    }
    public void OnGCClick()
    {
        if( XMain.instance.gameCenter != null )
            XMain.instance.gameCenter.ShowLeaderboard();
    }

    void Start()
    {
        // Setting show to false on start dismisses every panel and turns the GUI cameras back on,
        // so the window starts closed whatever the scene holds.
        _m_selfTurnAdOff = false;
        show = false;
    }
    void OnEnable()
    {
        // Subscriptions are paired with the removals in OnDisable; the texts are blanked so values
        // from an earlier round don't show before the first event.
        XMain.instance.commonData.OnMoneyChangeEvent += new XCommonData.OnMoneyChangeDel(OnMoneyChange);
        XGameRuleManager.instance.result.OnEarnCoinChange += new XGameRuleManager.XResult.OnEarnCoinChangeDel(OnEarnCoinChange);
        XGameRuleManager.instance.result.OnScoreChange += new XGameRuleManager.XResult.OnScoreChangeDel(OnScoreChange);

        m_scoreVal.Text = string.Empty;
        m_earnCoinVal.Text = string.Empty;
        m_bestScoreVal.Text = string.Empty;
    }
    void OnDisable()
    {
        // Each removal is skipped when that singleton's instanceRef is already null.
        if (XMain.instanceRef != null)
            XMain.instance.commonData.OnMoneyChangeEvent -= OnMoneyChange;
        if (XGameRuleManager.instanceRef != null)
        {
            XGameRuleManager.instance.result.OnEarnCoinChange -= OnEarnCoinChange;
            XGameRuleManager.instance.result.OnScoreChange -= OnScoreChange;
        }

    }

	/// <summary>
	/// Write-only switch for the whole window; true starts the cut scene, false tears down panels,
	/// lighting and the banner.
	/// </summary>
	private bool show
    {
        set
        {
            _m_show = value;

            m_bk.Hide(!value);

            if (_m_show)
            {
                // Music is lowered to 0.35 while the window is up; ShowScoreBoard sets it back to
                // 1 on both of its paths.
                if (XMain.instance.globalSetting.musicSound)
                    XAudio.m_g_backgroundSourceVolume = 0.35f;

                XGameRuleManager.instance.gui.m_cameraGUI2.gameObject.active = false;
                XGameRuleManager.instance.gui.m_cameraGUI3.gameObject.active = false;
                XGameRuleManager.instance.gui.aside.Stop();

                // The overlay is set to opaque white so ShowWindow's fade starts from full white.
                Color c = m_bk.Color;
                c = Color.white;
                m_bk.Color = c;
                m_bkDown.gameObject.active = true;
                m_bkTop.gameObject.active = true;

				StartCoroutine("ShowWindow");

                if (XMain.instance.globalSetting.showAd)
                {
                    // _m_selfTurnAdOff records that this window created the banner, so closing it
                    // hides only a banner it showed itself.
                    AdMobAndroid.createBanner(AdMobAndroidAd.MMA, AdMobAdPlacement.ResultWindow);
                    _m_selfTurnAdOff = true;
                }
            }
            else
            {
                XGameRuleManager.instance.gui.m_cameraGUI2.gameObject.active = true;
                XGameRuleManager.instance.gui.m_cameraGUI3.gameObject.active = true;

                m_bkTop.Dismiss();
                m_bkDown.Dismiss();
                m_panel.Dismiss();
                m_photo.Hide();
                // Restores the ambient light that ShowWindow turned black.
                RenderSettings.ambientLight = Color.white;

                if (XMain.instance.globalSetting.showAd && _m_selfTurnAdOff)
                {
                    AdMobAndroid.hideBanner(true);
                    _m_selfTurnAdOff = false;
                }
            }

            
            
        }
    }
    /// <summary>
    /// Keeps the tapped item so OnBuySuccessCallback can refresh its info; only the latest tap is
    /// kept. Returns true whatever the outcome, which is reported through the two callbacks.
    /// </summary>
    private bool OnBuyCallback(int itemID, XStoreListItem item)
    {
        _m_itemTemp = item;

        XMain.instance.commonData.store.Buy((XStore.XItemID)itemID, OnBuySuccessCallback, OnBuyFailCallback);
        return true;
    }
    private void OnBuySuccessCallback() 
    {
        if (m_onBuySound != null)
            XMain.instance.soundEffect.PlayWithClip(m_onBuySound); ;

		// The player's weapon is rebuilt so a bought gun or upgrade takes effect before the next
		// round.
		XGameRuleManager.instance.ReflashPlayerWeapon(XGameRuleManager.instance.player);

        if (_m_itemTemp != null)
            XMain.instance.commonData.store.ReflashItemInfo(_m_itemTemp);
    }
    private void OnBuyFailCallback() 
    {
		XMain.instance.statistics.StatIAP(XStatistics.IAPItem.ShowFromOthersBut);
        // A failed buy is treated as a lack of coins and leads to the coin purchase window.
        XMain.instance.m_purchaseWindow.Show("You don't have enough COINS.\nGet more COINS?" , 24 , null);
    }
    /// <summary>
    /// Runs after the score panel appears. It counts earned coins down one at a time for about 1.5
    /// seconds, adds any remainder at once, records the score and best score, waits for any
    /// best-score sharing prompt, then opens the store and the rate window. When a coins-to-miles
    /// buff is on, every counted coin also adds miles to the round's score before the best-score
    /// test.
    /// </summary>
    private IEnumerator CountEarnCoint() 
    {
        yield return new WaitForSeconds(0.5f);
        m_photo.BringIn();
        yield return new WaitForSeconds(1.5f);

        // The best-score sound plays only when the round earned at least one coin.
        bool isPlayBestScoreSound = false;
        if( XGameRuleManager.instance.result.earnCoin > 0 )
        {
            isPlayBestScoreSound = true;
        }

        // Buckets are 500 coins wide; for example 1234 earned coins falls in 1000 to 1499, and
        // 4000 or more falls in the last bucket.
        int cointRow = XGameRuleManager.instance.result.earnCoin;
        if( cointRow >= 0 && cointRow < 500 )
        {
            XMain.instance.statistics.StatEarnCoin(XStatistics.EarnCoinRange.Coin_0_to_499);
        }
        else if( cointRow >= 500 && cointRow < 1000 )
        {
            XMain.instance.statistics.StatEarnCoin(XStatistics.EarnCoinRange.Coin_500_to_999);
        }
        else if( cointRow >= 1000 && cointRow < 1500 )
        {
            XMain.instance.statistics.StatEarnCoin(XStatistics.EarnCoinRange.Coin_1000_to_1499);
        }
        else if( cointRow >= 1500 && cointRow < 2000 )
        {
            XMain.instance.statistics.StatEarnCoin(XStatistics.EarnCoinRange.Coin_1500_to_1999);
        }
        else if( cointRow >= 2000 && cointRow < 2500 )
        {
            XMain.instance.statistics.StatEarnCoin(XStatistics.EarnCoinRange.Coin_2000_to_2499);
        }
        else if( cointRow >= 2500 && cointRow < 3000 )
        {
            XMain.instance.statistics.StatEarnCoin(XStatistics.EarnCoinRange.Coin_2500_to_2999);
        }
        else if( cointRow >= 3000 && cointRow < 3500 )
        {
            XMain.instance.statistics.StatEarnCoin(XStatistics.EarnCoinRange.Coin_3000_to_3499);
        }
        else if( cointRow >= 3500 && cointRow < 4000 )
        {
            XMain.instance.statistics.StatEarnCoin(XStatistics.EarnCoinRange.Coin_3500_to_3999);
        }
        else
        {
            XMain.instance.statistics.StatEarnCoin(XStatistics.EarnCoinRange.Coin_over_4000);
        }

        // The full amount is captured before the count-down drives earnCoin to zero, so the award
        // below uses the round's total.
        int earnCoins = XGameRuleManager.instance.result.earnCoin;

        // Each step takes one coin and waits 0.05 seconds, so about 30 coins are counted one by
        // one; with 100 earned, about 70 are left for the lump sum below.
        for (float timeCount = 0; timeCount <= 1.5f; )
        {
            if (XGameRuleManager.instance.result.earnCoin <= 0)
                break;

			XMain.instance.commonData.coinsNonSendToTapjoy++;
            XGameRuleManager.instance.result.earnCoin--;
            if (XMain.instance.commonData.currentBuff != null && XMain.instance.commonData.currentBuff.m_c2m.On )
            {
                XGameRuleManager.instance.result.score += XMain.instance.commonData.currentBuff.m_c2m.CoinsToMile(1);
            }

            if (m_coinSound != null)
                XMain.instance.soundEffect.PlayWithClip(m_coinSound);

            timeCount += 0.05f;
            yield return new WaitForSeconds(0.05f);
        }

        // Whatever the timed loop did not count is added in one step, including its miles if the
        // buff is on.
        if (XGameRuleManager.instance.result.earnCoin > 0)
        {
			// For TAPJOY
			XMain.instance.commonData.coinsNonSendToTapjoy += XGameRuleManager.instance.result.earnCoin;

            if (XMain.instance.commonData.currentBuff != null && XMain.instance.commonData.currentBuff.m_c2m.On )
            {
                XGameRuleManager.instance.result.score += XMain.instance.commonData.currentBuff.m_c2m.CoinsToMile(XGameRuleManager.instance.result.earnCoin);
            }
            XGameRuleManager.instance.result.earnCoin = 0;
        }

        // For TAPJOY
        if (XMain.instance.tapjoy != null)
            XMain.instance.tapjoy.AwardTapPoints(earnCoins);

        if (XMain.instance.selectedLevel != null)
            XMain.instance.selectedLevel.GetProficiency();

        yield return new WaitForSeconds(1.0f);

        // Only a strictly higher score counts as a new best; the score is pushed in either case.
        if (XGameRuleManager.instance.result.score > XMain.instance.commonData.score.bestScore)
        {
            XMain.instance.commonData.score.PushScore(XGameRuleManager.instance.result.score);
            m_bestScoreVal.Text = XMain.instance.commonData.score.bestScore.ToString("F2") + " Mile";
            if (m_bestScoreSound != null && isPlayBestScoreSound)
                XMain.instance.soundEffect.PlayWithClip(m_bestScoreSound);

            // Color32(255, 230, 0, 255) converts to r 1, b 0, a 1, which the test recognises as
            // yellow. Starting from white, ten toggles 0.1 seconds apart flash the text for about
            // a second and end on white.
            for (int i = 0; i < 10; ++i)
            {
                Color c = m_bestScoreVal.Color;
                if (c.r == 1 && c.b == 0 && c.a == 1)
                {
                    c = Color.white;
                }
                else
                {
                    c = new Color32(255, 230, 0, 255);
                }
                m_bestScoreVal.Color = c;
                yield return new WaitForSeconds(0.1f);
            }

            _m_isPublishBestScore = true;
        }
        else
        {
            XMain.instance.commonData.score.PushScore(XGameRuleManager.instance.result.score);
        }

        // The buff is cleared after scoring, so it applies to one round only.
        XMain.instance.commonData.currentBuff = null;

        if( _m_isPublishBestScore )
        {
            XMain.instance.m_popUpWindow.Show("Share your [#FFFF00]BEST SCORE[#FFFFFF] to Facebook Wall and Get [#FFFF00]500[#FFFFFF] COINS.", OnPostScoreToFacebookWallCallbackWithCoints);
            // Waits until a Facebook popup callback clears the flag, whether the player shares or
            // declines.
            while (_m_isPublishBestScore)
            {
                yield return new WaitForSeconds(0.1f);
            }
        }
        else
        {
            yield return new WaitForSeconds(0.75f);
        }

        // The store opens on its own after the count, and the rate window follows half a second
        // later.
        ToStore(false);
        yield return new WaitForSeconds(0.5f);

        XMain.instance.ShowRateWindow();
    }
    /// <summary>
    /// Hides all result buttons, fills the best-score and buff texts, then hands over to
    /// CountEarnCoint. The buttons stay hidden until ToStore shows the back button and ToBack
    /// brings the rest back.
    /// </summary>
    private void ShowButtonAndScore()
    {
        if (m_nextPage != null)
            m_nextPage.Hide(true);
        if (m_back != null)
            m_back.Hide(true);
        if (m_menu != null)
            m_menu.Hide(true);
        if (m_again != null)
            m_again.Hide(true);
        if (m_store != null)
            m_store.Hide(true);
        if (m_fbBut != null)
            m_fbBut.Hide(true);
        if (m_gcBut != null)
            m_gcBut.Hide(true);
        
        m_bestScoreVal.Text = XMain.instance.commonData.score.bestScore.ToString("F2") + " Mile";
        if (XMain.instance.commonData.currentBuff != null)
        {
            if (XMain.instance.commonData.currentBuff.m_c2m.On )
            {
                // For example a buff with m_100CoinsToMile of 5 shows "100 Coins -> 5 Mile"; with
                // no buff the text is left as it was.
                m_c2mVal.Text = "100 Coins -> " + XMain.instance.commonData.currentBuff.m_c2m.m_100CoinsToMile + " Mile";  
            }
            else
            {
                m_c2mVal.Text = "No Bonus!";
            }

        }

        StartCoroutine("CountEarnCoint");
    }
    private void OnMoneyChange(int val)
    {
        // Formats with group separators, for example 12345 becomes 12,345 where the culture uses
        // commas.
        m_coinVal.Text = string.Format("{0:0,0}", val);
    }
    private void OnScoreChange(float val) 
    {
        m_scoreVal.Text = val.ToString("F2") + " Mile"; 
    }
    private void OnEarnCoinChange(int val) 
    {
        m_earnCoinVal.Text = string.Format("{0:0,0}", val); 
    }
    /// <summary>
    /// Cut scene: spawns the fire effect, plays the lose animation, darkens the ambient light and
    /// fades the overlay out. Time runs at half speed during the fade, so each 0.1-second wait
    /// takes about 0.2 real seconds and the ten or so steps last about two seconds.
    /// </summary>
    private IEnumerator ShowWindow()
    {
        if (m_fireFlashing != null)
        {
            XSFX sfx = Instantiate(m_fireFlashing) as XSFX;
            if (sfx != null)
            {
                sfx.transform.parent = m_fireFlashingRefPos;
                sfx.transform.localPosition = Vector3.zero;
                sfx.Play();
            }
        }

        XGameRuleManager.instance.gui.brosHead.Play(XBrosHead.AnimCut.Lose);

        m_bk.Hide(false);
        Color bkColor = m_bk.Color;
        bkColor.a = 1;
        m_bk.Color = bkColor;

        RenderSettings.ambientLight = Color.black;

        Time.timeScale = 0.5f;
        while (bkColor.a > 0)
        {
            bkColor.a -= 0.1f;
            m_bk.Color = bkColor;
            yield return new WaitForSeconds(0.1f);
        }
        Time.timeScale = 1;

        m_bkTop.BringIn();
        m_bkDown.BringIn();

        // The delegate is a temporary one, so ShowScoreBoard is started once per bring-in of the
        // top panel.
        m_bkTop.AddTempTransitionDelegate(TransitionCompleteDelegate);
    }
    /// <summary>
    /// Only the bring-in transition moves the sequence on; dismissal does nothing.
    /// </summary>
    private void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition)
    {
        if (transition.name == "Bring In Forward")
        {
            StartCoroutine("ShowScoreBoard");
        }
        else if (transition.name == "Dismiss Forward")
        {
            
        }
    }
    /// <summary>
    /// Offers a revive first if any remain, polling the revive window every 0.1 seconds until the
    /// player revives or cancels. A revive closes this window and resumes play. Otherwise the
    /// queued cut-scene callbacks run and the main panel opens on either the objective page or the
    /// score page.
    /// </summary>
    private IEnumerator ShowScoreBoard()
    {
        bool isRevive = false;
        if( XGameRuleManager.instance.reviveNum > 0 )
        {
            XGameRuleManager.instance.gui.reviveWindow.show = true;
            // The weapon is disabled so the player can't fire while the prompt is up.
            XGameRuleManager.instance.player.curWeapon.enabled = false;

            while( !XGameRuleManager.instance.gui.reviveWindow.isCancel )
            {
                if( XGameRuleManager.instance.gui.reviveWindow.isRevive )
                {
                    isRevive = true;
                    break;
                }

                yield return new WaitForSeconds(0.1f);
            }
            XGameRuleManager.instance.gui.reviveWindow.show = false;
            XGameRuleManager.instance.player.curWeapon.enabled = true;
        }

        if( isRevive )
        {
            // One revive is used up and play continues; the cut-scene callbacks stay queued for
            // the next time the window shows.
            XGameRuleManager.instance.reviveNum--;
            RenderSettings.ambientLight = Color.white;
            show = false;
            XGameRuleManager.instance.Continue();
            
            if (XMain.instance.globalSetting.musicSound)
                XAudio.m_g_backgroundSourceVolume = 1.0f;
        }
        else
        {
            if (_m_cutSceneFinishedDel != null)
                _m_cutSceneFinishedDel();
            // Cleared after the call so the callbacks queued through Show run only once.
            _m_cutSceneFinishedDel = null;

            Color bkColor = m_bk.Color;
            bkColor = Color.black;
            m_bk.Color = bkColor;
            m_bkDown.gameObject.active = false;
            m_bkTop.gameObject.active = false;

            m_panel.BringIn();
            // PanelTransitionCompleteDelegate runs once this panel finishes coming in.
            m_panel.AddTempTransitionDelegate(PanelTransitionCompleteDelegate);

			if (XMain.instance.globalSetting.musicSound)
                XAudio.m_g_backgroundSourceVolume = 1;

            m_coinVal.Text = string.Format("{0:0,0}", XMain.instance.commonData.coin);

            // Setup Puzzle
            if (XMain.instance.commonData.puzzleAchieve != null)
                _m_puzzleui = XMain.instance.commonData.puzzleAchieve.GetUI();
            else
                _m_puzzleui = null;

            // A puzzle card means the objective page is shown first and every result button stays
            // hidden until the card's animation ends.
            if (_m_puzzleui != null)
            {
                // Show Puzzle
                m_ObjectivePanel.BringIn();
                m_scorePanel.Dismiss();
                m_storePanel.Dismiss();
                if (m_menu != null)
                    m_menu.Hide(true);
                if (m_again != null)
                    m_again.Hide(true);
                if (m_store != null)
                    m_store.Hide(true);
                if (m_fbBut != null)
                    m_fbBut.Hide(true);
                if (m_gcBut != null)
                    m_gcBut.Hide(true);
                if (m_back != null)
                    m_back.Hide(true);
                if (m_nextPage != null)
                    m_nextPage.Hide(true);

                // The card is parented to the objective panel and placed at z -3 within it.
                _m_puzzleui.transform.parent = m_ObjectivePanel.transform;
                _m_puzzleui.transform.localPosition = new Vector3(0, 0, -3);
                _m_puzzleui.show = true;

                // The achievements completed this round are listed under the card.
                foreach (XAchievementSystem.AchievementInfo info in XMain.instance.commonData.achievementSystem.GetAchievementListFinishedThisRound())
                {
                    // One list row is created per achievement finished this round;
                    // ShowNextPageStep2 clears them.
                    GameObject itemObject = Instantiate(Resources.Load(XResourcePaths.m_UI + "AchievementListItem")) as GameObject;
                    XAchievementListItem item = itemObject.GetComponent<XAchievementListItem>();
                    item.icon = (int)info.ID;
                    item.name = info.Name;
                    item.desc = info.Description;
                    item.coin = info.RewardGold;
                    m_scrollListObjective.AddItem(itemObject);
                }

                // After a short pause the experience bar fills, and OnFinishedFillExpValCallback
                // then shows the next-page button.
                yield return new WaitForSeconds(1.5f);
                _m_puzzleui.PlayFillExpValueAnim(OnFinishedFillExpValCallback);
            }
            else
            {
                m_scorePanel.BringIn();
                m_ObjectivePanel.Dismiss();
                m_storePanel.Dismiss();

                ShowButtonAndScore();
            }
        }
    }
    private void OnFinishedFillExpValCallback()
    {
        if (m_nextPage != null)
            m_nextPage.Hide(false);
    }
    /// <summary>
    /// Used by the share button on the score page; clearing the flag here also ends any wait in
    /// CountEarnCoint.
    /// </summary>
    private void OnPostScoreToFacebookWallCallback(bool YesOrNo)
    {
        if (YesOrNo)
        {
			XMain.instance.PostScoreToFacebook( XGameRuleManager.instance.result.score , OnPostScoreToFacebookWallFinishedCallback );
        }
        _m_isPublishBestScore = false;
    }
    private void OnPostScoreToFacebookWallFinishedCallback() 
    {
        if (XMain.instance.commonData.giftCointForSharing > 0)
        {
            // Each successful share takes 300 from the remaining allowance, so the reward stops
            // once the allowance reaches zero.
            XMain.instance.commonData.coin += 300;
            XMain.instance.commonData.giftCointForSharing -= 300;

            if (m_onBuySound != null)
                XMain.instance.soundEffect.PlayWithClip(m_onBuySound);
        }
    }
    /// <summary>
    /// Used by the best-score prompt; declining still clears the flag so CountEarnCoint can move
    /// on.
    /// </summary>
    private void OnPostScoreToFacebookWallCallbackWithCoints(bool YesOrNo)
    {
        if (YesOrNo)
        {
            XMain.instance.PostScoreToFacebook(XGameRuleManager.instance.result.score, OnPostScoreToFacebookWallCallbackWithCointsFinished);
        }
        _m_isPublishBestScore = false;
    }  
    private void OnPostScoreToFacebookWallCallbackWithCointsFinished() 
    {
        // The 500-coin reward for sharing a best score does not use the sharing allowance.
        XMain.instance.commonData.coin += 500;

        if (m_onBuySound != null)
            XMain.instance.soundEffect.PlayWithClip(m_onBuySound);
    }

    /// <summary>
    /// Replaces the faded-out card with the card for the puzzle ToNextPage has just advanced to, if
    /// that puzzle has one.
    /// </summary>
    private void OldPuzzleUIFadeOutFinished()
    {
        GameObject.Destroy(_m_puzzleui.gameObject);
        _m_puzzleui = null;

        _m_puzzleui = XMain.instance.commonData.puzzleAchieve.GetUI();
        if (_m_puzzleui != null)
        {
            _m_puzzleui.transform.parent = m_ObjectivePanel.transform;
            _m_puzzleui.transform.localPosition = new Vector3(0, 0, -3);
            // Zero scale hides the new card until FadeIn brings it up.
            _m_puzzleui.transform.localScale = new Vector3(0, 0, 0);
            _m_puzzleui.ShowWithNoAnim();
            _m_puzzleui.FadeIn(NewPuzzleUIFadeOutFinished);
        }
    }
    private void NewPuzzleUIFadeOutFinished()
    {
        StartCoroutine("ShowNextPageStep1");
    }
    /// <summary>
    /// Gives the player 2.5 seconds to see the new card before the page closes.
    /// </summary>
    private IEnumerator ShowNextPageStep1()
    {
        yield return new WaitForSeconds(2.5f);
        ShowNextPageStep2();
    }
    /// <summary>
    /// Final step of every ToNextPage path: removes any card and achievement rows and swaps the
    /// objective panel for the score panel.
    /// </summary>
    private void ShowNextPageStep2()
    {
        if (_m_puzzleui != null)
        {
            GameObject.Destroy(_m_puzzleui.gameObject);
            _m_puzzleui = null;
        }

        m_scrollListObjective.ClearList(true);

        m_ObjectivePanel.Dismiss();
        m_scorePanel.BringIn();
        ShowButtonAndScore();
    }
    /// <summary>
    /// Once the main panel has come in, the GameCenter button's object is deactivated.
    /// </summary>
    private void PanelTransitionCompleteDelegate(UIPanelBase panel, EZTransition transition)
    {
        if (transition.name == "Bring In Forward")
        {
            if (m_gcBut != null)
                m_gcBut.gameObject.SetActive(false);
        }
        else if (transition.name == "Dismiss Forward")
        {

        }
    }

    /// <summary>
    /// Start sets show to false, which also overwrites this value.
    /// </summary>
    private bool _m_show = true;
    private CutSceneFinishedDelegate _m_cutSceneFinishedDel;
    private XPuzzleAchievementUI _m_puzzleui;
    /// <summary>
    /// Set when a new best score is recorded; the Facebook popup callbacks clear it, ending
    /// CountEarnCoint's wait.
    /// </summary>
    private bool _m_isPublishBestScore;
    /// <summary>
    /// True only while a banner created by the show setter is up.
    /// </summary>
    private bool _m_selfTurnAdOff;

	/// <summary>
	/// The item of the latest buy tap, refreshed when that purchase succeeds.
	/// </summary>
	private XStoreListItem _m_itemTemp;
}
