/*
 * Drives a HUD panel with an energy bar, a fire bar and a clip counter; the fire bar is shown only
 * while its value is above zero. Setting clip above zero shows the count and starts the looping
 * Flashing coroutine. _m_isFlashing ensures the coroutine is started only once. Setting clip to
 * zero or less stops the coroutine, turns the icon white, clears the blood overlay and hides the
 * count.
 */
using UnityEngine;
using System.Collections;

public class XEagleEyeUI : MonoBehaviour 
{	
	public UIProgressBar m_energyBar;
	
	public SpriteText m_count;
	public PackedSprite m_countBk;
	public PackedSprite m_bloodFlashingBk;
	public PackedSprite m_icon;
	
	public UIProgressBar m_fireBar;
	
	int _m_clip = 0;
	bool _m_isFlashing = false;
	public int clip{
		set{
			_m_clip = value;
			m_count.Text = _m_clip.ToString();
			
			if (_m_clip > 0)
			{
				if (_m_isFlashing == false)
				{
					StartCoroutine("Flashing");
					_m_isFlashing = true;
				}
				
				m_count.gameObject.SetActiveRecursively(true);
				m_countBk.gameObject.SetActiveRecursively(true);
			}
			else
			{
				if (_m_isFlashing == true)
				{
					StopCoroutine("Flashing");
					_m_isFlashing = false;
				}	
				
				m_icon.Color = Color.white;
				Color bloodFlashingColor = m_bloodFlashingBk.Color;
				bloodFlashingColor.a = 0;
				m_bloodFlashingBk.Color = bloodFlashingColor;
				
				m_count.gameObject.SetActiveRecursively(false);
				m_countBk.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public float energyValue{
		set{
			m_energyBar.Value = value;
		}
	}
	
	public float fireVale{
		set{
			m_fireBar.Value = value;
			if (value > 0)
			{
				m_fireBar.Hide(false);
			}
			else
			{
				m_fireBar.Hide(true);
			}
		}
	}
	
	protected void Start()
	{
		if (m_fireBar != null)
		{
			m_fireBar.Hide(true);
		}
	}
	
	/// <summary>
	/// Each 0.05 s step adds 0.1 to t and blends the icon colour and the overlay alpha. When t
	/// reaches 1 the two endpoints swap, so the icon swings from black to yellow and back about
	/// once a second.
	/// </summary>
	IEnumerator Flashing()
	{
		float t = 0;
		Color colorA = Color.black;
		Color colorB = Color.yellow;
		float alphaA = 0;
		float alphaB = 1;
		while(true)
		{
			Color curColor = Color.Lerp(colorA, colorB, t);
			
			m_icon.Color = curColor;
			
			float curAlpha = Mathf.Lerp(alphaA, alphaB, t);
			Color bloodFlashingColor = m_bloodFlashingBk.Color;
			bloodFlashingColor.a = curAlpha;
			m_bloodFlashingBk.Color = bloodFlashingColor;
			
			t += 0.1f;
			if (t >= 1)
			{
				t = 0;
				Color tempColor = colorA;
				colorA = colorB;
				colorB = tempColor;
				
				float alphaTemp = alphaA;
				alphaA = alphaB;
				alphaB = alphaTemp;
			}
			
			yield return new WaitForSeconds(0.05f);
		}
	}
}
