/*
 * Pause overlay for a running round, with the show property doing the work: set true, it fills the
 * result labels, turns two game GUI cameras off, dims audio and may show a banner ad; set false,
 * it reverses these. Awake caches labels and syncs toggles, Start sets show false to hide the
 * window at launch, and the resume, menu and restart handlers clear show before handing control
 * back to the game rule manager.
 */
using UnityEngine;

public class XPauseWindow : MonoBehaviour {

    public UIStateToggleBtn		m_musicToggleBut;
	public UIStateToggleBtn		m_sfxToggleBut;
	public UIStateToggleBtn		m_vibrationToggleBut;
	public UIStateToggleBtn		m_upperCaseToggleBut;
	public AudioClip			m_butClick;
	public AudioClip			m_toggleClick;
	
	/// <summary>
	/// True only while a banner created by this window is up, so the hide path never hides a banner
	/// it did not show.
	/// </summary>
	private bool				_m_selfTurnAdOff = false;
	/// <summary>
	/// Starts true so the assignment in Start counts as a change.
	/// </summary>
	private bool				_m_show = true;
	private SpriteText 			_m_score;
	private SpriteText 			_m_bestScore;
	private SpriteText 			_m_earnCoins;

    public bool show
	{
		get{return _m_show;}
		set
		{
			// Assigning the current value does nothing, so cameras, volumes and ads change only on
			// real transitions.
			if(_m_show != value)
			{
				_m_show = value;
				
				// Turns this object and all its children off or on, which is what hides or shows
				// the window.
				gameObject.SetActiveRecursively(value);

				if(_m_show)
				{
					// F2 gives two decimals, so a score of 3.5 reads "3.50 Mile".
					_m_score.Text = XGameRuleManager.instance.result.score.ToString("F2") + " Mile";
					_m_bestScore.Text = XMain.instance.commonData.score.bestScore.ToString("F2") + " Mile";
					_m_earnCoins.Text = XGameRuleManager.instance.result.earnCoin.ToString();

					XGameRuleManager.instance.gui.m_cameraGUI2.gameObject.active = false;
					XGameRuleManager.instance.gui.m_cameraGUI3.gameObject.active = false;

					if(XMain.instance.globalSetting.musicSound)
					{
						// Volumes drop to 0.35 only for channels whose setting is on; a channel
						// that is off keeps its volume.
						XAudio.m_g_backgroundSourceVolume = 0.35f;
					}

					if(XMain.instance.globalSetting.sfxSound)
					{
						XAudio.m_g_sfxSourceVolume = 0.35f;
						XAudio.m_g_ambientSourceVolume = 0.35f;
					}

					if(XMain.instance.globalSetting.showAd)
					{
						AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter);
						_m_selfTurnAdOff = true;
					}
				}
				else
				{
					XGameRuleManager.instance.gui.m_cameraGUI2.gameObject.active = true;
					XGameRuleManager.instance.gui.m_cameraGUI3.gameObject.active = true;

					if(XMain.instance.globalSetting.musicSound)
					{
						// Restores full volume, again only for enabled channels.
						XAudio.m_g_backgroundSourceVolume = 1;
					}

					if(XMain.instance.globalSetting.sfxSound)
					{
						XAudio.m_g_sfxSourceVolume = 1;
						XAudio.m_g_ambientSourceVolume = 1;
					}
				
					if(XMain.instance.globalSetting.showAd && _m_selfTurnAdOff)
					{
						AdMobAndroid.hideBanner(true);
						_m_selfTurnAdOff = false;
					}
				}
			}
		}
	}

    public void ToResume()
    {
        if (m_butClick != null) 
		{
			XMain.instance.soundEffect.PlayWithClip(m_butClick);
		}
		
		// Hiding first brings back the GUI cameras and full volume before the game resumes.
		show = false;
		XGameRuleManager.instance.Play();	
    }

    public void ToMenu()
    {
		// Quitting happens only in the callback, after the player confirms.
		XMain.instance.m_popUpWindow.Show("Are you sure you want to quite to main menu?", OnToMainMenuAnsCallback);

	}

    public void ToAgain()
    {
		XMain.instance.m_popUpWindow.Show("Restart will lose current recode, are you sure?", OnToRestartAnsCallback);
    }

	public void OnMuiceToggle()
	{
		if(m_musicToggleBut != null)
		{
			if(m_musicToggleBut.StateNum == 0)
			{
	          XMain.instance.globalSetting.musicSound = true;
	        }else
	        {
		        XMain.instance.globalSetting.musicSound = false;
	        }

			if(m_toggleClick != null) 
			{
				XMain.instance.soundEffect.PlayWithClip(m_toggleClick);
			}
		}
	}

	public void OnSFXToggle()
	{
		if(m_sfxToggleBut != null)
		{
			if(m_sfxToggleBut.StateNum == 0)
			{
	          XMain.instance.globalSetting.sfxSound = true;
	        }else
	        {
		        XMain.instance.globalSetting.sfxSound = false;
	        }
			if(m_toggleClick != null) 
			{
				XMain.instance.soundEffect.PlayWithClip(m_toggleClick);
			}
		}
	}

	public void OnVibrationToggle()
	{
		if(m_vibrationToggleBut != null)
		{
			if(m_vibrationToggleBut.StateNum == 0)
			{
	          XMain.instance.globalSetting.vibration = true;
	        }else
	        {
		        XMain.instance.globalSetting.vibration = false;
	        }
			if(m_toggleClick != null) 
			{
				XMain.instance.soundEffect.PlayWithClip(m_toggleClick);
			}
		}
	}

	public void OnUpperCaseToggle()
	{
		if(m_upperCaseToggleBut != null)
		{
			if(m_upperCaseToggleBut.StateNum == 0)
			{
	          XMain.instance.globalSetting.upperCase = true;
	        }else
	        {
		        XMain.instance.globalSetting.upperCase = false;
	        }
			
			// FindObjectsOfType returns only active objects, so questions on inactive objects keep
			// their old case.
			XQuestion[] qs = FindObjectsOfType(typeof(XQuestion)) as XQuestion[];
			foreach(XQuestion q in qs)
			{
				if(XMain.instance.globalSetting.upperCase)
				{
					q.ToUpper();
				}else
				{
					q.ToLower();
				}
			}
			
			
			if(m_toggleClick != null) 
			{
				XMain.instance.soundEffect.PlayWithClip(m_toggleClick);
			}
		}
	}

    
    // Use this for initialization
    void Awake () 
    {
        // State 0 shows a setting as on and state 1 as off; the upper-case toggle is synced in
        // OnEnable.
        if(m_musicToggleBut != null)
		{
			if(XMain.instance.globalSetting.musicSound)
	        {
		        m_musicToggleBut.SetToggleState(0);
	        }else
	        {
		        m_musicToggleBut.SetToggleState(1);
	        }
		}
		if(m_sfxToggleBut != null)
		{
			if(XMain.instance.globalSetting.sfxSound)
	        {
		        m_sfxToggleBut.SetToggleState(0);
	        }else
	        {
		        m_sfxToggleBut.SetToggleState(1);
	        }
		}
		if(m_vibrationToggleBut != null)
		{
			if(XMain.instance.globalSetting.vibration)
	        {
		        m_vibrationToggleBut.SetToggleState(0);
	        }else
	        {
		        m_vibrationToggleBut.SetToggleState(1);
	        }
		}

        // Labels are found by object name, and a missing one leaves its field null.
        SpriteText[] texts = gameObject.GetComponentsInChildren<SpriteText>();
        foreach(SpriteText item in texts)
        {
            if(item.name == "BestScore")
            {
                _m_bestScore = item;
            }
			else if(item.name == "Score")
            {
                _m_score = item;
            }else if(item.name == "EarnCoins")
            {
                _m_earnCoins = item;
            }
        }
    }

    void Start()
    {
		_m_selfTurnAdOff = false;;

		// Because _m_show starts true, this runs the hide branch: the window turns off, the
		// cameras come on and full volume is set for enabled channels.
		show = false;
    }
    
    void OnEnable()
    {
		if(m_musicToggleBut != null)
		{
			if(XMain.instance.globalSetting.musicSound)
	        {
		        m_musicToggleBut.SetToggleState(0);
	        }else
	        {
		        m_musicToggleBut.SetToggleState(1);
	        }
		}
		if(m_sfxToggleBut != null)
		{
			if(XMain.instance.globalSetting.sfxSound)
	        {
		        m_sfxToggleBut.SetToggleState(0);
	        }else
	        {
		        m_sfxToggleBut.SetToggleState(1);
	        }
		}
		if(m_vibrationToggleBut != null)
		{
			if(XMain.instance.globalSetting.vibration)
	        {
		        m_vibrationToggleBut.SetToggleState(0);
	        }else
	        {
		        m_vibrationToggleBut.SetToggleState(1);
	        }
		}
		// Unlike Awake, this also syncs the upper-case toggle, so all four toggles match the
		// settings whenever the window turns on.
		if(m_upperCaseToggleBut!= null)
		{
			if(XMain.instance.globalSetting.upperCase)
	        {
		        m_upperCaseToggleBut.SetToggleState(0);
	        }else
	        {
		        m_upperCaseToggleBut.SetToggleState(1);
	        }
		}
	}

	void OnToMainMenuAnsCallback(bool YesOrNo)
	{
		if(YesOrNo)
		{
			XMain.instance.commonData.currentBuff = null;
			// 如果BGM开启，设置到正常音量
	        if(XMain.instance.globalSetting.musicSound)
	        {
		        XAudio.m_g_backgroundSourceVolume = 1;
	        }  

            // 设置游戏音效到全音量（包括环境音和游戏提示音）
	        if(XMain.instance.globalSetting.sfxSound)
	        {
		       XAudio.m_g_sfxSourceVolume = 1;
			   XAudio.m_g_ambientSourceVolume = 1;
	        }
			// Only a round in progress is cleared before leaving.
			if(XGameRuleManager.instance.curRound != null)
			{
				XGameRuleManager.instance.curRound.ManualClear();
			}

			show = false;
			XGameRuleManager.instance.BackToLobby();
		}
	}

	void OnToRestartAnsCallback(bool YesOrNo)
	{
		if(YesOrNo)
		{
			XMain.instance.commonData.currentBuff = null;
			// Restart also starts a new achievement round, which the menu path does not.
			XMain.instance.commonData.achievementSystem.NewRound();

			show = false;
			XGameRuleManager.instance.Reset(true);	
		}
	}

}
