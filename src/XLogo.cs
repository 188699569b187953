/*
 * Plays a timed logo intro: after starting the shared sound and waiting three seconds, it fades
 * the logo in, fires the registered callbacks, fades logo and background out together, then
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class XLogo : MonoBehaviour
{
	public delegate void TheEnd();
	
	private PackedSprite	_m_logo = null;
	private PackedSprite	_m_bk = null;
	private UIButton		_m_but = null;
	private TheEnd			_m_theEndDelegate = null;

	public void Play(TheEnd del)
	{
		if(del != null)
		{
			// Callbacks add up with +=, and PlayCutScene clears the list after its single
			// invocation, so each registered callback runs once.
			_m_theEndDelegate += del;
		}

		StartCoroutine("PlayCutScene");
	}

	// Use this for initialization
	void Awake () 
	{	
		PackedSprite[] sps = GetComponentsInChildren<PackedSprite>();
		foreach(PackedSprite sp in sps)
		{
			if(sp.name == "LogoBG")
			{
				_m_bk = sp;
			}
			else if(sp.name == "Logo")
			{
				_m_logo = sp;
			}		
		}

		_m_but = GetComponentInChildren<UIButton>();	
	}

	IEnumerator PlayCutScene()
	{
		Color logoColor = _m_logo.Color;
		logoColor.a = 0;
		_m_logo.Color = logoColor;

		if(XMain.instance.sound != null)
		{
			XMain.instance.sound.Play();
		}

		yield return new WaitForSeconds(3.0f);

		while(logoColor.a < 1.0f)
		{
			logoColor.a += 0.1f;
			_m_logo.Color = logoColor;
			yield return new WaitForSeconds(0.1f);
		}

		if(_m_theEndDelegate != null)
		{
			// Runs at full logo opacity, one second before the fade-out starts.
			_m_theEndDelegate();
		}
		_m_theEndDelegate = null;

		yield return new WaitForSeconds(1.0f);

		while(logoColor.a > 0)
		{
			logoColor.a -= 0.1f;
			_m_logo.Color = logoColor;

			Color bkColor = _m_bk.Color;
			// The background loses 0.1 alpha per step in lockstep with the logo, whatever alpha it
			// started at.
			bkColor.a -= 0.1f;
			_m_bk.Color = bkColor;

			yield return new WaitForSeconds(.1f);
		}

		_m_but.gameObject.active = false;
		Destroy(this.gameObject);
	}
}
