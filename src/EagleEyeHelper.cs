/*
 * Plays a short flash on the UI panels under this object. Play brings every child panel in at full
 * alpha, plays sound 0, tints the scene's ambient light and starts two real-time timers. Update
 * then swaps each panel sprite's material colour between white and black up to four times, 0.075 s
 * apart, and dismisses the panels once 0.5 s have passed. When the first panel's dismiss
 * transition ends, the registered completion delegates run and the whole object is deactivated.
 * The ambient colour stays tinted until RestoreAmbient is called.
 */
using UnityEngine;

public class EagleEyeHelper : MonoBehaviour {
	
	public delegate void AnimatinoCompleteDel();
	
	public Color flashing = new Color(0.7f, 0f, 0f);
	
	/// <summary>
	/// Filled in Awake; Play, BringIn and Dismiss need Awake to have run, or this is null.
	/// </summary>
	UIPanel[] _m_panels;
	
	AnimatinoCompleteDel _m_animationCompleteDel;
	
	bool _m_playing = false;
	float _m_startTime;
	
	float _m_flashingTime;
	int _m_flashingCount;
	
	Color _m_previousAmbient;
	
	public void Play() {
		BringIn();
		
		GetComponent<XAudio>().PlayWithIndex(0);
		
		// Saved before being overwritten so RestoreAmbient can put it back; a second Play before
		// restoring would save the flash colour instead.
		_m_previousAmbient = RenderSettings.ambientLight;
		RenderSettings.ambientLight = flashing;
		
		// Real time is used, so the flash and the timeout still run when Time.timeScale is zero.
		_m_startTime = _m_flashingTime = Time.realtimeSinceStartup;
		_m_flashingCount = 0;
		_m_playing = true;
	}
	
	public void BringIn() {
		foreach(UIPanel p in _m_panels)
		{
			p.BringIn();
			
			PackedSprite ps = p.GetComponent<PackedSprite>();
			if(ps != null)
			{
				Color newcolor = ps.Color;
				newcolor.a = 1f;
				ps.Color = newcolor;
			}
		}
	}
	
	public void Dismiss() {
		for(int i = 0; i < _m_panels.Length; i++)
		{
			_m_panels[i].Dismiss();
			
			// Only the first panel gets the callback, so completion is reported once rather than
			// once per panel; with no panels it is never reported.
			if(i==0)
			{
				_m_panels[i].AddTempTransitionDelegate(TransitionCompleteDelegate);
			}
		}
	}
	
	public void RestoreAmbient() {
		RenderSettings.ambientLight = _m_previousAmbient;
	}
	
	public void AddAnimationCompleteDel(AnimatinoCompleteDel del) {
		_m_animationCompleteDel += del;
	}
	
	public void SetAnimationCompleteDel(AnimatinoCompleteDel del) {
		_m_animationCompleteDel = del;
	}
	
	public void RemoveAnimationCompleteDel(AnimatinoCompleteDel del) {
		_m_animationCompleteDel -= del;
	}
	
	protected void Awake() {
		_m_panels = GetComponentsInChildren<UIPanel>();
	}
	
	// Update is called once per frame
	protected void Update () {
		if(_m_playing == false) return;
		
		//first check out of time
		if(Time.realtimeSinceStartup-_m_startTime >= 0.5f)
		{
			Dismiss();
			_m_playing = false;
		}
		
		//second recolor
		if(_m_flashingCount<4 && Time.realtimeSinceStartup-_m_flashingTime >= 0.075f)
		{
			foreach(UIPanel p in _m_panels)
			{
				PackedSprite ps = p.GetComponent<PackedSprite>();
				if(ps != null)
				{
					Color newcolor = ps.renderer.material.GetColor("_Color");
					
					// Any colour except exact white becomes white, so a material that starts in
					// some other colour turns white on the first flip.
					if(newcolor == Color.white)
					{
						newcolor = Color.black;
					}
					else
					{
						newcolor = Color.white;
					}
					
					ps.renderer.material.SetColor("_Color", newcolor);
				}
			}
			
			_m_flashingTime = Time.realtimeSinceStartup;
			_m_flashingCount ++;
		}
	}
	
	void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition) {
		// Only the forward dismiss transition counts; any other transition name is ignored.
		if(transition.name == "Dismiss Forward") {
			if(_m_animationCompleteDel != null) {
				_m_animationCompleteDel();
			}
			
			gameObject.SetActiveRecursively(false);
		}
	}
}
