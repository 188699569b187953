/*
 * Button handlers for the help screen, each setting the weapon on the main dummy's HelpAnimator;
 * only the shotgun also activates and drives the second dummy. Every frame Update hides the second
 * dummy unless the main weapon is Shotgun, and hides the EagleEye object unless it is EagleEye, so
 * switching weapons clears leftovers that the handlers do not remove themselves.
 */
using UnityEngine;

public class HelpControl : MonoBehaviour {
	public GameObject dummy;
	public GameObject dummy2;
	HelpAnimator _m_animator;
	HelpAnimator _m_animator2;
	
	// Use this for initialization
	void Start () {
		_m_animator = dummy.GetComponent<HelpAnimator>();
		_m_animator2 = dummy2.GetComponent<HelpAnimator>();
	}
	
	// Update is called once per frame
	void Update () {
		if(_m_animator.weaponType != XGun.Type.Shotgun)
		{
			dummy2.SetActiveRecursively(false);
		}
		if(_m_animator.weaponType != XGun.Type.EagleEye)
		{
			_m_animator.EagleEye.SetActiveRecursively(false);
		}
	}
	
	public void OnRevSelected() {
		_m_animator.weaponType = XGun.Type.Revolver;
	}
	
	public void OnRifleSelected() {
		_m_animator.weaponType = XGun.Type.Rifle;
	}
	
	public void OnShotgunSelected() {
		// Activated first, so the second dummy is shown while both dummies play the shotgun clip.
		dummy2.SetActiveRecursively(true);
		_m_animator.weaponType = XGun.Type.Shotgun;
		_m_animator2.weaponType = XGun.Type.Shotgun;
	}
	
	public void OnSniperSelected() {
		_m_animator.weaponType = XGun.Type.SniperRifle;
	}
	
	public void OnMachinegunSelected() {
		_m_animator.weaponType = XGun.Type.MachineGun;
	}
	
	public void OnEagleeyeSelected() {
		_m_animator.weaponType = XGun.Type.EagleEye;
	}
	
	public void OnAnimationCancel() {
		// Only the EagleEye flash changes the ambient light, so only that weapon needs it
		// restored.
		if(_m_animator.weaponType == XGun.Type.EagleEye) {
			_m_animator.EndEagleEye();
		}
		_m_animator.Stop();
		_m_animator2.Stop();
		dummy2.SetActiveRecursively(false);
	}
}
