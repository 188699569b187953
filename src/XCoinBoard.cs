/*
 * Shows the earned-coin total and pulses its digits on each change. The result's coin-change event
 * sets the text and starts the pulse. Update then grows the extra scale at m_scaleSpeed per second
 * up to m_scaleNum and shrinks it back to zero. The handler is removed on destroy only while the
 * rule manager still exists.
 */
using UnityEngine;

public class XCoinBoard : MonoBehaviour
{
	public float m_scaleNum = 1.23f;
	public float m_scaleSpeed = 10.0f;
	
	SpriteText _m_num = null;
	
	bool _m_enableScale = false;
	float _m_baseScale = 0;
	bool _m_flip = false;
	// Use this for initialization
	void Awake () 
	{
		_m_num = GetComponentInChildren<SpriteText>();
		
		if (_m_num != null)
		{
			_m_num.Text = "0";
		}
		
		XGameRuleManager.instance.result.OnEarnCoinChange += OnEarnCoinChangeCallback;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (_m_enableScale)
		{
			if (_m_flip == false)
			{
				if (_m_baseScale < m_scaleNum)
				{
					_m_baseScale += m_scaleSpeed * Time.deltaTime;
					
					if (_m_baseScale >= m_scaleNum)
					{
						_m_flip = true;	
					}
					
					_m_baseScale = Mathf.Min(m_scaleNum, _m_baseScale);
				}
			}
			else
			{
				if (_m_baseScale > 0)
				{
					_m_baseScale -= m_scaleSpeed * Time.deltaTime;
				
					if (_m_baseScale <= 0)
					{
						_m_flip = false;
						_m_enableScale = false;
						
						_m_baseScale = 0;
					}
					
					_m_baseScale = Mathf.Max(0, _m_baseScale);
				}
			}
			
			// With the defaults of 1.23 and 10 per second, the digits peak at 2.23 times their
			// size after about 0.12 s.
			_m_num.transform.localScale = new Vector3(1 + _m_baseScale, 1 + _m_baseScale, 1);
		}
	}
	
	protected void OnDestroy()
	{
		if (XGameRuleManager.instanceRef != null)
		{
			XGameRuleManager.instance.result.OnEarnCoinChange -= OnEarnCoinChangeCallback;
		}
	}
	
	void OnEarnCoinChangeCallback(int val)
	{
		_m_num.Text = val.ToString();
		
		_m_enableScale = true;
	}
}
