/*
 * Draws a word through two SpriteText children found in Init, which must run before anything else.
 * "text" shows the word, with inline colour tags marking the typed part. "textAnim" is an overlay
 * whose other letters are transparent, so a single letter can be drawn enlarged in its own place.
 * Go marks how far the word is typed. When animated, the overlay shrinks from m_scale to normal
 * size in Update, and then the base text is redrawn. GoWrongAnim shows a wrong letter for
 * m_showWrongTime seconds.
 */
using UnityEngine;


public class XQuestionString : MonoBehaviour 
{
	public string m_t		= string.Empty;
	public float m_scale		= 2.0f;
	public float m_speed	= 12.0f;
	private float _m_animScale		= 1.0f;
	
	private SpriteText m_text;
	private SpriteText m_textAnim;
	private string _m_pendingText = string.Empty;
	
	private bool m_startAnim = false;
	private int m_index = 0;
	
	private bool m_startWrongAnim = false;
	private float m_showWrongTimeCount = 0.0f;
	private float m_showWrongTime = 0.5f;
	
	/// <summary>
	/// Letters up to and including m_index get the first tag and the rest follow the white tag. For
	/// example, "cat" at index 1 gives "[#FF0000FF]ca[#FFFFFFFF]t".
	/// </summary>
	private string GetResultString()
	{
		string result = m_t[m_index].ToString() + "[#FFFFFFFF]";
		if( m_index == 0)
		{
			result = "[#FF0000FF]" + result + m_t.Substring( m_index + 1);
		}
		else
			result = "[#FF0000FF]" + m_t.Substring( 0, m_index) + result + m_t.Substring( m_index + 1);
		return result;
	}
	
	public string Text
	{
		set
		{
			// A new word set during the pop animation is held in _m_pendingText and applied once the
			// animation ends, so the animation never indexes into a changed string.
			if( m_startAnim == false)
			{
				m_t = value;
				m_text.Text = m_t;
				m_textAnim.Text = string.Empty;
			}
			else
			{
				_m_pendingText = value;
			}
		}
		
		get
		{
			// Returns the tagged string, not the plain word.
			return GetResultString();
		}
	}
	
	public bool Hide
	{
		set
		{
			m_text.Hide( value);
			m_textAnim.Hide( value);
		}
		
		get
		{
			return m_text.IsHidden();
		}
	}
	
	public int layer
	{
		set
		{
			m_text.gameObject.layer = value;
			m_textAnim.gameObject.layer = value;
		}
	}
	
	public Color Color
	{
		set
		{
			m_text.Color = value;
			m_textAnim.Color = value;
		}
		
		get
		{
			return m_text.Color;
		}
	}
	
	public Camera RenderCamera
	{
		set
		{
			m_text.RenderCamera = m_textAnim.RenderCamera = value;
		}
		
		get
		{
			return m_text.RenderCamera;
		}
	}
	
	public float characterSize
	{
		get
		{
			return m_text.characterSize;
		}
	}
	
	public void SetCharacterSize( float size)
	{
		m_text.SetCharacterSize( size);
	}
	
	public void ToUpper()
	{
		m_t = m_t.ToUpper();
		m_text.Text = m_text.Text.ToUpper();
		m_textAnim.Text = m_textAnim.Text.ToUpper();
	}
	
	public void ToLower()
	{
		m_t = m_t.ToLower();
		m_text.Text = m_text.Text.ToLower();
		m_textAnim.Text = m_textAnim.Text.ToLower();
	}
		
	public void Go( int index, bool anim)
	{
		// An out-of-range index, including -1 when nothing is typed, does nothing.
		if( index < 0 || index >= m_t.Length)
			return;
		
		m_index = index;
		
		if( anim == true)
		{
			string transparent = "[#FFFFFF00]";
			string visible = "[#FF0000FF]";

			string t = m_t;
			// The letter being animated is made transparent in the base text, so only the
			// overlay's copy is seen.
			string baseText = transparent + t[index] + "[#FFFFFFFF]";
			string animText;
			if( index == 0)
			{
				baseText = baseText + t.Substring( index + 1);
			}
			else
			{
				baseText = visible + t.Substring( 0, index) + baseText + t.Substring( index + 1);
			}
			
			m_text.Text = baseText;
			
			animText = visible + t[index].ToString() + transparent;
			
			if( index == 0)
			{
				animText = animText + t.Substring( index + 1);
			}
			else
			{
				// The other letters are kept but made transparent, so the overlay letter lines up
				// with its place in the word.
				animText = transparent + t.Substring( 0, index) + animText + t.Substring( index + 1);
			}
			
			m_textAnim.Text = animText;
			
			_m_animScale = m_scale;
			// The overlay starts at m_scale times the base size, and Update shrinks it.
			m_textAnim.SetCharacterSize( m_text.characterSize * _m_animScale);
			
			m_startAnim = true;
		}
		else
		{
			m_text.Text = GetResultString();
			m_textAnim.Text = string.Empty;
		}
	}
	
	public void GoWrongAnim( int index, string s)
	{
		string wrongColor = "[#FF000080]";
		string transparent = "[#FFFFFF00]";
		
		string t = m_t;
		string animText = wrongColor + s + transparent;
		if( index == 0)
		{
			animText = animText + t.Substring( index + 1);
		}
		else
		{
			animText = transparent + t.Substring( 0, index) + animText + t.Substring( index + 1);
		}
		
		m_textAnim.Text = animText;
		
		_m_animScale = m_scale;
		// The wrong letter uses a fixed 1.75 times size; Update times this animation but does not
		// shrink it.
		m_textAnim.SetCharacterSize( m_text.characterSize * 1.75f);
		
		// Each wrong letter shows for the whole time.
		m_showWrongTimeCount = 0.0f;
		m_startWrongAnim = true;
	}
	
	public void Init()
	{
		SpriteText[] texts = GetComponentsInChildren<SpriteText>();
		
		foreach( SpriteText st in texts)
		{
			// Children are matched by the names "text" and "textAnim".
			if( st.name == "text")
			{
				m_text = st;
				
			}
			else if( st.name == "textAnim")
			{
				m_textAnim = st;
			}
			
			st.characterSpacing = 0.99f;
		}
	}
	
	// Update is called once per frame
	protected void Update () 
	{
		if( m_startAnim == true)
		{
			if( _m_animScale > 1.0f)
			{
				// With m_scale 2 and m_speed 12, the overlay reaches normal size in about 1/12 s.
				_m_animScale -= m_speed * Time.deltaTime;
				m_textAnim.SetCharacterSize( m_text.characterSize * _m_animScale);
			}
			else
			{
				m_startAnim = false;
				m_text.Text = GetResultString();
				m_textAnim.Text = string.Empty;
				if( _m_pendingText != string.Empty)
				{
					Text = _m_pendingText;
					_m_pendingText = string.Empty;
				}
			}
		}
		
		if( m_startWrongAnim == true)
		{
			if( m_showWrongTimeCount >= m_showWrongTime)
			{
				m_showWrongTimeCount = 0.0f;
				m_startWrongAnim = false;
				m_textAnim.Text = string.Empty;
			}
			else
			{
				m_showWrongTimeCount += Time.deltaTime;
			}
		}
	}
}
