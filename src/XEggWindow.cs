/*
 * Shows the result of one gacha draw in a panel. Show activates the window, brings the panel in,
 * runs the draw through ShowResult and then plays the show clip. ShowResult asks XMain for an egg,
 * places it under m_redPos, fills in its text, records the first time it is obtained, lays out a
 * row of ranking stars, logs statistics and then draws an extra buff. The spawned egg and stars
 * stay in _m_eggInstance and _m_rankingStarQueue until Close destroys them and deactivates the
 * window.
 */
using UnityEngine;
using System.Collections.Generic;

public class XEggWindow : MonoBehaviour
{
    public UIPanel m_panel;
    public UIButton m_goBut;
    public PackedSprite m_newIcon;
    public SpriteText m_eggMessage;
    public SpriteText m_buffMessage;
    public Transform m_redPos;
    public AudioClip m_popSound;
    public AudioClip m_showSound;

    public Transform m_rankingRefPos;
    public PackedSprite m_rankingStar;

    private GameObject _m_eggInstance;
    /// <summary>
    /// Holds every star created for the current result so that Close can destroy each of them.
    /// </summary>
    private Queue<PackedSprite> _m_rankingStarQueue = new Queue<PackedSprite>();

    public void Show()
    {
        gameObject.SetActive(true);
        m_panel.BringIn();
        this.ShowResult();
        if(m_showSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_showSound);
        }
    }

    public void Close()
    {
        if(_m_eggInstance != null)
        {
            Destroy(_m_eggInstance);
        }
        _m_eggInstance = null;
        while(_m_rankingStarQueue.Count > 0)
        {
            PackedSprite star = _m_rankingStarQueue.Dequeue();
            Destroy(star.gameObject);
        }
        gameObject.SetActive(false);
    }

    private void ShowResult()
    {
        XEgg egg = XMain.instance.GenEgg();
        if(egg != null)
        {
            egg.transform.parent = m_redPos;
            egg.transform.localPosition = Vector3.zero;
            // Keeps the egg's own x/y scale while forcing z to 1.
            egg.transform.localScale = new Vector3(egg.m_scale.x, egg.m_scale.y, 1);
            egg.controlIsEnabled = false;
            _m_eggInstance = egg.gameObject;
            if(m_eggMessage != null) 
            {
                m_eggMessage.Text = egg.m_data.m_desc;
            }
            // The new icon shows only the first time an egg id is drawn; the id is recorded right
            // after, so the next draw of the same egg hides it.
            if(XMain.instance.commonData.IsEggGot(egg.m_data.m_id))
            {
                m_newIcon.Hide(true);
            }
            else
            {
                m_newIcon.Hide(false);
                XMain.instance.commonData.SetEggIsGot(egg.m_data.m_id);
            }
            if(egg.m_data.m_ranking > 0)
            {
                // Centres the star row on m_rankingRefPos with 60 units between stars. For
                // example, ranking 3 gives subCount 2 and posRefX 60, so the stars sit at x = -60,
                // 0 and 60; ranking 1 puts one star at 0.
                int subCount = egg.m_data.m_ranking - 1;
                float posRefX = 60.0f * subCount * 0.5f;
                for(int i=0;i<egg.m_data.m_ranking;i++)
                {
                    PackedSprite star  = Instantiate(m_rankingStar) as PackedSprite;
                    star.transform.parent = m_rankingRefPos;
                    star.transform.localPosition = Vector3.zero;
                    Vector3 starPos = star.transform.localPosition;
                    starPos.x = 60.0f * i - posRefX;
                    star.transform.localPosition = starPos;
                    star.transform.localScale = new Vector3(1, 1, 1);
                    _m_rankingStarQueue.Enqueue(star);
                }
            }
            XMain.instance.statistics.StatGacha(XStatistics.GachaState.GacgaItem, egg.m_data.m_name);
            // The extra buff is drawn only after an egg was drawn; with no buff the buff text is
            // cleared.
            XBuff buff = XMain.instance.GenBuff();
            if(buff != null) 
            {
                if(m_buffMessage != null) 
                {
                    m_buffMessage.Text = buff.m_data.m_desc;
                }
                XMain.instance.statistics.StatGacha(XStatistics.GachaState.AdditionEffectItem, buff.m_data.m_name);
            }          
            else if(m_buffMessage != null) 
            {
                m_buffMessage.Text = string.Empty;
            }
        }
        else
        {
            // With no egg drawn, a placeholder text is shown, the buff text is cleared and the new
            // icon is hidden.
            if(m_eggMessage != null) 
            {
                m_eggMessage.Text = "Empty Gacha";
            }
            if(m_buffMessage != null) 
            {
                m_buffMessage.Text = string.Empty;
            }
            m_newIcon.Hide(true);
        }
        if(m_goBut != null) 
        {
            // The go button is enabled after either branch.
            m_goBut.controlIsEnabled = true;
        }
        // The draw pops; Show plays its own clip after this call returns.
        if(m_popSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_popSound);
        }
    }
}
