/*
 * Runs a slot-machine reel over the gift icons. Play adds a finish callback, plays the show
 * animation and restarts PlaySlotAnim. The coroutine steps through the icons every 0.1 seconds,
 * lands on the requested gift, calls and clears the callbacks, plays the end clip, waits one
 * second and plays the hide animation.
 */
using UnityEngine;
using System.Collections;

public class XGiftSlotBar : MonoBehaviour 
{
    public PackedSprite[] m_gift;
    public AudioClip      m_endSound;

    public delegate void OnAnimSlotBarFinished();
    private OnAnimSlotBarFinished _m_onAnimSlotBarFinishedDel;

    private Animation m_showAnim;
    private int _m_giftIndex;

    public void Play(int giftIndex, OnAnimSlotBarFinished del)
    {
        if(del != null)
        {
            // Callbacks add up until a reel finishes, so callbacks from two Play calls before the
            // end both fire when the last run ends.
            _m_onAnimSlotBarFinishedDel += del;
        }
        _m_giftIndex = giftIndex;
        m_showAnim.Play("GiftSlotBarShow");
        // A reel still spinning starts again for the new gift.
        StopCoroutine("PlaySlotAnim");
        StartCoroutine("PlaySlotAnim");
    }

    protected void Awake()
    {
        m_showAnim = GetComponent<Animation>();
    }

    private IEnumerator PlaySlotAnim()
    {
        // Spins two full rounds and then stops on the gift. With 4 icons and giftIndex 2,
        // stepCount is 11 and the last shown index is 10 % 4 = 2, after about 1.1 seconds.
        int stepCount = m_gift.Length * 2 + _m_giftIndex + 1;
        int index = 0;
        while(index < stepCount)
        {
            ShowIcon(index % m_gift.Length);
            index++;
            yield return new WaitForSeconds(0.1f);
        }
        if(_m_onAnimSlotBarFinishedDel != null)
        {
            _m_onAnimSlotBarFinishedDel();
        }
        _m_onAnimSlotBarFinishedDel = null;
        if(m_endSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_endSound);
        }
        yield return new WaitForSeconds(1.0f);
        m_showAnim.Play("GiftSlotBarHide");
    }

    /// <summary>
    /// Only the icon at index is shown; an index outside the array hides all of them.
    /// </summary>
    private void ShowIcon(int index)
    {
        for(int i=0;i<m_gift.Length;i++)
        {
            PackedSprite gift = m_gift[i];
            if(index == i)
            {
                gift.Hide(false);
            }
            else
            {
                gift.Hide(true);
            }
        }
    }
}
