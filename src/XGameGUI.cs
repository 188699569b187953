/*
 * Gathers the in-game HUD parts into one object and exposes each through a read-only property, so
 * other code reaches them through this object. It also starts or stops the reload message and
 * drives the horse power bar, which flashes while full. In Start it subscribes to the score change
 * event of the game rule manager's result, and each change rewrites the score label as a distance
 * in miles.
 */
using UnityEngine;
using System.Collections;

public class XGameGUI : MonoBehaviour 
{
    public Camera m_cameraGUI1;
    public Camera m_cameraGUI2;
    public Camera m_cameraGUI3;
    public XKeyboard m_keyboard;
    public XResultWindow m_resultWindow;
    public XPauseWindow m_pauseWindow;
    public XToturialWindow m_toturialWindow;
    public XReviveWindow m_reviveWindow;
    public XCarriageUI m_carriage;
    public SpriteText   m_score;
    public XReload  m_reloadMsg;
    public XHPBoard     m_hpBoard;
    public XCoinBoard   m_coinBoard;
    public XBrosHead    m_brosHead;
    public XEagleEyeUI  m_eagleEyeUI;
    public XBlood       m_blood;
    public XSpeed       m_speed;
    public XRoundProgress   m_roundProgress;
    public XAside       m_aside;
    public XComboCount  m_comboCount;
    public XGunSlotBar  m_gunSlotBar;
    public XGiftSlotBar m_giftSlotBar;
    public XBestScore   m_bestScore;
    public XAdditionalEffect    m_additionalEffect;
    public XGrenadeAnimator m_grenade;
    // Horse Effects
    public UIProgressBar m_horsePowerBar;
    /// <summary>
    /// Tracks whether FlashHorsePowerBar is running, so it is started once when the bar fills and
    /// stopped once when it drops.
    /// </summary>
    private bool _m_isFlashingHorsePowerBar = false;

    public XKeyboard            keyboard { get { return m_keyboard; } }
    public XGrenadeAnimator     grenade  { get { return m_grenade; } }
    public XBrosHead            brosHead    { get { return m_brosHead; } }
    public XEagleEyeUI          eagleEyeUI  { get { return m_eagleEyeUI; } }
    public XBestScore           bestScore   { get { return m_bestScore; } }
    public XAdditionalEffect    additionalEffect    { get { return m_additionalEffect; } }
    public XBlood       blood   { get { return m_blood; } }
    public XSpeed       speed   { get { return m_speed; } }
    public XAside       aside   { get { return m_aside; } }
    public XComboCount  comboCount   { get { return m_comboCount; } }
    public XGunSlotBar  gunSlotBar   { get { return m_gunSlotBar; } }
    public XGiftSlotBar giftSlotBar   { get { return m_giftSlotBar; } }
    public XRoundProgress   roundProgress   { get { return m_roundProgress; } }
    public XResultWindow    resultWindow    { get { return m_resultWindow; } }
    public XPauseWindow     pauseWindow     { get { return m_pauseWindow; } }
    public XToturialWindow  toturialWindow  { get { return m_toturialWindow; } }
    public XReviveWindow    reviveWindow    { get { return m_reviveWindow; } }
    public XHPBoard         hpboard         { get { return m_hpBoard; } }
    public XCoinBoard       coinBoard       { get { return m_coinBoard; } }
    public XCarriageUI      carriage        { get { return m_carriage; } }

    /// <summary>
    /// Does nothing when no reload message is assigned.
    /// </summary>
    public void ShowReloadMsg(bool show)
    {
        if(m_reloadMsg != null) 
        {
            if(show)
            {
                m_reloadMsg.Play();
            }
            else
            {
                m_reloadMsg.Stop();
            }
        }
    }

    /// <summary>
    /// The bar flashes from the first value at or above 1.0 until a value below 1.0 arrives. For
    /// example, 0.9 then 1.0 starts the flash, a later 1.2 changes nothing, and 0.5 stops it. The
    /// coroutine is started by name because Unity's StopCoroutine with a string stops only
    /// coroutines that were started with that string.
    /// </summary>
    public void SetHorsePowerBar(float val)
    {
        m_horsePowerBar.Value = val;
        if(val >= 1.0f)
        {
            if(!_m_isFlashingHorsePowerBar)
            {
                this.StartCoroutine("FlashHorsePowerBar");
                _m_isFlashingHorsePowerBar = true;
            }
        }
        else
        {
            if(_m_isFlashingHorsePowerBar)
            {
                this.StopCoroutine("FlashHorsePowerBar");
                // The flash may have stopped on black, so the colour is reset to white.
                m_horsePowerBar.Color = Color.white;
                _m_isFlashingHorsePowerBar = false;
            }
        }
    }
    
    // Protected
    protected void Start()
    {
        // The score label changes only through this event, so it keeps its scene text until the
        // first score change.
        XGameRuleManager.instance.result.OnScoreChange += OnScoreChange;
    }
    // Private
    private void OnScoreChange(float val) 
    {
        // Formats with two decimals, so 3.5 becomes "3.50 Mile".
        m_score.Text = val.ToString("F2") + " Mile";
    }

    /// <summary>
    /// Switches between white and black every 0.25 seconds until stopped. Any colour other than
    /// white becomes white.
    /// </summary>
    private IEnumerator FlashHorsePowerBar()
    {
        while(true)
        {
            Color color = m_horsePowerBar.Color;
            if(color == Color.white)
            {
                color = Color.black;
            }
            else
            {
                color = Color.white;
            }
            m_horsePowerBar.Color = color;
            yield return new WaitForSeconds(0.25f);
        }
    }
}
