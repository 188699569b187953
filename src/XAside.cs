using UnityEngine;
using System.Collections;

/// <summary>
/// HUD banners (Ready Go, Warning, Check Point, Bonus Ready Go). A banner is a panel that is
/// brought in, stays m_holdTime seconds and is dismissed; when its dismiss transition ends the
/// round's callback for that banner runs. Check Point has no callback.
/// </summary>
public class XAside : MonoBehaviour
{
    public enum Mode
    {
        ReadyGo,
        Warning,
        CheckPoint,
        BonusReadyGo
    }

    public delegate void OnTransitionCompleteDelegate();

    public UIPanel m_readyGo;
    public UIPanel m_warning;
    public UIPanel m_checkPoint;
    public UIPanel m_bonusReadyGo;

    /// <summary>
    /// Seconds a banner stays on screen between its bring-in and its dismiss.
    /// </summary>
    public float m_holdTime = 1f;

    private enum Stage
    {
        Non,
        BringIn,
        Hold,
        Dismiss
    }

    // One stage per Mode. A transition that ends in any other stage is stale (the banner was
    // stopped or started again) and is ignored.
    private Stage[] _m_stages = new Stage[4];

    private OnTransitionCompleteDelegate _m_readyGoCompleteDel;
    private OnTransitionCompleteDelegate _m_bonusReadyGoCompleteDel;
    private OnTransitionCompleteDelegate _m_warningCompleteDel;

    #region public methods
    /// <summary>
    /// Shows the banner after delay seconds (scaled time, so a pause holds it back).
    /// </summary>
    public void Play(Mode mode, float delay = 0f)
    {
        StartCoroutine(PlayBanner(mode, delay));
    }

    /// <summary>
    /// Hides every banner at once; pending banners and their callbacks are dropped.
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
        for (int i = 0; i < _m_stages.Length; i++)
        {
            _m_stages[i] = Stage.Non;
            UIPanel panel = GetPanel((Mode)i);
            if (panel != null)
            {
                panel.gameObject.SetActive(false);
            }
        }
    }

    public void SetTransitionReadyGoComplete(OnTransitionCompleteDelegate del)
    {
        _m_readyGoCompleteDel = del;
    }

    public void RemoveTransitionReadyGoComplete(OnTransitionCompleteDelegate del)
    {
        _m_readyGoCompleteDel -= del;
    }

    public void SetTransitionBonusReadyGoComplete(OnTransitionCompleteDelegate del)
    {
        _m_bonusReadyGoCompleteDel = del;
    }

    public void RemoveTransitionBonusReadyGoComplete(OnTransitionCompleteDelegate del)
    {
        _m_bonusReadyGoCompleteDel -= del;
    }

    public void SetTransitionWarningComplete(OnTransitionCompleteDelegate del)
    {
        _m_warningCompleteDel = del;
    }

    public void RemoveTransitionWarningComplete(OnTransitionCompleteDelegate del)
    {
        _m_warningCompleteDel -= del;
    }
    #endregion

    #region unity methods
    protected void Awake()
    {
        // Every banner starts hidden.
        for (int i = 0; i < _m_stages.Length; i++)
        {
            UIPanel panel = GetPanel((Mode)i);
            if (panel != null)
            {
                panel.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region functions
    private UIPanel GetPanel(Mode mode)
    {
        switch (mode)
        {
            case Mode.ReadyGo:
                return m_readyGo;
            case Mode.Warning:
                return m_warning;
            case Mode.CheckPoint:
                return m_checkPoint;
            case Mode.BonusReadyGo:
                return m_bonusReadyGo;
        }
        return null;
    }

    private IEnumerator PlayBanner(Mode mode, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }

        UIPanel panel = GetPanel(mode);
        _m_stages[(int)mode] = Stage.BringIn;
        panel.gameObject.SetActive(true);
        panel.BringIn();
        panel.AddTempTransitionDelegate(TransitionCompleteDelegate);
    }

    private IEnumerator HoldBanner(Mode mode)
    {
        yield return new WaitForSeconds(m_holdTime);

        UIPanel panel = GetPanel(mode);
        _m_stages[(int)mode] = Stage.Dismiss;
        panel.Dismiss();
        panel.AddTempTransitionDelegate(TransitionCompleteDelegate);
    }

    private void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition)
    {
        for (int i = 0; i < _m_stages.Length; i++)
        {
            Mode mode = (Mode)i;
            if (GetPanel(mode) != panel)
            {
                continue;
            }

            if (transition.name == "Bring In Forward" && _m_stages[i] == Stage.BringIn)
            {
                _m_stages[i] = Stage.Hold;
                StartCoroutine(HoldBanner(mode));
            }
            else if (transition.name == "Dismiss Forward" && _m_stages[i] == Stage.Dismiss)
            {
                _m_stages[i] = Stage.Non;
                panel.gameObject.SetActive(false);
                OnBannerEnd(mode);
            }
        }
    }

    private void OnBannerEnd(Mode mode)
    {
        // The callbacks stay set: a round sets them once and removes them when it is cleared.
        switch (mode)
        {
            case Mode.ReadyGo:
                if (_m_readyGoCompleteDel != null)
                {
                    _m_readyGoCompleteDel();
                }
                break;
            case Mode.BonusReadyGo:
                if (_m_bonusReadyGoCompleteDel != null)
                {
                    _m_bonusReadyGoCompleteDel();
                }
                break;
            case Mode.Warning:
                if (_m_warningCompleteDel != null)
                {
                    _m_warningCompleteDel();
                }
                break;
        }
    }
    #endregion
}
