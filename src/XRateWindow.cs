/*
 * A rate-the-app prompt. Start writes the bonus amount into the message and deactivates the
 * window, and show reactivates it and brings in its panel. Each of the three buttons plays a
 * click, records the choice in the shared rate data through OnRateResultCallback, then deactivates
 * the window. Only RateNow pays coins.
 */
using System;
using UnityEngine;

public class XRateWindow : MonoBehaviour
{
	public enum RateResult
	{
		RateNow,
		RemindMeLater,
		NoThanks
	};
	
	public int m_appID;
	public SpriteText m_message;
	public UIPanel m_panel;
	public AudioClip m_popSound;
	public AudioClip m_butClickSound;
	
	// 奖励的COINS
	public int m_bonusCoins = 5000;
	
	// 手机软件所在的   URL
	private string _m_urlFront = "http://phobos.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=";
	private string _m_urlRemine = "&mt=8";
    
	/// <summary>
	/// Raises the rate now event.
	/// </summary>
	public void RateNow()
	{
		if (m_butClickSound != null)
			XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
		
		OnRateResultCallback(RateResult.RateNow, m_bonusCoins);
		// The result is recorded before the window deactivates itself.
		this.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Raises the remind me later event.
	/// </summary>
	public void RemindMeLater()
	{
		if (m_butClickSound != null)
			XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
		
		OnRateResultCallback(RateResult.RemindMeLater, 0);
		this.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Raises the no thanks event.
	/// </summary>
	public void NoThanks()
	{
		if (m_butClickSound != null)
			XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
		
		OnRateResultCallback(RateResult.NoThanks, 0);
		this.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Show the rate window.
	/// </summary>
	public void show()
	{
		gameObject.SetActiveRecursively(true);
		m_panel.BringIn();
		
		if (m_popSound != null)
			XMain.instance.soundEffect.PlayWithClip(m_popSound);
	}
    
    void Start()
    {
        // "{0:0,0}" groups thousands, so 5000 prints as "5,000".
        m_message.Text = "If you like Wagon Shootout, please RATE it. Then you can get [#FFFF00]" + String.Format("{0:0,0}", m_bonusCoins) + "  COINS[#FFFFFF]. Thanks!";
	    // The window stays hidden until show() activates it again.
	    gameObject.SetActiveRecursively(false);
    }
    
    private void OnRateResultCallback(RateResult res, int bonusCoins)
    {
        switch (res)
        {
            case RateResult.RateNow:
                XMain.instance.commonData.rateData.m_isRate = true;
                // The coins come from the bonusCoins argument, while the alert text uses
                // m_bonusCoins; RateNow passes m_bonusCoins, so the two agree.
                XMain.instance.commonData.coin += bonusCoins;
                XCocosPlayPlugin.ShowAlertBox("Thank You!", "You got " + String.Format("{0:0,0}", m_bonusCoins) + " Coins.");
                XMain.instance.statistics.StatRate(true);
                break;
            case RateResult.RemindMeLater:
                
                // Each later choice raises the count and sets the re-ask count to three times it
                // (1 gives 3, 2 gives 6). The third later choice sets m_isRate and records a
                // decline, the same as NoThanks.
                XMain.instance.commonData.rateData.m_remindTimeCount++; 
                XMain.instance.commonData.rateData.m_reAskTimeCount = 3 * XMain.instance.commonData.rateData.m_remindTimeCount;
                if (XMain.instance.commonData.rateData.m_remindTimeCount >= 3)
                {
                    XMain.instance.commonData.rateData.m_isRate = true;
                    XMain.instance.statistics.StatRate(false);
                }
                break;
            case RateResult.NoThanks:
                // m_isRate is set on a decline as well, so it alone does not tell a rating from a
                // refusal.
                XMain.instance.commonData.rateData.m_isRate = true;
                XMain.instance.statistics.StatRate(false);
                break;
            default:
                break;
        }
    }
}
