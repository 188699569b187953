/*
 * Drives a tutorial popup that shows strings from m_words one at a time in a text label, can point
 * an arrow sprite at one of six on-screen buttons, and can blink a reload-hand sprite. Setting
 * show to true activates the object, brings the panel in and plays the pop sound. Setting it to
 * false resets the word position and deactivates everything. NextWord and ShowWord turn show on by
 * themselves when it is off.
 */
using UnityEngine;
using System.Collections;

public class XToturialWindow : MonoBehaviour
{
	public enum Arrow{
		Space,
		LeftClt,
		Shotgun,
		ABut,
		BBut,
		CBut,
		Non
	}
	
	public SpriteText m_text;
	public PackedSprite m_Arrow;
	public PackedSprite m_ReloadHand;
	public UIPanel m_panel;
	public AudioClip m_popSound;
	public Transform m_spaceBut;
	public Transform m_leftCltBut;
	public Transform m_shotoutGunBut;
	public Transform m_aBut;
	public Transform m_bBut;
	public Transform m_cBut;
	public string[] m_words;

	public bool show{
		get{return _m_isShow;}
		set
		{
			_m_isShow = value;
			if(_m_isShow){
				gameObject.SetActiveRecursively(true);
				m_panel.BringIn();
				if(m_popSound != null){
					XMain.instance.soundEffect.PlayWithClip(m_popSound);
				}
			}else{
				// Resetting here makes the first NextWord after a hide start again from the first
				// string.
				_m_wordsIndex = 0;
				gameObject.SetActiveRecursively(false);
			}
		}
	}

	private bool _m_isShow;
	private int _m_wordsIndex;

	public void NextWord(){
		// Once the index reaches the end of m_words, further calls do nothing and the last string
		// stays on screen. Example: with three strings, three calls show indexes 0, 1 and 2, and a
		// fourth call changes nothing.
		if(m_words.Length > 0 && _m_wordsIndex < m_words.Length){
			if(!show){
				show = true;
			}
			m_text.Text = m_words[_m_wordsIndex];
			_m_wordsIndex ++;
		}
	}

	public void ShowWord(int index){
		if(m_words.Length > 0 && index < m_words.Length){
			if(!show){
				show = true;
			}
			m_text.Text = m_words[index];
			// Storing index+1 lets a following NextWord continue with the string after this one.
			_m_wordsIndex = index+1;
		}
	}

	/// <summary>
	/// Steps the index back by one and returns it, so a following NextWord shows the previous
	/// string again; before any word was shown it stays at the first string.
	/// </summary>
	public int ShowCustomWord(string words){
		m_text.Text = words;
		_m_wordsIndex = Mathf.Max(0, _m_wordsIndex - 1);
		return _m_wordsIndex;
	}

	public void ShowReloadHand(bool enable){
		if(m_ReloadHand != null){
			m_ReloadHand.Hide(!enable);
			if(enable){
				// The coroutine is started by name so that the same name can stop it. When
				// disabled the sprite is hidden, but its alpha stays wherever the last blink left
				// it.
				StartCoroutine("FlashingReloadHand");
			}else{
				StopCoroutine("FlashingReloadHand");
			}
		}
	}

	private PackedSprite _m_arrow;

	/// <summary>
	/// Any arrow placed earlier is destroyed first, so at most one arrow exists at a time.
	/// Arrow.Non matches no case, so it only removes the current arrow.
	/// </summary>
	public void ShowArrow(Arrow arrow){
		Transform t = null;
		switch(arrow){
		case Arrow.Space:
			t = m_spaceBut;
			break;
		case Arrow.Shotgun:
			t = m_shotoutGunBut;
			break;
		case Arrow.LeftClt:
			t = m_leftCltBut;
			break;
		case Arrow.ABut:
			t = m_aBut;
			break;
		case Arrow.BBut:
			t = m_bBut;
			break;
		case Arrow.CBut:
			t = m_cBut;
			break;
		}
		if(_m_arrow != null){
			Destroy(_m_arrow.gameObject);
			_m_arrow = null;
		}
		if(t != null && m_Arrow != null){
			PackedSprite newArrow = Instantiate(m_Arrow) as PackedSprite;
			if(newArrow != null){
				newArrow.transform.parent = t;
				// The copy becomes a child of the chosen button, 40 units above its origin and 2
				// units along negative z in local space.
				newArrow.transform.localPosition = new Vector3(0,40,-2);
				_m_arrow = newArrow;
			}
		}
	}

	protected void Start () 
	{
		m_text.Text = string.Empty;
		if(m_ReloadHand != null){
			m_ReloadHand.Hide(true);
		}
		// Setting show to false here deactivates the whole object until the first word or show
		// call.
		show = false;
	}
	
	private IEnumerator FlashingReloadHand(){
		if(m_ReloadHand != null){
			while(true){
				Color c = m_ReloadHand.Color;
				// Any alpha other than exactly 1 is set to 1, so a partly faded colour turns
				// opaque on the first tick. After that the loop alternates between opaque and
				// invisible every half second until it is stopped.
				if(c.a == 1)
					c.a = 0;
				else 
					c.a = 1;
				m_ReloadHand.Color = c;
				yield return new WaitForSeconds(.5f);
			}
		}
	}
}
