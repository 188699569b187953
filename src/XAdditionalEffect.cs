/*
 * Shows an "Additional Effect" banner. Awake records the starting position as the centre and hides
 * the object; Show reactivates it, sets the text and starts ShowUpAnim. The coroutine slides the
 * text in from 200 units to the left while fading it in, plays the optional sound, waits 3 s, then
 * slides it 200 units to the right while fading it out, and hides it again.
 */
using UnityEngine;
using System.Collections;

public class XAdditionalEffect : MonoBehaviour {
	public AudioClip m_showupSound;
	
	SpriteText _m_st;
	
	Vector3 _m_centerPos = Vector3.zero;
	
	Vector3 _m_startPos = Vector3.zero;
	Vector3 _m_endPos = Vector3.zero;
	
	// Use this for initialization
	protected void Awake () {
		_m_centerPos = transform.position;
		_m_st = GetComponent<SpriteText>();
		// Hidden right after the centre is captured, so Show must activate the object before
		// starting the coroutine, which cannot run on an inactive object.
		gameObject.SetActive(false);
	}
	public void Show(string message) {
		gameObject.SetActive(true);
		_m_st.Text = "Additional Effect:\n" + message;
		// Started by name; a second Show during a run starts another coroutine next to the first.
		StartCoroutine("ShowUpAnim");
	}
	
	IEnumerator ShowUpAnim() {
		_m_startPos = _m_centerPos;
		_m_startPos.x += -200f;
		_m_endPos = _m_centerPos;
		
		Color c = _m_st.Color;
		c.a = 0;
		_m_st.Color = c;
		
		float deltaT = 0;
		// Steps of 0.1 every 0.01 s, at least one frame each. Float sums of 0.1 can land just
		// above 1, which skips the last step, so the position is snapped after the loop.
		while(deltaT <= 1f)
		{
			this.transform.position = Vector3.Lerp(_m_startPos, _m_endPos, deltaT);
			c.a = deltaT;
			_m_st.Color = c;
			
			deltaT += 0.1f;
			yield return new WaitForSeconds(0.01f);
		}
		
		this.transform.position = _m_endPos;
		
		if(m_showupSound != null) {
			XMain.instance.soundEffect.PlayWithClip(m_showupSound);
		}
		
		yield return new WaitForSeconds(3f);
		
		_m_startPos = _m_centerPos;
		_m_endPos = _m_centerPos;
		_m_endPos.x += 200f;
		
		// Alpha is forced back to 1 because the fade-in loop can end just short of it.
		c.a = 1f;
		_m_st.Color = c;
		
		deltaT = 0;
		while(deltaT <= 1f)
		{
		    this.transform.position = Vector3.Lerp(_m_startPos, _m_endPos, deltaT);
			c.a = 1f-deltaT;
			_m_st.Color = c;
			
		    deltaT += 0.1f;
		    yield return new WaitForSeconds(0.01f);
		}
		
		gameObject.SetActive(false);
	}
}
