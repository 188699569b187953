using UnityEngine;
using System.Collections;

/// <summary>
/// Shows the saved best score on the HUD for m_showTime seconds when a run starts.
/// </summary>
public class XBestScore : MonoBehaviour
{
    public float m_showTime = 3f;

    private SpriteText _m_text = null;

    /// <summary>
    /// Showing again while shown starts the time over.
    /// </summary>
    public void Show()
    {
        // Same format as the pause and result windows, e.g. 12.5 shows "Best 12.50 Mile".
        _m_text.Text = "Best " + XMain.instance.commonData.score.bestScore.ToString("F2") + " Mile";
        _m_text.Hide(false);
        StopCoroutine("HideLater");
        StartCoroutine("HideLater");
    }

    protected void Awake()
    {
        _m_text = GetComponentInChildren<SpriteText>();
        // Hidden until Show.
        _m_text.Hide(true);
    }

    private IEnumerator HideLater()
    {
        yield return new WaitForSeconds(m_showTime);
        _m_text.Hide(true);
    }
}
