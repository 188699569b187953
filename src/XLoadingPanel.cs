/*
 * Shows a timed loading screen. Show activates the panel; OnEnable resets it and starts PROGRESS.
 * Update fills the bar over duration seconds and then enters WAITING. There it either closes at
 * once (autoContinue) or shows a button and a blinking "Touch to Play" message. OnClose runs the
 * queued finish callbacks once and hides the panel again.
 */
using UnityEngine;

public delegate void LoadingFinishDel();
public class XLoadingPanel : MonoBehaviour
{
    public UIButton m_button;
    public SpriteText m_message;
    public UIProgressBar m_progressBar;

    public float duration = 7f;

    public enum LoadingState
    {
        NONE = 0,
        PROGRESS = 1,
        WAITING = 2
    }

    private LoadingState _m_state = LoadingState.NONE;

    /// <summary>
    /// Callbacks pile up across Show calls until OnClose runs them all and clears them.
    /// </summary>
    private event LoadingFinishDel _m_loaddel;
    public void Show(LoadingFinishDel del, bool autoContinue)
    {
        gameObject.SetActiveRecursively(true);
        _m_autoContinue = autoContinue;
        if (del != null)
            _m_loaddel += del;

        // A full-screen ad is requested only on auto-continue, and only when ads are enabled and
        // the ad service exists.
        if (_m_autoContinue && XMain.instance.globalSetting.showAd && XMain.instance.tapjoy != null)
        {
            XMain.instance.tapjoy.GetFullScreenAd();
        }
    }

    public void OnLoadingButton()
    {
        if (XMain.instance.globalSetting.showAd)
        {
            AdMobAndroid.hideBanner(true);
        }
        OnClose();
    }

    #region MonoBehaviour
    protected void Awake()
    {
        Reset();
        // The panel starts hidden; progress begins only when Show re-enables it.
        gameObject.SetActiveRecursively(false);
    }

    protected void OnEnable()
    {
        Reset();
        _m_state = LoadingState.PROGRESS;
    }

    protected void Update()
    {
        if (_m_state == LoadingState.PROGRESS)
        {
            // With the default duration of 7, the bar reaches 0.5 after 3.5 s and fills at 7 s;
            // clamping keeps it at exactly 1.
            _m_progressValue += Time.deltaTime / duration;
            m_progressBar.Value = _m_progressValue = Mathf.Clamp01(_m_progressValue);

            if (_m_progressValue >= 1.0f)
            {
                _m_state = LoadingState.WAITING;
                if (!_m_autoContinue)
                {
                    m_button.Hide(false);
                }

                m_progressBar.Hide(true);
                m_message.SetCharacterSize(50f);
                m_message.Text = "Touch to Play";
                m_message.Color = new Color32(255, 230, 0, 255);
            }
        }
        if (_m_state == LoadingState.WAITING)
        {
            // Runs in the same frame the bar fills, so auto-continue closes with no visible wait.
            if (_m_autoContinue)
            {
                OnClose();
            }
            else
            {
                _m_text_flash_interval += Time.deltaTime;
                // Toggles the message every 0.5 s, giving a one-second blink cycle.
                if (_m_text_flash_interval > 0.5f)
                {
                    _m_text_flash_interval = 0.0f;
                    m_message.gameObject.SetActiveRecursively(!m_message.gameObject.active);
                }
            }
        }
    }
    #endregion

    private void Reset()
    {
        _m_state = LoadingState.NONE;
        m_button.Hide(true);
        m_progressBar.Hide(false);
        m_progressBar.Value = _m_progressValue = 0f;

        m_message.SetCharacterSize(35.0f);
        m_message.Text = "Now Loading...";
        m_message.Color = Color.white;
    }

    private void OnClose()
    {
        // Callbacks run before the panel is deactivated; clearing them means the next Show starts
        // with an empty list.
        if (_m_loaddel != null)
            _m_loaddel();
        _m_loaddel = null;
        _m_state = LoadingState.NONE;
        gameObject.SetActiveRecursively(false);
    }

    private float _m_text_flash_interval = 0.0f;
    private bool _m_autoContinue = false;
    private float _m_progressValue = 0f;
}
