using UnityEngine;
using System.Collections;

/// <summary>
/// Red overlay over the screen when the player is hit: shown at full strength, then fades out.
/// </summary>
public class XBlood : MonoBehaviour
{
    private PackedSprite _m_blood = null;

    /// <summary>
    /// A hit while the overlay is still fading shows it at full strength again.
    /// </summary>
    public void Show()
    {
        StopCoroutine("FadeOut");
        Color c = _m_blood.Color;
        c.a = 1f;
        _m_blood.Color = c;
        _m_blood.Hide(false);
        StartCoroutine("FadeOut");
    }

    protected void Awake()
    {
        _m_blood = GetComponentInChildren<PackedSprite>();
        // Hidden until the first hit.
        _m_blood.Hide(true);
    }

    private IEnumerator FadeOut()
    {
        Color c = _m_blood.Color;
        // Loses 0.1 alpha every 0.05 s: gone after about half a second.
        while (c.a > 0f)
        {
            yield return new WaitForSeconds(0.05f);
            c.a -= 0.1f;
            _m_blood.Color = c;
        }
        _m_blood.Hide(true);
    }
}
