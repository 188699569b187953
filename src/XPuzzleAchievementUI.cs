/*
 * Drives a two-sided achievement card whose back side holds one progress bar (XPuzzleElement) per
 * ExpValBar value. Setting show to true brings in the front, and when that bring-in finishes
 * ShowUp waits one second and flips to the back. A flip dismisses the current side, and
 * TransitionCompleteDelegate brings in the other side once the dismiss ends; _m_curPanel records
 * the target side as soon as the flip starts. SetExpVale stores each bar's start value and pending
 * delta, and PlayFillExpValueAnim adds the deltas in steps, then syncs the shared achievement data
 * and, if it is accomplished, shows a check icon and a share-for-coins popup. Fade-in, fade-out
 * and fill-finished callbacks are held in fields and cleared after they fire.
 */
using UnityEngine;
using System;
using System.Collections;

public class XPuzzleAchievementUI : MonoBehaviour
{
	public delegate void OnFinishedFillExpValDelegate();
	/// <summary>
	/// The member count sizes _m_deltaExpVals and bounds the fill loop, and each value indexes
	/// m_expValBar, so that array needs at least that many bars in the same order.
	/// </summary>
	public enum ExpValBar { AtoD, EtoH, ItoL, MtoP, QtoT, UtoZ}
	public delegate void OnFadeInDelegate();
	public delegate void OnFadeOutDelegate();
	
	public AudioClip m_butClick;
	public UIPanel m_front;
	public UIPanel m_back;
	public UIButton m_switchBut;
	public Transform m_icon;
	public PackedSprite m_catchIcon;
	public SpriteText m_desc;
	public XPuzzleElement[] m_expValBar;
	public AudioClip m_fadeInClip;
	public AudioClip m_catchClip;
	public AudioClip m_onBuySound;
	
	// 是否显示状态
	private bool _m_show = false;
	// 当前显示的Panel
	private UIPanel _m_curPanel = null;
	// 经验值进度条
	private float[] _m_deltaExpVals = new float[Enum.GetValues(typeof(ExpValBar)).Length];
	// FillExpValue 协程完成回调
	private OnFinishedFillExpValDelegate _m_onFinishedFillExpValDel;
	// 淡入完成回调
	private OnFadeInDelegate _m_onFadeInDel;
	// 淡出完成回调
	private OnFadeOutDelegate _m_onFadeOutDel;
	
	/// <summary>
	/// Setting true starts the automatic reveal and keeps the switch button and check icon hidden
	/// until ShowUp runs; setting false does no dismiss and only collapses both panels.
	/// </summary>
	public bool show
	{
		get { return _m_show; }
		set
		{
			_m_show = value;
            if ( _m_show )
            {
                m_front.BringIn();
                // Registered on the front's bring-in so that its completion starts ShowUp.
                m_front.AddTempTransitionDelegate( ShowUpCompleteDelegate );
                _m_curPanel = m_front;
                m_switchBut.Hide( true );
                m_catchIcon.Hide( true );
            }
            else
            {
                // A zero x scale flattens each panel to no width while keeping its y and z scale;
                // Start uses this path so the card begins hidden.
                m_front.transform.localScale = new Vector3( 0, 1, 1 );
                m_back.transform.localScale = new Vector3( 0, 1, 1 );
            }
		}
	}
	
	public string desc
	{ set { m_desc.Text = value; } }
	
	// 直接显示, 无动画
	public void ShowWithNoAnim()
	{
        _m_show = true;
        m_front.BringIn();
        _m_curPanel = m_front;
        m_switchBut.Hide( false );
        m_catchIcon.Hide( true );
	}
	
	// 逐渐显示
	public void FadeIn(OnFadeInDelegate del)
	{
		// Added with +=, so callbacks from several calls made before the transition ends all fire
		// together, once, in BringInOutCompleteDelegate.
		if (del != null)
			_m_onFadeInDel += del;
		
		// Fades the UIPanel on this GameObject itself, not m_front or m_back.
		UIPanel panel = GetComponent<UIPanel>();
		panel.BringIn();
		panel.AddTempTransitionDelegate(BringInOutCompleteDelegate);
		
		// 播放渐显音效
		if (m_fadeInClip != null)
			XMain.instance.soundEffect.PlayWithClip(m_fadeInClip);
	}
	
	// 逐渐消失
	public void FadeOut(OnFadeOutDelegate del)
	{
		if (del != null)
			_m_onFadeOutDel += del;
		
		UIPanel panel = GetComponent<UIPanel>();
		panel.Dismiss();
		panel.AddTempTransitionDelegate(BringInOutCompleteDelegate);
	}
	
	// 隐藏切换按钮
	public void HideSwitchBut()
	{
		// Only disables input and leaves the button visible; FillExpValue enables it again when it
		// ends.
		m_switchBut.controlIsEnabled = false;
	}
	
	// 切换
	public void OnSwitch()
	{
		// _m_curPanel changes when a flip begins, so a second press during the animation dismisses
		// the side that was just targeted.
		if (_m_curPanel == m_front)
			ShowBackSide(true);
		else
			ShowBackSide(false);
		
		// 播放点击音效
		if (m_butClick != null)
			XMain.instance.soundEffect.PlayWithClip(m_butClick);
	}
	
	// 是否显示背面
	public void ShowBackSide(bool show)
	{
		// Only the outgoing side is dismissed here; the incoming side is brought in later by
		// TransitionCompleteDelegate.
		if (show)
		{
			m_front.Dismiss();
			m_front.AddTempTransitionDelegate(TransitionCompleteDelegate);
			_m_curPanel = m_back;
		}
		else
		{
			m_back.Dismiss();
			m_back.AddTempTransitionDelegate(TransitionCompleteDelegate);
			_m_curPanel = m_front;
		}
	}
	
	// Set ExpVale
	public void SetExpVale(ExpValBar bar, float val, float delta)
	{
		// val appears on the bar at once, while delta waits for the fill animation: val 0.4 with
		// delta 0.2 ends near 0.6.
		m_expValBar[(int)bar].expVal = val;
		_m_deltaExpVals[(int)bar] = delta;
	}
	
	// 播放经验值进度条动画
	public void PlayFillExpValueAnim(OnFinishedFillExpValDelegate del)
	{
		// A null del keeps any callback stored earlier instead of clearing it.
		if (del != null)
			_m_onFinishedFillExpValDel = del;
		StartCoroutine("FillExpValue");
	}
	
	// Use this for initialization
	void Start ()
	{
		show = false;
	}
	
	// Panel Bring In / Dismiss Complete Delegate
	private void BringInOutCompleteDelegate(UIPanelBase panel, EZTransition transition)
	{
		// Bring-in and dismiss share this handler and are told apart only by the transition's
		// name.
		if (transition.name == "Bring In Forward")
		{
			if (_m_onFadeInDel != null)
				_m_onFadeInDel();
			_m_onFadeInDel = null;
		}
		else if (transition.name == "Dismiss Forward")
		{
			if (_m_onFadeOutDel != null)
				_m_onFadeOutDel();
			_m_onFadeOutDel = null;
		}
	}
	
	// Panel Transition Complete Delegate
	private void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition)
	{
		if (transition.name == "Bring In Forward")
		{
			
		}
		else if (transition.name == "Dismiss Forward")
		{
			// The panel GameObjects must be named exactly "Front" and "Back"; for any other name
			// nothing is brought in. Bars are prepared every time the back arrives, which
			// refreshes today's highlight, bonus and mask.
			if (panel.name == "Front")
			{
				m_back.BringIn();
				foreach (XPuzzleElement e in m_expValBar)
					e.PrepareForShowUp();
			}
			else if (panel.name == "Back")
			{
				m_front.BringIn();
			}
		}
	}
	
	// Panel Transition Complete Delegate
	private void ShowUpCompleteDelegate(UIPanelBase panel, EZTransition transition)
	{
		if (transition.name == "Bring In Forward")
		{
			StartCoroutine("ShowUp");
		}
	}
	
	// Show up
    private IEnumerator ShowUp()
	{
		// After the pause the flip starts, and the switch button is shown before the back has
		// finished arriving.
		yield return new WaitForSeconds(1.0f);
		ShowBackSide(true);
		m_switchBut.Hide(false);
	}
	
	// Fill Exp Value
    private IEnumerator FillExpValue()
	{
		// Each of 25 steps, 0.03 s apart, adds delta/25 to every bar, so a delta of 0.2 adds 0.008
		// per step; each step goes through the expVal setter, which updates the text and the mask.
		int count = 0;
		float maxCount = 25.0f;
		while (count < maxCount)
		{
			for (int i = 0; i < Enum.GetValues(typeof(ExpValBar)).Length; ++i)
			{
				m_expValBar[i].expVal += _m_deltaExpVals[i] * (1 / maxCount);
			}
			count++;
			yield return new WaitForSeconds(0.03f);
		}
		
		// Sync original data to data
		XMain.instance.commonData.puzzleAchieve.SyncOrgDataToData();
		
		// Catch
		if (XMain.instance.commonData.puzzleAchieve.isAccomplished)
		{
			// 显示背面
			yield return new WaitForSeconds(0.5f);
			// The sequence is timed: 0.5 s after the fill the front is brought back, 1.5 s later
			// the check icon and sound, and 1.5 s after that the popup.
			ShowBackSide(false);
			// 勾型标记
			yield return new WaitForSeconds(1.5f);
			// The icon is shown only if it carries a UIPanel; otherwise it stays hidden, and the
			// sound still plays.
			UIPanel panel = m_catchIcon.GetComponent<UIPanel>();
			if (panel != null)
			{
				panel.BringIn();
				m_catchIcon.Hide(false);
			}
			if (m_catchClip != null)
				XMain.instance.soundEffect.PlayWithClip(m_catchClip);
			// 弹出对话框
			yield return new WaitForSeconds(1.5f);
			// The player's answer goes to OnPostArchieveToFacebookWallCallback.
			XMain.instance.m_popUpWindow.Show("Share this [#FFFF00]ACHIEVEMENT[#FFFFFF] to your Facebook Wall and Get [#FFFF00]500[#FFFFFF] COINS.", OnPostArchieveToFacebookWallCallback); 
			
			// The flag is set right after the popup opens, whatever the player answers.
			XPuzzleAchievement.XPuzzleAchievementData.m_AchieveCompleted[(int)XMain.instance.commonData.puzzleAchieve.m_type] = true;
		}
		
		// show switch button
		if (m_switchBut.controlIsEnabled == false)
			m_switchBut.controlIsEnabled = true;
		
		// Callback
		if (_m_onFinishedFillExpValDel != null)
			_m_onFinishedFillExpValDel();
		// Cleared after firing, so each PlayFillExpValueAnim call needs its own callback.
		_m_onFinishedFillExpValDel = null;
	}
	
	/// <summary>
	/// Raises the post archieve to facebook wall callback event.
	/// </summary>
	/// <param name='YesOrNo'>
	/// Yes or no.
	/// </param>
	private void OnPostArchieveToFacebookWallCallback(bool YesOrNo)
	{
		// Only a yes answer posts; a no answer does nothing further.
		if (YesOrNo)
		{
			XMain.instance.PostPuzzleAchieveToFacebook(XMain.instance.commonData.puzzleAchieve.m_type, OnPostArchieveToFacebookWallFinishedCallback);
		}
	}
	
	/// <summary>
	/// Raises the post puzzle achieve to facebook wall finished event.
	/// </summary>
	private void OnPostArchieveToFacebookWallFinishedCallback()
	{
		// Give some coins to player
		XMain.instance.commonData.coin += 500;
		// The 500 coins are granted only when the post reports that it finished, which matches the
		// amount in the popup text.
		if(m_onBuySound != null)
		{
			XMain.instance.soundEffect.PlayWithClip(m_onBuySound);
		}
	}
}
