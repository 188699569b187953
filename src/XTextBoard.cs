/*
 * A text label with a background sprite that hide shows or hides together; both components are
 * looked up in Awake.
 */
using UnityEngine;

public class XTextBoard : MonoBehaviour
{
    private SpriteText _m_text;
    private PackedSprite _m_ps;
    private bool _m_hide = false;

    public string text
    {
        get { return _m_text.Text; }
        set { _m_text.Text = value; }
    }

    public bool hide
    {
        get { return _m_hide; }
        set
        {
            _m_hide = value;
            _m_text.Hide(value);
            _m_ps.Hide(value);
        }
    }

    protected void Awake()
    {
        _m_text = GetComponentInChildren<SpriteText>();
        _m_ps = GetComponent<PackedSprite>();
    }
}
