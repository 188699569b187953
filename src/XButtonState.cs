using UnityEngine;

/// <summary>
/// The input state of one key, written by XKeyboard from the key's pointer events and read by
/// its GetButton* calls. m_down, m_up and m_hold last one frame (until Clear); m_checkHold stays
/// set from the press to the release.
/// </summary>
public class XButtonState
{
    public bool m_down;
    public bool m_up;
    public bool m_hold;
    public bool m_checkHold;

    /// <summary>
    /// Seconds a press must last before the key counts as held.
    /// </summary>
    public const float HOLD_TIME = 0.5f;

    private float _m_pressTime;

    /// <summary>
    /// Ends the frame: drops the one-frame flags. While the key is not pressed this also moves
    /// the press time up to now, so a press is timed from the last frame the key was free
    /// (XKeyboard.ClearAllButState runs every frame).
    /// </summary>
    public void Clear()
    {
        m_down = false;
        m_up = false;
        m_hold = false;
        if (!m_checkHold)
        {
            _m_pressTime = Time.time;
        }
    }

    /// <summary>
    /// True while the key is pressed and has been for HOLD_TIME seconds or more.
    /// </summary>
    public bool IsHold()
    {
        return m_checkHold && Time.time - _m_pressTime >= HOLD_TIME;
    }
}
