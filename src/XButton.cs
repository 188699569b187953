using UnityEngine;

/// <summary>
/// A key of the on-screen keyboard, on the same object as its EZ GUI UIButton, whose text is
/// the key's label. Passes on every pointer event of the button with the key itself, and lights
/// or hides its label.
/// </summary>
public class XButton : MonoBehaviour
{
    public delegate void XInputDelegate(XButton but, ref POINTER_INFO ptr);

    public XButtonEnum m_butEnum;

    /// <summary>
    /// The looping effect running on this key, kept and destroyed by XKeyboard.
    /// </summary>
    public XSFX m_sfx;

    private UIButton _m_button;
    private XInputDelegate _m_inputDelegate;

    /// <summary>
    /// On shows the key's label, off hides it; the key still takes input either way.
    /// </summary>
    public bool turnOn
    {
        set
        {
            _m_button.spriteText.Hide(!value);
        }
    }

    /// <summary>
    /// Puts the key's label in upper or lower case.
    /// </summary>
    public bool upperCaseText
    {
        set
        {
            _m_button.Text = value ? _m_button.Text.ToUpper() : _m_button.Text.ToLower();
        }
    }

    /// <summary>
    /// The delegate hears every pointer event the button gets, with this key as sender. It may be
    /// added before this key's Awake.
    /// </summary>
    public void AddInputDelegate(XInputDelegate del)
    {
        _m_inputDelegate += del;
    }

    #region MonoBehavior
    protected void Awake()
    {
        _m_button = GetComponent<UIButton>();
        _m_button.AddInputDelegate(InputDelegate);
    }
    #endregion

    #region CallBack
    private void InputDelegate(ref POINTER_INFO ptr)
    {
        if (_m_inputDelegate != null)
        {
            _m_inputDelegate(this, ref ptr);
        }
    }
    #endregion
}
