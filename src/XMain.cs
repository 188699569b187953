/*
 * Acts as the persistent root object: it survives scene loads, owns the shared game data, audio,
 * statistics and popup windows, and switches between the lobby and game scenes. Awake loads saved
 * data and starts the Facebook, Flurry and AdMob plugins. Start then plays the logo, or waits two
 * seconds, before entering the lobby, and pause or quit saves the data. Egg and buff rewards are
 * drawn by weight from XML tables under Resources, and each draw parses its table again. Facebook
 * posts keep the pending score or puzzle type and the caller's callback in fields, so a post that
 * must log in first is finished later by a one-shot session-opened handler.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// Awake reads UIManager with GetComponent, and RequireComponent makes sure that component is
/// present on the object.
/// </summary>
[RequireComponent(typeof(UIManager),typeof(AudioListener))]
public class XMain : MonoBehaviour
{
    /// <summary>
    /// Cached singleton, set in Awake or by the first lookup through instance. instanceRef reads it
    /// with no lookup, so it is null until one of those has happened.
    /// </summary>
    private static XMain _m_instance = null;
	
	/// <summary>
	/// When true, Start destroys the logo and does not switch scenes, so the scene that is already
	/// loaded stays.
	/// </summary>
	public bool m_standAlone = false;
	public float m_frameFreq = 15f;
	
	public XLoadingPanel m_LoadingPanel;
	public XPopUpWindow m_popUpWindow;
	public XPopUpWindow m_quitWindow;
	public XPurchaseWindow m_purchaseWindow;
	public XPurchaseEnergyWindow m_purchaseEnergyWindow;
	public XShowEggWindow m_showEggWindow;
	public XEggMachineWindow m_eggMachineWindow;
	public XRateWindow m_rateWindow;
	public XGiftWindow m_giftWindow;
	public XWaitingAlert m_waitingAlert;
	public int m_startPage;
	
    public XGlobalSetting m_globalSetting = new XGlobalSetting();
    private XCommonData _m_commonData = new XCommonData();
	
    //-------------------------------------------------------------
	public enum Scene
	{
		/// <summary>
		/// SwitchToScene maps Lobby to level S100 and Game to level S101.
		/// </summary>
		Lobby = 0,
		Game,
	}
	
    public static XMain instance
    {
        get
        {
            // Lookup order: first an XMain already in the scene, otherwise the Main prefab loaded
            // from Resources. On the second path nothing is instantiated, so the returned
            // component belongs to the loaded prefab asset.
            if (_m_instance == null)
            {
                XMain _ref = FindObjectOfType(typeof(XMain)) as XMain;
                if (_ref != null)
                {
                    _m_instance = _ref;
                }
                else
                {
                    GameObject prefab = Resources.Load("Main") as GameObject;
                    _m_instance = prefab.GetComponent<XMain>();
                }
            }
            return _m_instance;
        }
    }

    //-------------------------------------------------------------
    private Camera        _m_defaultCam          = null;
    private XGameCenter   _m_gameCenter          = null;
    private UIManager     _m_uiManager           = null;
    private XAudio        _m_audio               = null;
    private XAudio        _m_audioEffect         = null;
    private XLogo         _m_logo                = null;
    private XStatistics   _m_statistics          = null;

    /// <summary>
    /// This class only stores and returns the selected level and never reads it.
    /// </summary>
    private XVocCard.XVocCardData _m_selectedLevel = null;

    private XTapjoy _m_tapjoy = null;
    public XGun[] gunsRef = null;
    public XGrenade grenadeRef = null;
    

    //-------------------------------------------------------------
    public static XMain instanceRef
    {
        get { return _m_instance;}
    }

    public XGameCenter gameCenter
    {
        get { return _m_gameCenter; }
    }

    //-------------------------------------------------------------
    public XVocCard.XVocCardData selectedLevel
    {
        get { return _m_selectedLevel; }
        set { _m_selectedLevel = value; }
    }

    public XAudio sound
    {
        get { return _m_audio; }
    }

    public XAudio soundEffect
    {
        get { return _m_audioEffect; }
    }

    public XCommonData commonData
    {
        get { return _m_commonData; }
    }

    public XStatistics statistics
    {
        get { return _m_statistics; }
    }

    public XGlobalSetting globalSetting
    {
        get { return m_globalSetting; }
    }

    //-------------------------------------------------------------
    public void SwitchMainGUICamera(Camera cam,LayerMask mask)
    {
        // A non-null camera replaces the camera at index 0 of the UI manager and takes raycasts
        // with the given mask. A null camera puts back the child camera found in Awake, registered
        // with mask 0.
        if (cam != null)
        {
            _m_uiManager.rayCamera = cam;
            _m_uiManager.RemoveCamera(0);
            _m_uiManager.AddCamera(cam, mask ,float.PositiveInfinity, 0);
            _m_uiManager.rayCamera = cam;
        }
        else // switch to default
        {
            _m_uiManager.RemoveCamera(0);
            _m_uiManager.AddCamera(_m_defaultCam, 0, float.PositiveInfinity, 0);
            _m_uiManager.rayCamera = _m_defaultCam;
        }
    }

    //-------------------------------------------------------------
    public void ChangeToGameScene()
    {
        // The panel is given its finish callback before the level load starts, so
        // OnChangeToGameSceneCallback starts the cut scene once the panel reports that loading is
        // done.
        m_LoadingPanel.Show(new LoadingFinishDel(OnChangeToGameSceneCallback), false);
        SwitchToScene(Scene.Game);
    }

    //-------------------------------------------------------------
    public void ChangeToLobbyScene()
    {
        // The return to the lobby ends in OnChangeToLobbyCallback, and that callback is what ticks
        // the rate prompt's counter.
        m_LoadingPanel.Show(new LoadingFinishDel(OnChangeToLobbyCallback), true);
        SwitchToScene(Scene.Lobby);
    }

    //-------------------------------------------------------------
    public void SwitchToScene(Scene scene)
    {
        switch (scene)
        {
            case Scene.Lobby:
                // In the lobby the music resumes, and a smart banner is created at top center when
                // the global setting allows ads. The game branch stops the music and creates no
                // banner.
                Application.LoadLevel("S100");

                if (_m_audio != null)
                {
                    _m_audio.Play();
                }
				
				if (instance.globalSetting.showAd)
				{
					AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopCenter);
				}
                break;

            case Scene.Game:
                Application.LoadLevel("S101");

                if (_m_audio != null)
                {
                    _m_audio.Stop();
                }
                break;
        }
    }

    //-------------------------------------------------------------

    /// <summary>
    /// Asks for a rating until the player rated or refused; after "remind me later" the next
    /// m_reAskTimeCount calls pass without asking.
    /// </summary>
    public void ShowRateWindow()
    {
        // rateData is changed in place, so the decremented count is kept only if commonData is
        // saved later, as pause and quit do. For example, with a count of 2 the first two calls
        // return early and the third call shows the window.
        XRateData rateData = commonData.rateData;
        if (rateData.m_isRate)
        {
            return;
        }
        if (rateData.m_reAskTimeCount > 0)
        {
            rateData.m_reAskTimeCount--;
            return;
        }
        m_rateWindow.show();
    }

	public delegate void OnPostScoreToFacebookFinishedDel();
	
	/// <summary>
	/// Pending post state. The two Post methods store their value here so that the send can still
	/// read it after a login finishes later.
	/// </summary>
	private float _m_scoreReadyForPosting = 0;
	private int _m_puzzleTypeIndex = 0;
	
	private OnPostScoreToFacebookFinishedDel _m_onPostScoreToFacebookFinished = null;
	public delegate void OnPostPuzzleAchieveToFacebookFinishedDel();
	private OnPostPuzzleAchieveToFacebookFinishedDel _m_onPostPuzzleAchieveToFacebookFinishedDel = null;
	
	//-------------------------------------------------------------
	/// <summary>
	/// Loads the egg info table.
	/// </summary>
	/// <returns>
	/// The egg info table.
	/// </returns>
	public Dictionary<int, XEggItem> LoadEggInfoTable()
	{
		// Each element named item becomes one entry keyed by its ID attribute. Other elements,
		// such as the root, are skipped, and unknown attributes are ignored. An item with no ID
		// gets key 0, and a repeated ID makes Dictionary.Add throw.
		Dictionary<int, XEggItem> _table = new Dictionary<int, XEggItem>();
		
        TextAsset eggInfoTable = Resources.Load(XResourcePaths.m_Table + "EggInfo") as TextAsset;
        XmlReader reader = XmlReader.Create(new StringReader(eggInfoTable.text));
        while (reader.Read())
        {
            XmlNodeType nType = reader.NodeType;
			if (nType == XmlNodeType.Element)
			{
				if (reader.Name == "item")
        		{
        		    XEggItem eggItem = new XEggItem();
					// MoveToNextAttribute steps through the current element's attributes, and the
					// outer Read then moves on past the element.
					while (reader.MoveToNextAttribute()) // Read the attributes.
            		{
						if (reader.Name == "ID")
						{
							eggItem.m_id = Convert.ToInt32(reader.Value); 
						}
						else if (reader.Name == "Probability")
						{
							// Probability is parsed with the invariant culture, so a value like
							// 0.5 reads the same under any device locale. The integer fields use
							// the default Convert.
							eggItem.m_probability = Convert.ToSingle(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
						}
						else if (reader.Name == "Name")
						{
							eggItem.m_name = reader.Value;
						}
						else if (reader.Name == "Desc")
						{
							eggItem.m_desc = reader.Value;
						}
						else if (reader.Name == "Ranking")
						{
							eggItem.m_ranking = Convert.ToInt32(reader.Value);
						}
            		}
					
					_table.Add(eggItem.m_id, eggItem);
        		}
			}
        }
		
        return _table;
	}
	
	//-------------------------------------------------------------
	/// <summary>
	/// Loads the buff info table.
	/// </summary>
	/// <returns>
	/// The buff info table.
	/// </returns>
	public Dictionary<int, XBuffItem> LoadBuffInfoTable()
	{
		// Parses the same way as LoadEggInfoTable, except that there is no Ranking attribute.
		Dictionary<int, XBuffItem> _table = new Dictionary<int, XBuffItem>();
		
        TextAsset buffInfoTable = Resources.Load(XResourcePaths.m_Table + "BuffInfo") as TextAsset;
        XmlReader reader = XmlReader.Create(new StringReader(buffInfoTable.text));
        while (reader.Read())
        {
            XmlNodeType nType = reader.NodeType;
			if (nType == XmlNodeType.Element)
			{
				if (reader.Name == "item")
        		{
        		    XBuffItem buffItem = new XBuffItem();
					while (reader.MoveToNextAttribute()) // Read the attributes.
            		{
						if (reader.Name == "ID")
						{
							buffItem.m_id = Convert.ToInt32(reader.Value); 
						}
						else if (reader.Name == "Probability")
						{
							buffItem.m_probability = Convert.ToSingle(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
						}
						else if (reader.Name == "Name")
						{
							buffItem.m_name = reader.Value;
						}
						else if (reader.Name == "Desc")
						{
							buffItem.m_desc = reader.Value;
						}
            		}
					
					_table.Add(buffItem.m_id, buffItem);
        		}
			}
        }
		
        return _table;
	}
	
	//-------------------------------------------------------------
	/// <summary>
	/// Gens the egg.
	/// </summary>
	/// <returns>
	/// The egg.
	/// </returns>
	public XEgg GenEgg()
	{
		// The table is loaded and parsed again on every call.
		Dictionary<int, XEggItem> eggTable = LoadEggInfoTable();
		
		// Total.
		float _total = 0;
		foreach (XEggItem item in eggTable.Values)
		{
			_total += item.m_probability;
		}
		
		// A whole number in [1, total]; the slices meet, so it falls in exactly one of them.
		float _rand = UnityEngine.Random.Range(1, (int)_total + 1);
		
		float _pre = 0;
		float _up  = 0;
		foreach (XEggItem item in eggTable.Values)
		{
			// Example: weights 10 and 30 give a total of 40, and the items own (0,10] and (10,40];
			// weights 10.5 and 29.5 own (0,10.5] and (10.5,40].
			_pre = _up;
			_up += item.m_probability;
			
			if ((_rand > _pre) && (_rand <= _up))
			{
				Debug.Log(XResourcePaths.m_EggIcon + item.m_name);
				// The prefab path is the egg icon folder plus the item's Name attribute.
				GameObject egg = Instantiate(Resources.Load(XResourcePaths.m_EggIcon + item.m_name)) as GameObject;
				if (egg != null)
				{
					// Get Egg.
					XEgg curEgg = egg.GetComponent<XEgg>();
					// The drawn table row is attached to the new egg and handed to the caller;
					// this class keeps no reference to it.
					curEgg.m_data = item;
					
					return curEgg;
				}
			}
		}
		
		// Reached when no slice matches. For example, an empty table gives a total of 0 and a draw
		// of 1, which falls in no slice.
		return null;
	}
	
	//-------------------------------------------------------------
	/// <summary>
	/// Gens the buff.
	/// </summary>
	/// <returns>
	/// The buff.
	/// </returns>
	public XBuff GenBuff()
	{
		Dictionary<int, XBuffItem> buffTable = LoadBuffInfoTable();
		
		// Total.
		float _total = 0;
		foreach (XBuffItem item in buffTable.Values)
		{
			_total += item.m_probability;
		}
		
		// Uses the same weighted draw as GenEgg: a whole number from 1 to the truncated total,
		// matched against each item's slice.
		float _rand = UnityEngine.Random.Range(1, (int)_total + 1);
		
		float _pre = 0;
		float _up  = 0;
		foreach (XBuffItem item in buffTable.Values)
		{
			_pre = _up;
			_up += item.m_probability;
			
			if ((_rand > _pre) && (_rand <= _up))
			{
				// Only one buff exists at a time. Once a slice matches, the previous buff's object
				// is destroyed before the new one is made.
				if (commonData.currentBuff != null)
				{
					Destroy(commonData.currentBuff.gameObject);
				}
				
				GameObject buff = Instantiate(Resources.Load(XResourcePaths.m_Buff + item.m_name)) as GameObject;
				if (buff != null)
				{
					// The buff is parented under this object, which is kept across scene loads, so
					// the buff stays alive when the scene changes.
					buff.transform.parent = transform;
					
					// Get Buff.
					XBuff curBuff    = buff.GetComponent<XBuff>();
					curBuff.m_data   = item;
					commonData.currentBuff = curBuff;
					
					return curBuff;
				}
			}
		}
		
		return null;
	}
	
	//-------------------------------------------------------------
	private void LoginFacebookSuccessCallback()
	{
		// Fires on the session-opened event that LoginFacebook subscribes to. It records the login
		// for statistics and achievements, then unsubscribes itself so a later session does not
		// run it again.
		statistics.StatFacebookState(XStatistics.FacebookState.LogIn);
		commonData.achievementSystem.LoginFacebook();
		ShowSuccessLoginFacebook();
		
		FacebookManager.sessionOpenedEvent -= LoginFacebookSuccessCallback;
	}
	
	//-------------------------------------------------------------
	public bool IsLoginFacebook()
	{
		return FacebookAndroid.isSessionValid();
	}
	
	//-------------------------------------------------------------
	public void LoginFacebook()
	{
        if (!IsLoginFacebook())
		{
			FacebookAndroid.login();
			// The subscription is added after login() is called; the handler removes itself once
			// it has run, and one left by a login given up is taken off first.
			FacebookManager.sessionOpenedEvent -= LoginFacebookSuccessCallback;
			FacebookManager.sessionOpenedEvent += LoginFacebookSuccessCallback;
		}
        else
		{
            // When already logged in, the success alert shows at once, without the statistics and
            // achievement calls that the login handler makes.
            ShowSuccessLoginFacebook();
		}
	}
	
	//-------------------------------------------------------------
	private void ShowSuccessLoginFacebook()
	{
		XCocosPlayPlugin.ShowAlertBox("Facebook", "Login Successfuly!");
	}
	
	//-------------------------------------------------------------
	private void LoginAndSendScoreToFacebookCallback()
	{
		// Login-then-post handler: after recording the login it sends the score stored by
		// PostScoreToFacebook, then unsubscribes itself.
		statistics.StatFacebookState(XStatistics.FacebookState.LogIn);
		commonData.achievementSystem.LoginFacebook();
		SendScoreToFacebook();
		FacebookManager.sessionOpenedEvent -= LoginAndSendScoreToFacebookCallback;
	}
	
	//-------------------------------------------------------------
	private void LoginAndSendPuzzleArchieveToFacebookCallback()
	{
		// Same as the score handler, but it sends the puzzle type stored by
		// PostPuzzleAchieveToFacebook.
		statistics.StatFacebookState(XStatistics.FacebookState.LogIn);
		commonData.achievementSystem.LoginFacebook();
		SendPuzzleArchieveToFacebook();
		FacebookManager.sessionOpenedEvent -= LoginAndSendPuzzleArchieveToFacebookCallback;
	}
	
	//-------------------------------------------------------------
	public void PostScoreToFacebook(float score, OnPostScoreToFacebookFinishedDel del)
	{
		_m_scoreReadyForPosting = score;
		// The score and the caller are overwritten by each call, so only the latest value is
		// posted and only its caller told; a login given up leaves no handler to fire twice.
		if (del != null)
			_m_onPostScoreToFacebookFinished = del;
		
        // A null del keeps any callback still pending from an earlier call.
        if (!IsLoginFacebook())
		{
			FacebookAndroid.login();
			FacebookManager.sessionOpenedEvent -= LoginAndSendScoreToFacebookCallback;
			FacebookManager.sessionOpenedEvent += LoginAndSendScoreToFacebookCallback;
		}
        else
		{
			SendScoreToFacebook();
		}
	}
	
	//-------------------------------------------------------------
	public void PostPuzzleAchieveToFacebook(XPuzzleAchievement.PuzzleType type, OnPostPuzzleAchieveToFacebookFinishedDel del)
	{
		// The type is kept as an int index into globalSetting.m_puzzleAchieveImgURL, which
		// SendPuzzleArchieveToFacebook reads.
		_m_puzzleTypeIndex = (int)type;
		if (del != null)
			_m_onPostPuzzleAchieveToFacebookFinishedDel = del;
		
        if (!IsLoginFacebook())
		{
			FacebookAndroid.login();
			FacebookManager.sessionOpenedEvent -= LoginAndSendPuzzleArchieveToFacebookCallback;
			FacebookManager.sessionOpenedEvent += LoginAndSendPuzzleArchieveToFacebookCallback;
		}
        else
		{
			SendPuzzleArchieveToFacebook();
		}
	}
	
	//-------------------------------------------------------------
    private void SendScoreToFacebook()
    {
        string message = string.Empty;
        // F2 rounds to two decimals; for example, a score of 123.456 becomes 123.46.
        message += "I got SCORE: " + _m_scoreReadyForPosting.ToString("F2") + "Mile at Wagon Shootout.\n";
        message += "Who can BEAT me?\n";

        // The ranking line is added only when there is a game-center object and a ranking above 0.
        // An empty name falls back to first-person wording.
        if (gameCenter != null && gameCenter.ranking > 0)
        {
            string playerName = gameCenter.name;
            if (playerName != string.Empty)
            {
                message += "\n( " + playerName + "'s Typing Speed Ranking in the world: No." +
                    gameCenter.ranking.ToString() + " )";
            }
            else
            {
                message += "\n( My Typing Speed Ranking in the world: No." + gameCenter.ranking.ToString() + " )";
            }
        }

        Facebook.instance.postMessageWithLinkAndLinkToImage( 
		    message, "http://wagon-shootout.example/", "Wagon Shootout", 
            globalSetting.m_scorePostImgURL, "The Faster you TYPE, The Faster we Shoot!", null );

        // The statistics call, the achievement share and the caller's callback all run right after
        // the post call returns. The callback is then cleared, so a later post without its own
        // callback does not call it again.
        statistics.StatFacebookState(XStatistics.FacebookState.PostScore);
        commonData.achievementSystem.ShareGame();
		
		// Call back to system.
		if (_m_onPostScoreToFacebookFinished != null)
			_m_onPostScoreToFacebookFinished();
		_m_onPostScoreToFacebookFinished = null;
		
		XCocosPlayPlugin.ShowAlertBox("Announcement", "Score was posted!");
    }

    //-------------------------------------------------------------
    private void SendPuzzleArchieveToFacebook()
    {
        string message = "Yes, I made it!!\n";
        // A type index past the table's end is named by the type itself.
        string achieveName = ((XPuzzleAchievement.PuzzleType)_m_puzzleTypeIndex).ToString();
        // Example: with three entries in m_puzzleAchieveImgURL, index 4 uses the enum name
        // ZombirChickenPuzlle for the text and, further down, the score image URL for the picture.
        if (_m_puzzleTypeIndex < globalSetting.m_puzzleAchieveImgURL.Length)
            achieveName = globalSetting.m_puzzleAchieveImgURL[_m_puzzleTypeIndex].m_name;
        message += "I reached \"" + achieveName + " Achievements\" at Wagon Shootout.";
		
		string imgUrl = string.Empty;
		if (_m_puzzleTypeIndex < globalSetting.m_puzzleAchieveImgURL.Length)
			imgUrl = globalSetting.m_puzzleAchieveImgURL[_m_puzzleTypeIndex].m_url;
		else
            imgUrl = globalSetting.m_scorePostImgURL;
		
        Facebook.instance.postMessageWithLinkAndLinkToImage( 
            message, "http://wagon-shootout.example/", "Wagon Shootout", 
			imgUrl, "TYPE it with SPEED, outlaw's STYLE", null );

        statistics.StatFacebookState(XStatistics.FacebookState.PostScore);
        commonData.achievementSystem.ShareGame();
		
		// Call back to system.
		if (_m_onPostPuzzleAchieveToFacebookFinishedDel != null)
			_m_onPostPuzzleAchieveToFacebookFinishedDel();
		_m_onPostPuzzleAchieveToFacebookFinishedDel = null;
		
		XCocosPlayPlugin.ShowAlertBox("Announcement", "Archieve was posted!");
    }

    //-------------------------------------------------------------
    public XTapjoy tapjoy
    {
        get { return _m_tapjoy; }
    }

    //-------------------------------------------------------------
    protected void Awake()
    {
        // Keeps this object and its children, including a buff made by GenBuff, alive through
        // every LoadLevel in SwitchToScene.
        DontDestroyOnLoad(this);

        _m_instance = this;
        _m_uiManager = GetComponent<UIManager>();

        // The child camera is found and deactivated here; SwitchMainGUICamera(null) registers it
        // with the UI manager again.
        _m_defaultCam = GetComponentInChildren<Camera>();
        if (_m_defaultCam != null)
        {
            _m_defaultCam.gameObject.active = false;
        }

        // Saved data is loaded before the achievement listener is added and before Start calls
        // initial.
        _m_commonData.Load();
        _m_commonData.achievementSystem.AddAchievementCompletedListener(OnAchievementCompleted);

        // audio
        _m_audio = GetComponent<XAudio>();
        _m_statistics = GetComponent<XStatistics>();
        _m_tapjoy = GetComponent<XTapjoy>();
        // _m_audio first takes whichever XAudio GetComponent returns, and this loop then picks the
        // components named Music and SoundEffect. Without a Music component, that first XAudio
        // stays the music player.
        XAudio[] audios = GetComponents<XAudio>();
        foreach(XAudio a in audios)
        {
            if (a.m_name == "Music")
            {
                _m_audio = a;
            }
            else if (a.m_name == "SoundEffect")
            {
                _m_audioEffect = a;
            }
        }

        _m_logo = GetComponentInChildren<XLogo>();

        //Initial Plugin
        FacebookAndroid.init();
	    // The same Flurry key is used here and when a session restarts after a pause.
	    FlurryAndroid.onStartSession(m_globalSetting.m_flurryAndroidKey, false, false);
        AdMobAndroid.init(m_globalSetting.m_adMobAndroidID);
    }

    //-------------------------------------------------------------
    protected void Start()
    {
        _m_commonData.initial();
		
		// When the logo ends, its callback enters the lobby. Without a logo, the coroutine waits
		// two seconds and then does the same.
		if (!m_standAlone)
		{
            if (_m_logo != null)
            {
                _m_logo.Play(new XLogo.TheEnd(LogoIsTheEnd));
            }
            else
            {
                StartCoroutine(ChangeToLobby());
            }
		}
        else
        {
            Destroy(_m_logo.gameObject);
        }

        Application.targetFrameRate = 60;

    }

    //-------------------------------------------------------------
    protected void OnApplicationPause(bool pause)
    {
	    // Pausing saves the data and ends the analytics session. Resuming only starts a new
	    // session; nothing is reloaded.
	    if (pause)
	    {
		    _m_commonData.Save();
            FlurryAndroid.onEndSession();
	    }
	    else
	    {
		    FlurryAndroid.onStartSession(m_globalSetting.m_flurryAndroidKey, false, false);
	    }
    }

    //-------------------------------------------------------------
    protected void OnApplicationQuit()
    {
	    // Quitting repeats the save and session end that pausing does.
	    _m_commonData.Save();
        FlurryAndroid.onEndSession();
    }

    //-------------------------------------------------------------
    void LogoIsTheEnd()
    {
        SwitchToScene(Scene.Lobby);
    }

    //-------------------------------------------------------------
    IEnumerator ChangeToLobby()
    {
        yield return new WaitForSeconds(2f);
        SwitchToScene(Scene.Lobby);
    }

    //-------------------------------------------------------------
    void OnAchievementCompleted(XAchievementSystem.AchievementInfo info)
    {
        // IsFinished tells an achievement completed before, such as a later new best score,
        // whose reward was paid then.
        if (!info.IsFinished)
        {
            // The coins go into the shared data and reach storage at the next save on pause or
            // quit.
            _m_commonData.coin += info.RewardGold;
        }
    }

    //-------------------------------------------------------------
    void OnChangeToGameSceneCallback()
    {
        // Runs once the game scene's loading panel finishes, and hands control to the game rule
        // manager's cut scene.
        XGameRuleManager.instance.PlayWithCutScene();
    }

    //-------------------------------------------------------------
    void OnChangeToLobbyCallback()
    {
        // Runs after each return to the lobby, so each return counts as one call against the rate
        // prompt's re-ask count.
        ShowRateWindow();
    }
}
