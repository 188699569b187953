using UnityEngine;

/// <summary>
/// The brothers' head on the HUD: plays one short cut (start of the run, shock, a brother's
/// cheer, Eagle Eye) and reports when it has ended.
/// </summary>
public class XBrosHead : MonoBehaviour
{
    /// <summary>
    /// The value is the index of the head sprite's animation, so the sprite's animations must be
    /// in this order.
    /// </summary>
    public enum AnimCut
    {
        Begin,
        Lose,
        Gavin,
        Albert,
        EagleEye
    }

    public delegate void OnAnimCompleteDelegate();

    private PackedSprite _m_head;
    private OnAnimCompleteDelegate _m_animCompleteDel;

    /// <summary>
    /// Shows the head and plays the cut. Callbacks add up until a cut ends, then all run once and
    /// are cleared, so a cut started over another one still reports the first caller.
    /// </summary>
    public void Play(AnimCut cut, OnAnimCompleteDelegate del = null)
    {
        if (del != null)
        {
            _m_animCompleteDel += del;
        }

        _m_head.Hide(false);
        _m_head.PlayAnim((int)cut);
    }

    protected void Awake()
    {
        _m_head = GetComponentInChildren<PackedSprite>();
        _m_head.SetAnimCompleteDelegate(new SpriteBase.AnimCompleteDelegate(OnHeadAnimComplete));
        // Hidden until the first cut.
        _m_head.Hide(true);
    }

    private void OnHeadAnimComplete(SpriteBase sprite)
    {
        _m_head.Hide(true);

        // Taken out before the call, so a callback that plays another cut keeps its own callback.
        OnAnimCompleteDelegate del = _m_animCompleteDel;
        _m_animCompleteDel = null;
        if (del != null)
        {
            del();
        }
    }
}
