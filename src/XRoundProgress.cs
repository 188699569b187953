/*
 * Wraps a slider on this object and a text child as write-only progress and distance setters; both
 * are looked up in Awake, so set them only after Awake.
 */
using UnityEngine;

public class XRoundProgress : MonoBehaviour
{
    private UISlider _m_progress;
    private SpriteText _m_mile;

    public float Value { set { _m_progress.Value = value; } }
    public float mile { set { _m_mile.Text = value.ToString("F2") + " M"; } }

    protected void Awake()
    {
        _m_progress = GetComponent<UISlider>();
        _m_mile = GetComponentInChildren<SpriteText>();
    }
}
