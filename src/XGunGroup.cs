/*
 * Drives the weapon-selection panel: radio buttons under this object, each named after an
 * XGun.Type value, plus one animator per gun. Every lookup matches a button by comparing its
 * GameObject name with type.ToString(). EquipWeapon, UnEquipWeapon and SyncNumOfClip decide which
 * buttons can be pressed. Selected hands the current gun over between animators and then notifies
 * listeners. The lock methods use the list of equipped buttons to freeze or restore every choice
 * except the selected one.
 */
using UnityEngine;

/// <summary>
/// Be controlled by Input Manager.
/// </summary>
public class XGunGroup : MonoBehaviour
{
    public XGunAnimator m_Revolver;
    public XGunAnimator m_Rifle;
    public XGunAnimator m_Shotgun;
    public XGunAnimator m_SniperRifle;
    public XGunAnimator m_MachineGun;
    public XGunAnimator m_EagleEye;
    public AudioClip m_switchSound;

	/// <summary>
	/// Invoked at the end of Selected with the type just chosen, whether or not an animator was
	/// found for it.
	/// </summary>
	public delegate void OnGunSelectedDelegate (XGun.Type type);
	private OnGunSelectedDelegate _m_onGunSelectedDelegate = null;

    private XGunAnimator _m_curGun = null;
    public XGunAnimator curGun { get { return _m_curGun; }}

    private UIRadioBtn[] _m_radioButs = null;

    public float m_switchWeaponSpeed = 15f;

    /// <summary>
    /// Write-only; the value goes straight to the eagle-eye UI and nothing is kept here.
    /// </summary>
    public float eagleEyeEnarge
    {
        set
        {
            XGameRuleManager.instance.gui.eagleEyeUI.energyValue = value;
        }
    }

	/// <summary>
	/// Set replaces every subscriber, while Add and Remove combine with the existing chain.
	/// </summary>
	public void SetOnGunSelectedDelegate (OnGunSelectedDelegate del) {
		_m_onGunSelectedDelegate = del;
	}
	
	public void AddOnGunSelectedDelegate (OnGunSelectedDelegate del) {
		_m_onGunSelectedDelegate += del;
	}
	
	public void RemoveOnGunSelectedDelegate (OnGunSelectedDelegate del) {
		_m_onGunSelectedDelegate -= del;
	}

    /// <summary>
    /// Each of these button callbacks sends a fixed type through SwitchWeapon; EagleEye has no such
    /// method here.
    /// </summary>
    public void SwitchRevolver()
    {
        SwitchWeapon(XGun.Type.Revolver);
    }

    public void SwitchRifle()
    {
        SwitchWeapon(XGun.Type.Rifle);
    }

    public void SwitchSniperRifle()
    {
        SwitchWeapon(XGun.Type.SniperRifle);
    }

    public void SwitchShotgun()
    {
        SwitchWeapon(XGun.Type.Shotgun);
    }

    public void SwitchMachineGun()
    {
        SwitchWeapon(XGun.Type.MachineGun);
    }

    protected void Awake()
    {
        // Every button starts disabled; EquipWeapon and SyncNumOfClip enable them later.
        _m_radioButs = GetComponentsInChildren<UIRadioBtn>();
        foreach (UIRadioBtn but in _m_radioButs)
        {
            but.controlIsEnabled = false;
        }

        if (m_Revolver != null)
            m_Revolver.Hide(true);
        if (m_Rifle != null)
            m_Rifle.Hide(true);
        if (m_Shotgun != null)
            m_Shotgun.Hide(true);
        if (m_SniperRifle != null)
            m_SniperRifle.Hide(true);
        if (m_MachineGun != null)
            m_MachineGun.Hide(true);

        // The machine gun becomes current while still hidden, so the first Selected call deselects
        // it before selecting the new gun.
        _m_curGun = m_MachineGun;
    }

    /// <summary>
    /// Only the Revolver button is enabled at once; other equipped buttons stay disabled until
    /// SyncNumOfClip reports a nonzero clip. The button joins the equipped list that LockSelected
    /// and UnLockSelected walk.
    /// </summary>
    public void EquipWeapon(XGun.Type type)
    {
        foreach (UIRadioBtn but in _m_radioButs)
        {
            if (but.name == type.ToString())
            {
                if (type == XGun.Type.Revolver)
                {
                    but.controlIsEnabled = true;
                }
                _m_radioButsEquiped.Add(but);
                break;
            }
        }
    }

    /// <summary>
    /// Disables the button and drops it from the equipped list, so the lock methods no longer touch
    /// it.
    /// </summary>
    public void UnEquipWeapon(XGun.Type type)
    {
        foreach (UIRadioBtn but in _m_radioButs)
        {
            if (but.name == type.ToString())
            {
                but.controlIsEnabled = false;
                _m_radioButsEquiped.Remove(but);
                break;
            }
        }
    }

    /// <summary>
    /// Writes the button text as "clip/maxClip": 0 and 30 give "0/30" and disable the button, while
    /// 12 and 30 give "12/30" and enable it. UnLockSelected later reads that text back.
    /// </summary>
    public void SyncNumOfClip(XGun.Type type, int clip, int maxClip)
    {
        if (type == XGun.Type.EagleEye)
        {
            //Group mode
            XGameRuleManager.instance.gui.eagleEyeUI.clip = clip;
            return;
        }
        foreach (UIRadioBtn but in _m_radioButs)
        {
            if (but.name == type.ToString())
            {
                but.Text = clip.ToString() + "/" + maxClip.ToString();
                if (clip == 0)
                {
                    but.controlIsEnabled = false;
                }
                else
                {
                    but.controlIsEnabled = true;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Order: mark the radio button, deselect the old animator, pick the new one, select it, then
    /// notify. If the matching animator field is null, _m_curGun becomes null and nothing is
    /// selected, but listeners still hear the type.
    /// </summary>
    public void Selected(XGun.Type type)
    {
        foreach (UIRadioBtn but in _m_radioButs)
        {
            if (but.name == type.ToString())
            {
                but.Value = true;
                break;
            }
        }

        if (_m_curGun != null)
            _m_curGun.DeSelected();
        switch (type)
        {
            case XGun.Type.Revolver:
                _m_curGun = m_Revolver;
                break;
            case XGun.Type.Shotgun:
                _m_curGun = m_Shotgun;
                break;
            case XGun.Type.Rifle:
                _m_curGun = m_Rifle;
                break;
            case XGun.Type.SniperRifle:
                _m_curGun = m_SniperRifle;
                break;
            case XGun.Type.MachineGun:
                _m_curGun = m_MachineGun;
                break;
            case XGun.Type.EagleEye:
                _m_curGun = m_EagleEye;
                break;
        }
        if (_m_curGun != null)
            _m_curGun.Selected();

		if (_m_onGunSelectedDelegate != null) {
			_m_onGunSelectedDelegate(type);
		}
    }

    /// <summary>
    /// Goes through the player rather than calling Selected directly; the switch sound plays only
    /// when a clip is assigned.
    /// </summary>
    private void SwitchWeapon(XGun.Type type)
    {//!playing inGame , Force swithch weapon
        XGameRuleManager.instance.player.SwitchWeapon(type);
        if (m_switchSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_switchSound);
        }
    }

    #region Combo Gun Lock
    /// <summary>
    /// True between LockSelected and UnLockSelected.
    /// </summary>
    private bool _m_lockedSelected = false;
    public bool isLockSelected { get { return _m_lockedSelected; } }
    /// <summary>
    /// LockAllButRevolver and LockAllButRevolverAndShotgun set this to false, and only this setter
    /// turns it back on; until then UnLockSelected returns without doing anything.
    /// </summary>
    private bool _m_unLockSelectedEnable = true;
    public bool unLockSelectedEnable
    {
        get { return _m_unLockSelectedEnable; }
        set { _m_unLockSelectedEnable = value; }
    }
    /// <summary>
    /// Disables the Rifle, Shotgun, SniperRifle and MachineGun buttons and leaves the Revolver
    /// button as it was.
    /// </summary>
    public void LockAllButRevolver()
    {
        unLockSelectedEnable = false;
        foreach (UIRadioBtn but in _m_radioButs)
        {
            if (but.name == XGun.Type.Rifle.ToString() ||
                but.name == XGun.Type.Shotgun.ToString() ||
                but.name == XGun.Type.SniperRifle.ToString() ||
                but.name == XGun.Type.MachineGun.ToString())
            {
                but.controlIsEnabled = false;
            }
        }
    }
	
	/// <summary>
	/// Makes Revolver and Shotgun usable and disables the other three gun buttons.
	/// </summary>
	public void LockAllButRevolverAndShotgun () {
		unLockSelectedEnable = false;
		foreach (UIRadioBtn but in _m_radioButs)
        {
            if (but.name == XGun.Type.Revolver.ToString() ||
                but.name == XGun.Type.Shotgun.ToString())
            {
				if (!but.controlIsEnabled) {
					but.controlIsEnabled = true;
				}
            } else if (but.name == XGun.Type.Rifle.ToString() ||
                but.name == XGun.Type.SniperRifle.ToString() ||
                but.name == XGun.Type.MachineGun.ToString())
            {
                but.controlIsEnabled = false;
            }
		}
	}

    public void LockSelected()
    {
        // The selected button is read from the radio group of this GameObject, so it matches the
        // one Selected marked.
        UIRadioBtn selectedBtn = (UIRadioBtn)RadioBtnGroup.GetSelected(this.gameObject);
        // Only equipped buttons are disabled; buttons never equipped are left alone.
        foreach (UIRadioBtn btn in _m_radioButsEquiped)
        {
            if (btn != selectedBtn)
                btn.controlIsEnabled = false;
        }
        _m_lockedSelected = true;
    }

    public void UnLockSelected()
    {
        if (!_m_unLockSelectedEnable)
            return;
        UIRadioBtn selectedBtn = (UIRadioBtn)RadioBtnGroup.GetSelected(this.gameObject);
        foreach (UIRadioBtn btn in _m_radioButsEquiped)
        {
            if (btn != selectedBtn)
            {
                // Recovers the clip count from the text SyncNumOfClip wrote: "0/30" yields "0",
                // and the button stays disabled, "5/30" enables it, and a text with no '/' (never
                // synced) enables it.
                int charpos = btn.Text.IndexOf('/');
                if (charpos != -1)
                {
                    string clipText = btn.Text.Substring(0, charpos);
                    if (clipText != "0")
                        btn.controlIsEnabled = true;
                }
                else
                {
                    btn.controlIsEnabled = true;
                } 
                
            }
        }
        _m_lockedSelected = false;
    }

    /// <summary>
    /// Filled by EquipWeapon and emptied by UnEquipWeapon; it is the set of buttons the lock
    /// methods act on.
    /// </summary>
    private System.Collections.Generic.List<UIRadioBtn> _m_radioButsEquiped = new System.Collections.Generic.List<UIRadioBtn>();
    #endregion
}
