/*
 * Runs the lobby's main menu panel: OPTClick toggles a hidden group of four settings buttons,
 * syncing each to the global settings as it opens, and each toggle handler writes its button state
 * back, with state 0 meaning on. The other handlers play the click sound and open social,
 * leaderboard and offer services, and FPClick uses a one-second pause check to fall back from an
 * app link to a web page.
 */
using UnityEngine;
using System.Collections;

public class XMenuPanelControl : XLobbyPanelControlBase
{
	public UIStateToggleBtn		Music;
	public UIStateToggleBtn		Sound;
	public UIStateToggleBtn		Vibration;
	public UIStateToggleBtn		UpperCase;
	public UIButton				m_gameCenterBut;
	public UIButton				m_tapjoyBut;
	public AudioClip			m_butClick;

	private bool				_m_isOpenOPT = false;
	private bool				_m_isLeft = false;

    void Start() 
	{
		// The settings toggles start hidden and appear only after OPTClick.
		Music.Hide(true);
		Sound.Hide(true);
		Vibration.Hide(true);
		UpperCase.Hide(true);
	}

	void OnEnable()
	{
		
		if(m_gameCenterBut != null)
		{
			// Each time the panel is enabled, the game-center button is hidden and the offers
			// button shown.
			m_gameCenterBut.gameObject.SetActive(false);
		}

		if(m_tapjoyBut != null)
		{
			m_tapjoyBut.gameObject.SetActive(true);
		}
		
	}

    public void OnMusicButClick()
	{
		XMain.instance.soundEffect.PlayWithClip(m_butClick);
		// State 0 turns the setting on and any other state turns it off, the same mapping OPTClick
		// uses in reverse.
		if(Music.StateNum != 0)
		{
			XMain.instance.globalSetting.musicSound = false;
		}else
		{
			XMain.instance.globalSetting.musicSound = true;
		}
	}
	public void OnSoundButClick()
	{
		XMain.instance.soundEffect.PlayWithClip(m_butClick);
		if(Sound.StateNum != 0)
		{
			XMain.instance.globalSetting.sfxSound = false;
		}else
		{
			XMain.instance.globalSetting.sfxSound = true;
		}
	}
	public void OnVibrationButClick()
	{
		XMain.instance.soundEffect.PlayWithClip(m_butClick);
		if(Vibration.StateNum != 0)
		{
			XMain.instance.globalSetting.vibration = false;
		}else
		{
			XMain.instance.globalSetting.vibration = true;
		}
	}
	public void OnUpperButClick()
	{
		XMain.instance.soundEffect.PlayWithClip(m_butClick);
		if(UpperCase.StateNum != 0)
		{
			XMain.instance.globalSetting.upperCase = false;
		}else
		{
			XMain.instance.globalSetting.upperCase = true;
		}
	}


	public void FBClick()
	{			
		if(m_butClick != null) 
		{
			XMain.instance.soundEffect.PlayWithClip(m_butClick);
		}

		XMain.instance.LoginFacebook();
	}

	public void FPClick()
	{
		
		if(m_butClick != null) 
		{
			XMain.instance.soundEffect.PlayWithClip(m_butClick);
		}

		// If the app opens, the game leaves; if it has not left a second later, the app is taken
		// as missing and the web page opens.
		_m_isLeft = false;
		Application.OpenURL("fb://profile/000000000000000");
		// Starting the coroutine by name passes the web address as its single argument.
		StartCoroutine("OpenURLIfNotLeft", "https://www.facebook.com/ExampleGamePage");
	}

	IEnumerator OpenURLIfNotLeft(string url)
	{
		// WaitForSeconds counts scaled time, so a zero Time.timeScale would hold the fallback
		// back.
		yield return new WaitForSeconds(1.0f);
		if(!_m_isLeft)
		{
			Application.OpenURL(url);
		}
	}

	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			// Any pause marks the game as left; resuming does not clear the flag, and only FPClick
			// resets it.
			_m_isLeft = true;
		}
	}

	public void GCClick()
	{		
		if(m_butClick != null) 
		{
			XMain.instance.soundEffect.PlayWithClip(m_butClick);
		}

		if(XMain.instance.gameCenter != null)
		{
			XMain.instance.gameCenter.ShowLeaderboard();
		}
	}

	public void TapjoyClick()
	{
		if(m_butClick != null) 
		{
			XMain.instance.soundEffect.PlayWithClip(m_butClick);
		}

		if(XMain.instance.tapjoy != null)
		{
			XMain.instance.tapjoy.ShowOffer();
		}
	}

	public void OPTClick()
	{
		XMain.instance.soundEffect.PlayWithClip(m_butClick);
		// Each click flips between showing and hiding the group; the flag starts false, so the
		// first click opens it.
		_m_isOpenOPT = !_m_isOpenOPT;
					
		if(_m_isOpenOPT)
		{
			Music.Hide(false);
			Sound.Hide(false);
			Vibration.Hide(false);
			UpperCase.Hide(false);

			// Off settings show state 1 and on settings state 0, as they may have changed
			// elsewhere, such as in the pause window.
			if(XMain.instance.globalSetting.musicSound == false)
			{
				Music.SetToggleState(1);
			}else
			{
				Music.SetToggleState(0);
			}
			if(XMain.instance.globalSetting.sfxSound == false)
			{
				Sound.SetToggleState(1);
			}else
			{
				Sound.SetToggleState(0);
			}
			if(XMain.instance.globalSetting.vibration == false)
			{
				Vibration.SetToggleState(1);
			}else
			{
				Vibration.SetToggleState(0);
			}
			if(XMain.instance.globalSetting.upperCase == false)
			{
				UpperCase.SetToggleState(1);
			}else
			{
				UpperCase.SetToggleState(0);
			}
		}else
		{
			Music.Hide(true);
			Sound.Hide(true);
			Vibration.Hide(true);
			UpperCase.Hide(true);
		}
	}
}
