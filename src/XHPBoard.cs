/*
 * Shows a hit-point number and turns it into a red, pulsing warning at low values. The hp setter
 * writes the text and picks the color, and Update pulses alpha and scale while hp stays at or
 * below m_flashingCondition. ShowSFX plays a charging sound and two effects half a second apart.
 */
using UnityEngine;
using System.Collections;

public class XHPBoard : MonoBehaviour {
    private SpriteText _m_num;
    private int _m_hp = 0;
    public int hp
    {
        set
        {
            // Negative values are clamped, so -5 shows "0". _m_num is only assigned in Awake, so
            // the setter needs Awake to have run.
            _m_hp = Mathf.Max(0, value);

            _m_num.Text = _m_hp.ToString();
            // Going back above the threshold resets color and scale, so a pulse is never left
            // halfway.
            if(_m_hp <= m_flashingCondition)
            {
                _m_num.Color = Color.red;
            }
            else
            {
                _m_num.Color = this.m_color;
                _m_num.transform.localScale = new Vector3(1f,1f,1f);
                _m_baseScale = 1f;
            }
        }
    }

    public XSFX m_sfx1;
    public XSFX m_sfx2;

    public Transform m_refPos1;
    public Transform m_refPos2;

    public AudioClip m_chargingSound;

    public int m_flashingCondition = 30;
    public float m_scaleLimited = 1f;

    public Color m_color = Color.green;
    /// <summary>
    /// True while the number fades out and shrinks; false while it fades in and grows.
    /// </summary>
    private bool _m_flip = true;
    private float _m_baseScale = 1f;

    public void ShowSFX()
    {
        StartCoroutine("PlaySFX");
    }

    protected void Awake()
    {
        _m_num = GetComponentInChildren<SpriteText>();

        _m_num.Color = m_color;
    }

    protected void Update()
    {
        // Alpha changes 2 per second, so a full fade takes about 0.5 s before the phase flips.
        // Scale is 1 + _m_baseScale: it shrinks to 1 and grows back to 1 + m_scaleLimited, which
        // is 2 by default.
        if (_m_hp <= m_flashingCondition)
        {
            if (_m_flip)
            {
                Color c = _m_num.Color;
                c.a -= 2 * Time.deltaTime;
                if (c.a < 0f)
                    _m_flip = !_m_flip;
                _m_num.Color = c;

                _m_baseScale -= 2 * Time.deltaTime;
                _m_baseScale = Mathf.Max(_m_baseScale, 0);
                _m_num.transform.localScale = new Vector3(1f + _m_baseScale, 1f + _m_baseScale, 1f);
            }
            else
            {
                Color c = _m_num.Color;
                c.a += 2 * Time.deltaTime;
                if (c.a > 1f)
                    _m_flip = !_m_flip;
                _m_num.Color = c;

                _m_baseScale += 2 * Time.deltaTime;
                _m_baseScale = Mathf.Min(_m_baseScale, m_scaleLimited);
                _m_num.transform.localScale = new Vector3(1f + _m_baseScale, 1f + _m_baseScale, 1f);
            }
        }
    }

    /// <summary>
    /// Each effect is a fresh instance parented at its anchor; the second one starts 0.5 s after
    /// the first.
    /// </summary>
    private IEnumerator PlaySFX()
    {
        if (m_chargingSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_chargingSound);
        }

        XSFX sfx = Instantiate(m_sfx1) as XSFX;
        sfx.transform.parent = m_refPos1;
        sfx.transform.localPosition = Vector3.zero;
        sfx.transform.localRotation = Quaternion.identity;
        sfx.Play();

        yield return new WaitForSeconds(0.5f);

        sfx = Instantiate(m_sfx2) as XSFX;
        sfx.transform.parent = m_refPos2;
        sfx.transform.localPosition = Vector3.zero;
        sfx.Play();
    }
}
