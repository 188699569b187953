/*
 * Holds serializable game settings: service keys, an ad switch, energy limits, image addresses and
 * four user toggles. The music and sound-effect setters also push their state into XAudio's static
 * volumes, 1 when on and 0 when off.
 */
using UnityEngine;


[System.Serializable]
public class XGlobalSetting
{
	[System.Serializable]
	public class XPuzzleArchieveImgURL
	{
		public System.String	m_name = System.String.Empty;
		public	System.String	m_url	= System.String.Empty;
	}

	public	System.String				m_flurryKey = System.String.Empty;
	public	System.String				m_flurryAndroidKey = System.String.Empty;
	public	System.String				m_adMobID = System.String.Empty;
	public	System.String				m_adMobAndroidID = System.String.Empty;
	public	System.Boolean				m_showAd = false;

	/// <summary>
	/// Defaults give a charging time of 40 minutes and an energy cap of 5.
	/// </summary>
	public float					m_energyChargingTimeInMins = 40;
	public int						m_energyMax	= 5;


	public XPuzzleArchieveImgURL[]	m_puzzleAchieveImgURL;


	public	System.String			m_scorePostImgURL = "https://images.example/WagonShootout/ws_icon_512.png";




	/// <summary>
	/// Unity serializes only public or [SerializeField] fields, so these toggles are not stored
	/// with the inspector data and start out true. Assigning a field directly skips the XAudio
	/// update that the matching property performs.
	/// </summary>
	private	System.Boolean			m_musicSound = true;
	private	System.Boolean			m_sfxSound = true;
	private	System.Boolean			m_vibration = true;
	private	System.Boolean			m_upperCase = true;


	public	System.Boolean			showAd
	{
		get
		{
			return m_showAd;
		}
		set
		{
			m_showAd = value;
		}
	}

	public System.Boolean musicSound
	{
		get
		{
			return m_musicSound;
		}
		set
		{
			m_musicSound = value;

			if (m_musicSound)
			{
				XAudio.m_g_backgroundSourceVolume = 1.0f;
			}
			else
			{
				XAudio.m_g_backgroundSourceVolume = 0.0f;
			}
		}
	}

	public System.Boolean sfxSound
	{
		get
		{
			return m_sfxSound;
		}
		set
		{
			m_sfxSound = value;

			if (m_sfxSound)
			{
				XAudio.m_g_sfxSourceVolume = XAudio.m_g_ambientSourceVolume = 1.0f;
			}
			else
			{
				XAudio.m_g_sfxSourceVolume = XAudio.m_g_ambientSourceVolume = 0.0f;
			}
		}
	}

	public System.Boolean vibration
	{
		get
		{
			return m_vibration;
		}
		set
		{
			m_vibration = value;
		}
	}

	public System.Boolean upperCase
	{
		get
		{
			return m_upperCase;
		}
		set
		{
			m_upperCase = value;
		}
	}
}
