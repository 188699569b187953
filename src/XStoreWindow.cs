/*
 * Brings in or dismisses the panel on this object through show. Because _m_show starts true,
 * setting it to false in Start dismisses the panel once.
 */
using UnityEngine;

public class XStoreWindow : MonoBehaviour
{
    private UIPanel _m_panel;

    private bool _m_show = true;

    public bool show
    {
        get { return _m_show; }
        set
        {
            // Assigning the current value does nothing, so no transition is run again.
            if (_m_show != value)
            {
                _m_show = value;

                if (_m_show)
                {
                    _m_panel.BringIn();
                }
                else
                {
                    _m_panel.Dismiss();
                }
            }
        }
    }

    protected void Awake()
    {
        _m_panel = GetComponent<UIPanel>();
    }

    protected void Start()
    {
        show = false;
    }
}
