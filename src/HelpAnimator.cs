/*
 * Drives a demo figure for weapon help screens. Start instantiates one gun prefab per weapon type
 * 0 to 4 into _m_weapons and disables each gun's own component, so the guns only supply sounds and
 * hit effects. Setting weaponType plays the clip named after the type, and the other public
 * methods play run, death, reload and hit feedback or rewrite the question label. OnHit shows the
 * chosen gun's hit effect under this figure, plays its fire sound, then passes the hit index to
 * ChangeQuestion, which colours the hit part of the text red.
 */
using UnityEngine;

public class HelpAnimator : MonoBehaviour {
	/// <summary>
	/// Five slots indexed by (int)XGun.Type; Start overwrites each of them.
	/// </summary>
	public GameObject[] _m_weapons = new GameObject[5];
	public GameObject EagleEye;
	XGun.Type _m_wtype;
	XAnimController _m_animCtrl;
	/// <summary>
	/// The text behind the question label. It is built by ChangeQuestion with an index of zero or
	/// less, which must come before any positive index.
	/// </summary>
	string _m_text;
	SpriteText _m_question;
	
	string TestString = "Hello";
	
	void Start() {
		_m_animCtrl = GetComponent<XAnimController>();
		_m_question = GetComponentInChildren<SpriteText>();
		for(int i = 0; i < 5; i ++) {
			XGun.Type gType = (XGun.Type)i;
			
			// The resource path is the gun folder followed by the enum value's name.
			_m_weapons[i] = Instantiate( Resources.Load(XResourcePaths.m_Gun+gType.ToString()) ) as GameObject;
			// Only the gun's sounds and hit effects are borrowed; its Update would ask the game's
			// rule manager for the player, which the lobby has not.
			_m_weapons[i].GetComponent<XGun>().enabled = false;
		}
	}
	
	void Update() {
	}
	
	public XGun.Type weaponType {
		get {
			return _m_wtype;
		}
		
		set {
			_m_wtype = value;
			
			// Plays the clip whose name matches the enum value exactly, so the Animation component
			// needs one clip per type.
			GetComponent<Animation>().Play(_m_wtype.ToString());
		}
	}
	
	public void Stop() {
		GetComponent<Animation>().Stop();
	}
	
	public void EndEagleEye() {
		EagleEye.GetComponent<EagleEyeHelper>().RestoreAmbient();
	}
	public void PlayEagleEye() {
		EagleEye.SetActiveRecursively(true);
		EagleEye.GetComponent<EagleEyeHelper>().Play();
	}
	
	public void Death() {
		_m_animCtrl.PlayAnim(XAnimController.Anim.Death);
	}
	
	public void Run() {
		_m_animCtrl.PlayAnim(XAnimController.Anim.Run);
	}
	
	public void Reload() {
		// EagleEye reuses the weapon in slot 0 for its sound; other types use their own slot, as
		// OnHit does.
		if(_m_wtype != XGun.Type.EagleEye)
		    _m_weapons[(int)_m_wtype].GetComponent<XAudio>().PlayWithIndex((int)XGun.Sound.Loaded);
		else
			_m_weapons[(int)XGun.Type.Revolver].GetComponent<XAudio>().PlayWithIndex((int)XGun.Sound.Loaded);
	}
	
	/// <summary>
	/// Puts back the raw test string, with no colour tags.
	/// </summary>
	public void RestoreQuestion() {
		_m_question.Text = TestString;
	}
	
	public void ChangeQuestion(int Hitidx) {
		// A positive index splits _m_text at that point: with _m_text "Hello" and Hitidx 2, the
		// label shows "He" in red followed by "llo" in white. An index greater than the text's
		// length throws.
		if(Hitidx>0) {
			string hitPart = _m_text.Substring(0, Hitidx);
			string restPart = _m_text.Substring(Hitidx, _m_text.Length-Hitidx);
			
			_m_question.Text = "[#ff0000]"+hitPart +"[#ffffff]"+restPart;
		} else {
			//generate _m_text
			switch(_m_wtype) {
			case XGun.Type.EagleEye:
			case XGun.Type.SniperRifle:
				_m_text = string.Empty + TestString[0];
				break;
			case XGun.Type.MachineGun:
				string repeated = string.Empty;
				for(int i = 0; i < TestString.Length; i ++) {
					repeated += TestString[0];
				}
				_m_text = repeated;
				break;
			default:
				_m_text = TestString;
				break;
			}
			
			_m_question.Text = "[#ffffff]"+_m_text;
		}
	}
	
	public void OnHit(int Hitidx) {
		// The red flash plays first, for every weapon type, even those without a case below.
		_m_animCtrl.Flashing(new Color(1,0,0), 0.2f);
		
		switch(_m_wtype) {
		case XGun.Type.Rifle: 
			XSFX sfx = _m_weapons[(int)_m_wtype].GetComponent<XRifle>().GetHitSFX();
			if(sfx != null) {
				// Each hit effect is re-parented to this figure at local (0, 10, -10), its first
				// child particle system gets start size 40, and it plays with no death callback.
				sfx.transform.parent = gameObject.transform;
				sfx.transform.localPosition = new Vector3(0, 10, -10);
				sfx.GetComponentInChildren<ParticleSystem>().startSize = 40;
				sfx.Play(null);
			}
			break;
		case XGun.Type.Shotgun: 
			sfx = _m_weapons[(int)_m_wtype].GetComponent<XShotgun>().GetHitSFX();
			if(sfx != null) {
				sfx.transform.parent = gameObject.transform;
				sfx.transform.localPosition = new Vector3(0, 10, -10);
				sfx.GetComponentInChildren<ParticleSystem>().startSize = 40;
				sfx.Play(null);
			}
			break;
		case XGun.Type.SniperRifle:
			sfx = _m_weapons[(int)_m_wtype].GetComponent<XSniperRifle>().GetHitSFX();
			if(sfx != null) {
				sfx.transform.parent = gameObject.transform;
				sfx.transform.localPosition = new Vector3(0, 10, -10);
				sfx.GetComponentInChildren<ParticleSystem>().startSize = 40;
				sfx.Play(null);
			}
			break;
		case XGun.Type.MachineGun:
			sfx = _m_weapons[(int)_m_wtype].GetComponent<XMachineGun>().GetHitSFX();
			if(sfx != null) {
				sfx.transform.parent = gameObject.transform;
				sfx.transform.localPosition = new Vector3(0, 10, -10);
				sfx.GetComponentInChildren<ParticleSystem>().startSize = 40;
				sfx.Play(null);
			}
			break;
		case XGun.Type.Revolver:
		case XGun.Type.EagleEye:
			// The revolver's hit effect, from slot 0; EagleEye has no gun of its own and borrows it.
			sfx = _m_weapons[(int)XGun.Type.Revolver].GetComponent<XRevolver>().GetHitSFX();
			if(sfx != null) {
				sfx.transform.parent = gameObject.transform;
				sfx.transform.localPosition = new Vector3(0, 10, -10);
				sfx.GetComponentInChildren<ParticleSystem>().startSize = 40;
				sfx.Play(null);
			}
			break;
		}
		
		// The fire sound follows the same slot rule as Reload.
		if(_m_wtype != XGun.Type.EagleEye)
		    _m_weapons[(int)_m_wtype].GetComponent<XAudio>().PlayWithIndex((int)XGun.Sound.Fire1);
		else
			_m_weapons[(int)XGun.Type.Revolver].GetComponent<XAudio>().PlayWithIndex((int)XGun.Sound.Fire1);
		// Hitidx is passed on unchanged, so OnHit(0) resets the label instead of marking it.
		ChangeQuestion(Hitidx);
	}
}
