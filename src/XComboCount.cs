/*
 * Draws the combo counter. CountCombo shows "count/condition" and fades the counter, the green
 * background and the combo sprite in. When the count reaches the condition, they flash out instead
 * and the GUI gift slot bar plays a combo gift. Clear fades everything out with a falling motion.
 * Awake finds the child parts by name (Count, Clip, Combo, BK, SlotBar), hides them and records
 * the start positions that the fade-outs restore. Each effect is a coroutine started by name.
 */
using UnityEngine;
using System.Collections;

public class XComboCount : MonoBehaviour 
{
	public AudioClip m_comboSuccess;
	public AudioClip m_comboFaile;
	
	GenGiftDelegate _m_genGiftDelegate = null;
	
	SpriteText _m_countText = null;
	SpriteText _m_clipText = null;
	PackedSprite _m_combo = null;
	PackedSprite _m_bk = null;
	
	PackedSprite _m_slotBar = null;
	
	Vector3 _m_backUpCountPos = Vector3.zero;
	Vector3 _m_backUpComboPos = Vector3.zero;
	
	int _m_count = 0;
	
	/// <summary>
	/// Only a count of 1 or more is shown. For example, 3 with condition 5 shows "3/5" and fades
	/// in, while 5 with 5 starts the success flash. A null delegate leaves the stored one
	/// unchanged.
	/// </summary>
	public void CountCombo(int count, int condition, GenGiftDelegate del)
	{
		_m_count = count;
		
		if (_m_count >= 1)
		{
			_m_countText.Text = _m_count.ToString()+"/"+condition;
			
			if (count == condition)
			{
				StartCoroutine("DisappearFlashing");
			}
			else
			{
				StartCoroutine("Appear");
			}
		}
		else
		{
			_m_countText.Text = string.Empty;
		}
		
		if (del != null)
		{
			_m_genGiftDelegate = del;
		}
	}
	
	public void Clear()
	{
		StartCoroutine("Disappear");
	}
	
	public void ShowSlotBar(GenGiftDelegate del)
	{
		if (del != null)
		{
			_m_genGiftDelegate = del;
		}
		
		StartCoroutine("SlotBar");
	}
	
	protected void Awake()
	{
		SpriteText[] spriteTexts = GetComponentsInChildren<SpriteText>();
		
		foreach(SpriteText one in spriteTexts)
		{
			if (one.name == "Count")
			{
				_m_countText = one;
				
				_m_countText.Text = string.Empty;
				
				Color countColor = _m_countText.Color;
				countColor.a = 0;
				_m_countText.Color = countColor;
				
				_m_backUpCountPos = _m_countText.transform.localPosition;
			}
			else
				if (one.name == "Clip")
			{
				_m_clipText = one;
				
				Color clipColor = _m_clipText.Color;
				clipColor.a = 0;
				_m_clipText.Color = clipColor;
			}
		}
		
		PackedSprite[] sprites = GetComponentsInChildren<PackedSprite>();
		
		foreach(PackedSprite one in sprites)
		{
			if (one.name == "Combo")
			{
				_m_combo = one;
				
				Color comboColor = _m_combo.Color;
				comboColor.a = 0;
				_m_combo.Color = comboColor;
				
				_m_backUpComboPos = _m_combo.transform.localPosition;
			}
			else
				if (one.name == "BK")
			{
				_m_bk = one;
				
				Color bkColor = Color.green;
				bkColor.a = 0;
				_m_bk.Color = bkColor;
			}
			else
				if (one.name == "SlotBar")
			{
				_m_slotBar = one;
				
				_m_slotBar.Hide(true);
			}
		}
	}
	
	/// <summary>
	/// Raises alpha by 0.1 every 0.05 s, so it takes about ten steps, or half a second, from
	/// hidden. The background and combo sprite follow the same alpha. If the counter is already
	/// visible, only the combo sprite's first animation replays.
	/// </summary>
	IEnumerator Appear()
	{
		Color countColor = _m_countText.Color;
		
  		if (countColor.a < 1.0f)
		{
			while(countColor.a < 1.0f)
			{
				countColor.a += 0.1f;
			
				_m_countText.Color = countColor;
			
				Color bkColor = Color.green;
				bkColor.a = countColor.a;
				_m_bk.Color = bkColor;
				
				Color comboColor = _m_combo.Color;
				comboColor.a = countColor.a;
				_m_combo.Color = comboColor;
				
				yield return new WaitForSeconds(0.05f);
			}
		}
		
		_m_combo.PlayAnim(0);
	}
	
	IEnumerator DisappearFlashing()
	{
		Color countColor = _m_countText.Color;
		
  		// Runs only while the counter is visible. After the fade it restores the counter's
  		// position and scale, plays the success sound and starts the gift slot bar with the combo
  		// gift data.
  		if (countColor.a > 0)
		{
			while(countColor.a > 0)
			{
				countColor.a -= 0.1f;
				
				_m_countText.Color = countColor;
				
				Vector3 scale = _m_countText.transform.localScale;
				scale.x += 0.25f;
				scale.y += 0.25f;
				_m_countText.transform.localScale = scale;
				
				Color bkColor = Color.red;
				// Checking the green channel swaps the background between red and green on every
				// step, so it blinks while it fades.
				if (_m_bk.Color.g == 1.0f)
				{
					bkColor = Color.red;
				}
				else
				{
					bkColor = Color.green;
				}
				bkColor.a = countColor.a;
				_m_bk.Color = bkColor;
				
				Color comboColor = _m_combo.Color;
				comboColor.a = countColor.a;
				_m_combo.Color = comboColor;
				
				yield return new WaitForSeconds(0.025f);
			}
			
			_m_countText.transform.localPosition = _m_backUpCountPos;
			_m_countText.transform.localScale = new Vector3(1, 1, 1);
			_m_countText.Text = string.Empty;
			
			XMain.instance.soundEffect.PlayWithClip(m_comboSuccess);
			
			XGameRuleManager.instance.gui.giftSlotBar.Play(XGameRuleManager.instance.m_comboGiftData.GetGift(),
				XGameRuleManager.instance.m_comboGiftData.OnAnimSlotBarFinishedCallback);

			_m_genGiftDelegate = null;
		}
	}
	
	/// <summary>
	/// The failure sound and the combo sprite's second animation play once. Then each 0.025 s step
	/// lowers alpha by 0.1 and moves the text and sprite 2.5 units down. The background and combo
	/// sprite take the counter's whole colour.
	/// </summary>
	IEnumerator Disappear()
	{
		Color countColor = _m_countText.Color;
		
  		if (countColor.a > 0)
		{
			XMain.instance.soundEffect.PlayWithClip(m_comboFaile);
			
			_m_combo.PlayAnim(1);
			
			while(countColor.a > 0)
			{
				countColor.a -= 0.1f;
				
				_m_countText.Color = countColor;
				
				_m_bk.Color = countColor;
				
				_m_combo.Color = countColor;
				
				_m_countText.transform.Translate(new Vector3(0, -2.5f, 0));
				
				_m_combo.transform.Translate(new Vector3(0, -2.5f, 0));
				
				yield return new WaitForSeconds(0.025f);
			}
			
			
			_m_countText.transform.localPosition = _m_backUpCountPos;
			_m_combo.transform.localPosition = _m_backUpComboPos;
			_m_countText.Text = string.Empty;
		}
	}
}
