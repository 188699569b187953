/*
 * A popup offers three one-time coin rewards: logging in to Facebook, rating the game, and opening
 * a fan page. Each reward's claimed flag in the shared common data is set as soon as its button is
 * pressed. Coins are usually granted later, when the app resumes after leaving for the login,
 * store or page, and OnApplicationPause handles that. Show opens the panel, and OnClose runs the
 * caller's callback and dismisses the panel. The panel's transition callback then deactivates the
 * object.
 */
using UnityEngine;
using System.Collections;

public class XGiftWindow : MonoBehaviour {

	public int m_appID;

	public SpriteText       m_message;
	public SpriteText       m_purchasePrice01;
	public SpriteText       m_purchasePrice02;
	public SpriteText       m_purchasePrice03;
	public SpriteText       m_coin01;
	public SpriteText       m_coin02;
	public SpriteText       m_coin03;
	public UIButton         m_closeBut;
	public UIButton         m_buy01But;
	public UIButton         m_buy02But;
	public UIButton         m_buy03But;
	public UIPanel          m_panel;

	public AudioClip        m_popSound;
	public AudioClip        m_butClickSound;

	public AudioClip        m_onBuySound;

    /// <summary>
    /// Collects every callback passed to Show until the next OnClose runs them once and clears the
    /// list.
    /// </summary>
    private XPurchaseWindow.OnCloseDelegate _m_onCloseDelegate;

	public string m_bundleID = "com.talrolor.wagonshootout";

	/// <summary>
	/// Coin amounts granted for each reward; Awake also writes them into the three coin labels.
	/// </summary>
	public int m_LogFacebookGiftCoins = 1000;
	public int m_RantingGiftCoins = 1000;
	public int m_JointFanPageGiftCoins = 1000;

	private string _m_urlFront = "http://phobos.apple.com/WebObjects/MZStore.woa/wa/viewSoftware?id=";
	
	private string _m_urlRemine = "&mt=8";

	/// <summary>
	/// Pending-reward flags set when a button sends the player out of the app; OnApplicationPause
	/// pays each one on resume and then clears it.
	/// </summary>
	private bool _m_isOnRantingGift = false;
	private bool _m_isOnJointFanPage = false;
    private bool _m_isOnLogFacebook = false;
    /// <summary>
    /// Set when the app pauses; the fan-page coroutine reads it to tell whether the app link left
    /// the game.
    /// </summary>
    private bool _m_isLeft = false;

    /// <summary>
    /// The window is only worth showing while at least one of the three rewards is unclaimed.
    /// </summary>
    public bool isShow {
        get {
            if ( XMain.instance.commonData.isGotRating &&
                XMain.instance.commonData.isGotLogFacebook &&
                XMain.instance.commonData.isGotJointFanPage ) {
                return false;
            }
            
            return true;
        }
    }

	
	/// <summary>
	/// Callbacks accumulate with +=, so two Show calls before one OnClose run both callbacks.
	/// </summary>
	public void Show ( XPurchaseWindow.OnCloseDelegate del ) {

        gameObject.SetActive ( true );

		m_panel.BringIn();
		
		if ( del != null ) {
            _m_onCloseDelegate += del;
        }
		
		if ( m_popSound != null ) {
            XMain.instance.soundEffect.PlayWithClip ( m_popSound );
        }
		
	}
	
	public void OnClose () {
		if ( m_butClickSound != null ) {
            XMain.instance.soundEffect.PlayWithClip ( m_butClickSound );
        }
		
		if ( _m_onCloseDelegate != null ) {
            _m_onCloseDelegate ();
        }
		// Cleared after invoking so a later close does not repeat callbacks from an earlier Show.
		_m_onCloseDelegate = null;
		
		m_panel.Dismiss();
		// Deactivation waits for the dismiss transition to finish; see TransitionCompleteDelegate.
		m_panel.AddTempTransitionDelegate ( TransitionCompleteDelegate );
	}

	public void OnLogFacebookGiftCoins () {
        XMain.instance.commonData.isGotLogFacebook = true;

        // When not yet logged in, coins wait for the resume after the login flow; when already
        // logged in, they are granted at once.
        if ( ! XMain.instance.IsLoginFacebook () ) {
            XMain.instance.LoginFacebook ();

            this._m_isOnLogFacebook = true;
        } else {
			XCocosPlayPlugin.ShowAlertBox ( "Facebook", "Already Login!" );

            this.m_buy01But.controlIsEnabled = false;

            XMain.instance.commonData.coin += m_LogFacebookGiftCoins;

            if ( m_onBuySound != null ) {
                XMain.instance.soundEffect.PlayWithClip ( m_onBuySound );
            }
        }
	}

	public void OnRantingGiftCoins () {
        XMain.instance.statistics.StatRate ( true );

        XMain.instance.commonData.isGotRating = true;
		
		// The store page takes the player out of the app, and the rating coins are paid on resume.
		string url = "market://details?id=" + m_bundleID;
		Application.OpenURL ( url );

        this._m_isOnRantingGift = true;
	}

	public void OnJointFanPageGiftCoins () {
		XMain.instance.commonData.isGotJointFanPage = true;

        // Reset before opening the app link so that only a pause caused by this link counts as
        // having left.
        this._m_isLeft = false;
		Application.OpenURL ( "fb://profile/000000000000000"  );
        // The app link leaves the game when the app is there; if the game has not left a second
        // later, the web page is opened instead.
        StartCoroutine ( "OpenURLIfNotLeft", "https://www.facebook.com/ExampleFanPage" );

		this._m_isOnJointFanPage = true;
	}

	IEnumerator OpenURLIfNotLeft ( string url ) {
		yield return new WaitForSeconds ( 1f );
		if ( ! this._m_isLeft ) {
			Application.OpenURL ( url );
		}
	}

	public void OnGetFreeCoins () {
		if ( XMain.instance.tapjoy != null ) {
            XMain.instance.tapjoy.ShowOffer ();
        }
	}

	void Awake () {
		// With the format "0,0", 1000 becomes "1,000", using the current culture's group
		// separator.
		m_coin01.Text = string.Format ( "{0:0,0}", m_LogFacebookGiftCoins );
		m_coin02.Text = string.Format ( "{0:0,0}", m_RantingGiftCoins );
		m_coin03.Text = string.Format ( "{0:0,0}", m_JointFanPageGiftCoins );

		// Each button stays enabled only while its reward is unclaimed.
		if ( ! XMain.instance.commonData.isGotLogFacebook )
			m_buy01But.controlIsEnabled = true;
		else
		    m_buy01But.controlIsEnabled = false;

		if ( ! XMain.instance.commonData.isGotRating )
			m_buy02But.controlIsEnabled = true;
		else
		    m_buy02But.controlIsEnabled = false;

		if ( ! XMain.instance.commonData.isGotJointFanPage )
		    m_buy03But.controlIsEnabled = true;
		else 
		    m_buy03But.controlIsEnabled = false;
	}

	// Use this for initialization
	void Start () {
		// Hides the window at startup; Awake has already filled the labels and button states.
		gameObject.SetActive ( false );
	}

    void OnApplicationPause ( bool pause ) {
        if ( pause ) {
            this._m_isLeft = true;
        } else {
            // Each pending reward pays once, and its flag is cleared so a later resume does not
            // pay again.
            if ( this._m_isOnLogFacebook ) {
                m_buy01But.controlIsEnabled = false;

                XMain.instance.commonData.coin += m_LogFacebookGiftCoins;

                XCocosPlayPlugin.ShowAlertBox ( "Announcement", "Thank You!" );

                if ( m_onBuySound != null ) {
                    XMain.instance.soundEffect.PlayWithClip ( m_onBuySound );
                }

                this._m_isOnLogFacebook = false;
            }

            if ( this._m_isOnRantingGift ) {
                m_buy02But.controlIsEnabled = false;

                XMain.instance.commonData.coin += m_RantingGiftCoins;

                XCocosPlayPlugin.ShowAlertBox ( "Announcement", "Thank You!" );

                if ( m_onBuySound != null ) {
                    XMain.instance.soundEffect.PlayWithClip ( m_onBuySound );
                }

                this._m_isOnRantingGift = false;
            }
            
            if ( this._m_isOnJointFanPage ) {
                m_buy03But.controlIsEnabled = false;
                
                XMain.instance.commonData.coin += m_JointFanPageGiftCoins;
                
                XCocosPlayPlugin.ShowAlertBox ( "Announcement", "Thank You!" ); 
                
                if ( m_onBuySound != null ) {
                    XMain.instance.soundEffect.PlayWithClip ( m_onBuySound );
                }  
                
                this._m_isOnJointFanPage = false;
            }
        }
    }


	void TransitionCompleteDelegate ( UIPanelBase panel, EZTransition transition ) {
		// Only the dismiss transition deactivates the window; bringing it in needs no action.
		if ( transition.name == "Bring In Forward") {
			
		} else if ( transition.name == "Dismiss Forward") {
			gameObject.SetActive ( false );
		}
	}

}
