/*
 * Shows the grenade count from commonData and keeps it current through OnGrenadeChangeEvent. Each
 * change rewrites the number, sets the SHIFT key's turnOn from whether any grenades remain, and
 * starts a pulse. In the pulse, Update grows an extra scale from 0 up to m_scaleNum and back to 0
 * at m_scaleSpeed per second. The handler is removed in OnDestroy only while XMain.instanceRef is
 * still set.
 */
using UnityEngine;

public class XGrenadeBoard : MonoBehaviour 
{
    public float    m_scaleNum = 1.23f;
    public float    m_scaleSpeed = 10.0f;

    private SpriteText _m_num;
    private bool    _m_enableScale;
    /// <summary>
    /// Extra scale added to 1 on x and y of the number text.
    /// </summary>
    private float   _m_baseScale;
    private bool    _m_flip;

    protected void Awake()
    {
        _m_num = GetComponentInChildren<SpriteText>();
        if(_m_num != null)
        {
            _m_num.Text = XMain.instance.commonData.grenade.ToString();
        }
        XMain.instance.commonData.OnGrenadeChangeEvent += OnGrenadeChangeCallback;
    }

    protected void Update()
    {
        if(_m_enableScale)
        {
            if(!_m_flip)
            {
                if(_m_baseScale < m_scaleNum)
                {
                    // With the defaults of 1.23 and 10 per second, the rise takes about 0.12
                    // seconds and peaks at a scale of 2.23, and the fall takes about as long.
                    _m_baseScale += m_scaleSpeed * Time.deltaTime;
                    if(_m_baseScale >= m_scaleNum)
                    {
                        _m_flip = true;
                    }
                    _m_baseScale = Mathf.Min(m_scaleNum, _m_baseScale);
                }
            }
            else
            {
                if(_m_baseScale > 0.0f)
                {
                    _m_baseScale -= m_scaleSpeed * Time.deltaTime;
                    if(_m_baseScale <= 0.0f)
                    {
                        _m_flip = false;
                        _m_enableScale = false;
                        _m_baseScale = 0.0f;
                    }
                    _m_baseScale = Mathf.Max(0.0f, _m_baseScale);
                }
            }
            // In the frame the pulse ends, this still runs with 0, so the text settles at scale 1.
            _m_num.transform.localScale = new Vector3(1.0f + _m_baseScale, 1.0f + _m_baseScale, 1.0f);
        }
    }

    protected void OnDestroy()
    {
        if(XMain.instanceRef != null)
        {
            XMain.instance.commonData.OnGrenadeChangeEvent -= OnGrenadeChangeCallback;
        }
    }

    private void OnGrenadeChangeCallback(int val)
    {
        _m_num.Text = val.ToString();
        // A change during a pulse continues it from its current scale and direction.
        _m_enableScale = true;
        XButton but = XGameRuleManager.instance.gui.keyboard.QueryButton(XButtonEnum.SHIFT);
        if(but != null)
        {
            // The SHIFT key is turned off only when the count reaches 0.
            if(val == 0)
            {
                but.turnOn = false;
            }
            else
            {
                but.turnOn = true;
            }
        }
    }

}
