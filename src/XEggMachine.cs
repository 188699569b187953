/*
 * Animates the capsule machine. OnRotate disables the handle button, plays a sound and fires the
 * rotate callbacks. Update then turns the handle at 360 degrees per second for one full turn,
 * after which the egg holder slides from y -108 to -197. AnimEnd waits 0.15 s, plays the egg
 * sound, waits another 0.85 s and fires the end-of-show callbacks. The button stays disabled until
 * Reset, which also puts the counters and the egg holder back.
 */
using UnityEngine;
using System.Collections;

public class XEggMachine : MonoBehaviour
{
	public float m_rotateSensitive = 100;
	public Transform m_butHandler;
	public Transform m_eggHandler;
	
	public AudioClip m_rotateButSound;
	public AudioClip m_eggSound;
	
	public delegate void OnRotateBut();
	public delegate void OnEndOfShowEggAnim();
	
	bool _m_isHit = false;
	float _m_accumlateDeg = 0;
	
	bool _m_playEggShow = false;
	float _m_accumlateMovement = 0; 
	float _m_t = 0;
	
	Vector3 _m_curRefVector = Vector3.zero;
	
	OnRotateBut _m_onRotataeButDel = null; 
	OnEndOfShowEggAnim _m_onEndOfShowEggAnimDel = null;

	
	/// <summary>
	/// The Set methods replace every listener, while Add and Remove combine with the existing ones.
	/// </summary>
	public void SetOnEndOfShowEggAnim(OnEndOfShowEggAnim del)
	{
		_m_onEndOfShowEggAnimDel = del;
	}
	
	public void AddOnEndOfShowEggAnim(OnEndOfShowEggAnim del)
	{
		_m_onEndOfShowEggAnimDel += del;
	}
	
	public void RemoveOnEndOfShowEggAnim(OnEndOfShowEggAnim del)
	{
		_m_onEndOfShowEggAnimDel -= del;
	}
	
	public void SetOnRotateBut(OnRotateBut del)
	{
		_m_onRotataeButDel = del;
	}
	
	public void AddOnRotateBut(OnRotateBut del)
	{
		_m_onRotataeButDel += del;
	}
	
	public void RemoveOnRotateBut(OnRotateBut del)
	{
		_m_onRotataeButDel -= del;
	}
	
	public void OnRotate()
	{
		UIButton rotateBut = m_butHandler.GetComponent<UIButton>();
		rotateBut.controlIsEnabled = false;
		_m_isHit = true;
		
		if (m_rotateButSound != null)
		{
			XMain.instance.soundEffect.PlayWithClip(m_rotateButSound);
		}
		
		if (_m_onRotataeButDel != null)
		{
			_m_onRotataeButDel();
		}
	}
	
	public void Reset()
	{
		_m_isHit = false;
		_m_curRefVector = Vector3.zero;
		_m_accumlateDeg = 0;
		
		_m_playEggShow = false;
		_m_accumlateMovement = 0; 
		_m_t = 0;
			
		Vector3 localPos = m_eggHandler.localPosition;
		localPos.y = -108;
		
		m_eggHandler.localPosition = localPos;
		
		UIButton rotateBut = m_butHandler.GetComponent<UIButton>();
		rotateBut.controlIsEnabled = true;
	}
	
	protected void Update()
	{
		if (_m_accumlateDeg < 360 &&
			_m_isHit == true)
		{	
			float deg = 360 * Time.deltaTime;
			
			m_butHandler.localScale = new Vector3(1, 1, 1);
			m_butHandler.Rotate(new Vector3(0, 0, -deg));
			
			_m_accumlateDeg += deg;
			
			// Any overshoot past 360 is turned back. For example, at 362 the handle rotates +2
			// against its travel, so it stops after exactly one turn.
			if (_m_accumlateDeg >= 360)
			{
				float rest = _m_accumlateDeg - 360;
				m_butHandler.Rotate(new Vector3(0, 0, rest));
				
				_m_playEggShow = true;
			}
		}
		
		if (_m_playEggShow == true)
		{	
			// The slide advances a fixed 0.1 per frame rather than per second, so it lasts about
			// ten frames at any frame rate.
			_m_t += 0.1f;
		
			float curY = Mathf.Lerp(-108, -197, _m_t);
				
			Vector3 localPos = m_eggHandler.localPosition;
			localPos.y = curY;
			
			m_eggHandler.localPosition = localPos;
			
			if (_m_t >= 1)
			{
				_m_playEggShow = false;
				
				StartCoroutine("AnimEnd");
			}
		}
	}
	
	IEnumerator AnimEnd()
	{
		yield return new WaitForSeconds(0.15f);
		
		if (m_eggSound != null)
		{
			XMain.instance.soundEffect.PlayWithClip(m_eggSound);
		}
		
		yield return new WaitForSeconds(0.85f);
		
		if (_m_onEndOfShowEggAnimDel != null)
		{
			_m_onEndOfShowEggAnimDel();
		}
	}
}
