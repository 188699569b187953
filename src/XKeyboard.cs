/*
 * Turns an on-screen keyboard of XButton children into button-state queries, and controls which
 * keys show their letters and effects. Awake registers one input delegate on every button and
 * creates a state entry for each XButtonEnum value. The delegate sets down, up and hold flags that
 * GetButton, GetButtonDown and GetButtonUp read back, and ClearAllButState resets them. The
 * hideAllTxt setter and SetMode decide which letter keys are lit. The ShowButtonFire methods and
 * BombKeyboard put effects on keys, stored in each button's m_sfx.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Be controled by Input Manager.
/// </summary>
public class XKeyboard : MonoBehaviour {
    #region Buttons
    /// <summary>
    /// In Bonus mode only the letters passed to SetMode are lit.
    /// </summary>
    public enum Mode { Normal = 0, Bonus = 1}
    private Mode _m_mode = Mode.Normal;
    public Mode mode { get { return _m_mode; } }
    public XSFX m_buttonFire;
    public XSFX m_buttonFireLoop;
    public XSFX m_keyboardBomb;

    public XButtonAligment[] ButtonAligments;

    private XGunGroup _m_gunGroup = null;
    public XGunGroup gunGroup { get { return _m_gunGroup; } }

    /// <summary>
    /// Has an entry for every XButtonEnum value after Awake, so the state queries find any key;
    /// before Awake the lookup throws KeyNotFoundException.
    /// </summary>
    private Dictionary<XButtonEnum, XButtonState> _m_buttonStateTable = new Dictionary<XButtonEnum, XButtonState>();
    private XButton[] _m_allButtons = null;
    private bool _m_hideAllTxt = false;
    public bool hideAllTxt
    {
        get
        {
            return _m_hideAllTxt;
        }
        set
        {
            _m_hideAllTxt = value;
            if (!_m_hideAllTxt)
            {
                if (mode == Mode.Normal)
                {
                    foreach (XButton b in _m_allButtons)
                    {
                        // SPACE, SWITCH, SHIFT and CONT are excluded here and in most other loops
                        // in this class, so only letter keys are lit or unlit.
                        if (b.m_butEnum != XButtonEnum.SPACE && b.m_butEnum != XButtonEnum.SWITCH && b.m_butEnum != XButtonEnum.SHIFT&&b.m_butEnum !=XButtonEnum.CONT)
                        {
                            b.turnOn = true;
                        }
                    }
                }
                else if (mode == Mode.Bonus)
                {
                    foreach (XButton b in _m_allButtons)
                    {
                        if (b.m_butEnum != XButtonEnum.SPACE && b.m_butEnum != XButtonEnum.SWITCH && b.m_butEnum != XButtonEnum.SHIFT && b.m_butEnum != XButtonEnum.CONT)
                        {
                            // In Bonus mode, showing text relights only G and leaves the other
                            // letter keys as they were.
                            if (b.m_butEnum == XButtonEnum.G)
                            {
                                b.turnOn = true;
                            }
                        }
                    }
                }
                return;
            }
            else
            {
                // Hiding unlights every letter key whatever the mode.
                foreach (XButton b in _m_allButtons)
                {
                    if (b.m_butEnum != XButtonEnum.SPACE && b.m_butEnum != XButtonEnum.SWITCH && b.m_butEnum != XButtonEnum.SHIFT && b.m_butEnum != XButtonEnum.CONT)
                    {
                        b.turnOn = false;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Forwards the flag to every button.
    /// </summary>
    public bool upperCaseText
    {
        set
        {
            foreach (XButton b in _m_allButtons)
            {
                b.upperCaseText = value;
            }
        }
    }
    #endregion

    #region Text Mode
    public AudioClip m_buttonClick;

    /// <summary>
    /// The lit state changes only while text is shown; when hideAllTxt is true, only _m_mode is
    /// stored.
    /// </summary>
    public void SetMode(Mode mode, string show = null)
    {
        _m_mode = mode;
        if (_m_mode == Mode.Normal)
        {
            if (!hideAllTxt)
            {
                foreach (XButton b in _m_allButtons)
                {
                    if (b.m_butEnum != XButtonEnum.SPACE && b.m_butEnum != XButtonEnum.SWITCH && b.m_butEnum != XButtonEnum.SHIFT && b.m_butEnum != XButtonEnum.CONT)
                    {
                        b.turnOn = true;
                    }
                }
            }
        }
        else
        {
            if (!hideAllTxt)
            {
                foreach (XButton b in _m_allButtons)
                {
                    if (b.m_butEnum != XButtonEnum.SPACE && b.m_butEnum != XButtonEnum.SWITCH && b.m_butEnum != XButtonEnum.SHIFT && b.m_butEnum != XButtonEnum.CONT)
                    {
                        // show is a comma-separated list compared in upper case: "a,g" lights A
                        // and G and unlights the rest. Items are not trimmed, so " g" never
                        // matches. In Bonus mode show must be non-null while text is shown.
                        string[] shownLetters = show.Split(',');
                        bool turnedOn = false;
                        foreach (string letter in shownLetters)
                        {
                            if (b.m_butEnum.ToString() == letter.ToUpper())
                            {
                                b.turnOn = true;
                                turnedOn = true;
                                break;
                            }
                        }
                        if (!turnedOn)
                        {
                            b.turnOn = false;
                        }
                        // Any effect stored on a letter key is destroyed when the mode switches to
                        // Bonus.
                        if (b.m_sfx != null)
                        {
                            Object.Destroy(b.m_sfx.gameObject);
                            b.m_sfx = null;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// One-shot effect: it replaces a stored loop effect but is not stored in m_sfx itself, so
    /// ClearButtonFireLoop does not remove it.
    /// </summary>
    public void ShowButtonFire(string c)
    {
        if (c == string.Empty)
            return;
        foreach (XButton b in _m_allButtons)
        {
            if (b.m_butEnum != XButtonEnum.SPACE && b.m_butEnum != XButtonEnum.SWITCH && b.m_butEnum != XButtonEnum.SHIFT && b.m_butEnum != XButtonEnum.CONT)
            {
                if (b.m_butEnum.ToString() == c.ToUpper() && m_buttonFire != null)
                {
                    if (b.m_sfx != null)
                    {
                        Object.Destroy(b.m_sfx.gameObject);
                        b.m_sfx = null;
                    }
                    XSFX sfx = Instantiate(m_buttonFire) as XSFX;
                    sfx.transform.parent = b.transform;
                    // Placed at -10 on the key's local z axis.
                    sfx.transform.localPosition = new Vector3(0, 0, -10f);
                    sfx.Play();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Destroys whatever m_sfx holds on any key, including a bomb effect.
    /// </summary>
    public void ClearButtonFireLoop()
    {
        foreach (XButton b in _m_allButtons)
        {
            if (b.m_sfx != null)
            {
                Object.Destroy(b.m_sfx.gameObject);
                b.m_sfx = null;
            }
        }
    }

    public void ShowButtonFireLoop(string c)
    {
        if (c == string.Empty)
            return;
        foreach (XButton b in _m_allButtons)
        {
            if (b.m_butEnum != XButtonEnum.SPACE && b.m_butEnum != XButtonEnum.SWITCH && b.m_butEnum != XButtonEnum.SHIFT && b.m_butEnum != XButtonEnum.CONT)
            {
                if (b.m_butEnum.ToString() == c.ToUpper() && m_buttonFireLoop != null)
                {
                    // Creates the loop only when the key has no stored effect, so repeated calls
                    // don't stack.
                    if(b.m_sfx==null)
                    {
                        XSFX sfx = Instantiate(m_buttonFireLoop) as XSFX;
                        sfx.transform.parent = b.transform;
                        sfx.transform.localPosition = new Vector3(0, 0, -10f);
                        sfx.Play();
                        b.m_sfx = sfx;
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Puts the bomb effect on G in place of any stored effect, then hides all letter text and the
    /// reload message.
    /// </summary>
    public void BombKeyboard()
    {
        foreach (XButton b in _m_allButtons)
        {
            if (b.m_butEnum.ToString() == "G")
            {
                if (m_keyboardBomb != null)
                {
                    // The bomb takes the key's place of a loop effect still running there.
                    if (b.m_sfx != null)
                    {
                        Object.Destroy(b.m_sfx.gameObject);
                    }
                    XSFX sfx = Instantiate(m_keyboardBomb) as XSFX;
                    sfx.transform.parent = b.transform;
                    sfx.transform.localPosition = new Vector3(0, 0, -10f);
                    sfx.Play();
                    b.m_sfx = sfx;
                }
                break;
            }
        }
        hideAllTxt = true;
        XGameRuleManager.instance.gui.ShowReloadMsg(false);
    }

    /// <summary>
    /// QWERTY layout order: Q–P give 0–9, A–L give 10–18, and Z–M give 20–26, so 19 is never
    /// returned. Matching is case-sensitive, so "q" gives -1, and s is not changed.
    /// </summary>
    public static int GetAlignedButtonID(ref string s)
    {
        switch (s)
        {
            case "Q":
                {
                    return 0;
                }
            case "W":
                {
                    return 1;
                }
            case "E":
                {
                    return 2;
                }
            case "R":
                {
                    return 3;
                }
            case "T":
                {
                    return 4;
                }
            case "Y":
                {
                    return 5;
                }
            case "U":
                {
                    return 6;
                }
            case "I":
                {
                    return 7;
                }
            case "O":
                {
                    return 8;
                }
            case "P":
                {
                    return 9;
                }
            case "A":
                {
                    return 10;
                }
            case "S":
                {
                    return 11;
                }
            case "D":
                {
                    return 12;
                }
            case "F":
                {
                    return 13;
                }
            case "G":
                {
                    return 14;
                }
            case "H":
                {
                    return 15;
                }
            case "J":
                {
                    return 16;
                }
            case "K":
                {
                    return 17;
                }
            case "L":
                {
                    return 18;
                }
            case "Z":
                {
                    return 20;
                }
            case "X":
                {
                    return 21;
                }
            case "C":
                {
                    return 22;
                }
            case "V":
                {
                    return 23;
                }
            case "B":
                {
                    return 24;
                }
            case "N":
                {
                    return 25;
                }
            case "M":
                {
                    return 26;
                }
            default:
                {
                    return -1;
                }
        }
    }
    #endregion

    /// <summary>
    /// Returns the first button with that enum value, or null.
    /// </summary>
    public XButton QueryButton(XButtonEnum butEnume)
    {
        foreach (XButton b in _m_allButtons)
        {
            if (b.m_butEnum == butEnume)
                return b;
        }
        return null;
    }

    #region Public Callback
    /// <summary>
    /// These read flags written by InputControlButtonDelegate until ClearAllButState resets them.
    /// </summary>
    public bool GetButton(XButtonEnum but) { return _m_buttonStateTable[but].m_hold; }
    public bool GetButtonDown(XButtonEnum but) { return _m_buttonStateTable[but].m_down; }
    public bool GetButtonUp(XButtonEnum but) { return _m_buttonStateTable[but].m_up; }

    public void ClearAllButState()
    {
        foreach (XButtonState butState in _m_buttonStateTable.Values)
        {
            butState.Clear();
        }
    }
    #endregion

    #region MonoBehavior
    protected void Awake()
    {
        _m_allButtons = GetComponentsInChildren<XButton>();
        foreach (XButton b in _m_allButtons)
        {
            // All buttons share one delegate, which tells them apart by m_butEnum.
            b.AddInputDelegate(new XButton.XInputDelegate(InputControlButtonDelegate));
        }

        foreach (XButtonEnum but in System.Enum.GetValues(typeof(XButtonEnum)))
        {
            _m_buttonStateTable.Add(but, new XButtonState());
        }

        // The gun group is found among this keyboard's children.
        _m_gunGroup = GetComponentInChildren<XGunGroup>();
    }
    #endregion

    #region CallBack
    private void InputControlButtonDelegate(XButton but, ref POINTER_INFO ptr)
    {
        XButtonEnum butEnum = but.m_butEnum;
        // Press or drag marks the key down and starts hold tracking.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            XButtonState state = _m_buttonStateTable[butEnum];
            state.m_down = true;
            state.m_checkHold = true;
            // Click sound and vibration happen only when a touch with this pointer id is in its
            // Began phase, so dragging onto a key stays silent.
            Touch[] touches = Input.touches;
            foreach (Touch t in touches)
            {
                if (t.fingerId == ptr.id)
                {
                    if (t.phase == TouchPhase.Began)
                    {
                        XMain.instance.soundEffect.PlayWithClip(m_buttonClick);
                        if (XMain.instance.globalSetting.vibration)
                        {
                            XCocosPlayPlugin.Shake(50);
                        }
                    }
                    break;
                }
            }
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            Touch[] touches = Input.touches;
            foreach (Touch t in touches)
            {
                if (t.fingerId == ptr.id)
                {
                    // Up is set only when a touch with this pointer id is found and that finger
                    // did not move this frame.
                    if (t.phase != TouchPhase.Moved)
                    {
                        XButtonState state = _m_buttonStateTable[butEnum];
                        state.m_up = true;
                        state.m_checkHold = false;
                    }
                    break;
                }
            }
        }
        else
        {
            // Any other event sets hold only when XButtonState.IsHold reports it.
            if (_m_buttonStateTable[butEnum].IsHold())
                _m_buttonStateTable[butEnum].m_hold = true;
        }
    }
    #endregion
}
