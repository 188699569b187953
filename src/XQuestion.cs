/*
 * Represents one word the player must type. It holds the word, taken from the shared word file or
 * fixed by m_specWorld, and the typed prefix in _m_ans. It drives an XQuestionString on the same
 * object to draw both. Init must run first, because it finds that component and takes the first
 * word; ReflashVoc swaps in a new word later. Each mode other than Normal keeps the whole word in
 * _m_questionTemp, and _m_question holds only the form the player must type. PushTheAns matches
 * letters and starts the timer that CheckRankingTime turns into a score. OnDestroy gives the word
 * back.
 */
using UnityEngine;

public class XQuestion : MonoBehaviour 
{	
	public enum Rank				//	文字のレベルによってランクが変わる
	{
		RankD,
		RankC,
		RankB,
		RankA,
		RankS,
		RankX,
		RankNO,
	}
	
	public enum Mode
	{
		Org,
		Normal,			//	無難モード
		FirstOne,		//	一文字隠し
		FirstOnly,		//	最初の文字だけ
		Discount,		//	文字割引
	}
	
	public delegate void OnTimesUpDelegate(XQuestion q);

	//	Rank
	private Mode			_m_mode				= Mode.Normal;
	private Rank			_m_rank				= Rank.RankNO;	
	private XFaceToCamera	_m_faceToCam		= null;
	private float			_m_speed			= 0.0f;
	
	private string			_m_question			= string.Empty;
	private string			_m_questionQrg		= string.Empty;
	private string			_m_ans				= string.Empty;

    public string m_specWorld = string.Empty;
	
	private int				_m_minVocLength		= 0;
	private int				_m_maxVocLength		= 6;
	
	private XQuestionString	_m_questionString	= null;
	
	private bool			_m_isShow			= true;
	
	private float			_m_charSize			= 1.0f;
	private float			_m_charOnFocusSize	= 1.0f;
	
	private string			_m_questionTemp		= string.Empty;
	
	private float			_m_time				= float.PositiveInfinity;		//是否已经输入第一个字符
	
	public Mode mode
	{
		get
		{
			return _m_mode;
		}
		
		set
		{
			// Between two hidden modes, the whole word is first put back from _m_questionTemp, so
			// the next case hides from the full word rather than from an already hidden form.
			if( mode != Mode.Normal && value != Mode.Normal)
			{
				_m_question = _m_questionTemp;
				_m_questionTemp = string.Empty;
			}
			switch( value)
			{
			case Mode.Normal:
			{
				// Leaving a hidden mode restores the full word and rebuilds _m_ans as the same
				// number of its leading letters. For example, "ccc" from "cat" with one letter
				// typed becomes "cat" with _m_ans "c".
				if( _m_questionTemp != string.Empty)
				{
					_m_question = _m_questionTemp;
					_m_questionTemp = string.Empty;

					int len = _m_ans.Length;
					_m_ans = string.Empty;
					for( int i = 0; i < len; ++i)
						_m_ans += _m_question[i];
					if( XMain.instance.globalSetting.upperCase == true)
					{
						_m_questionString.Text = _m_question.ToUpper();
					}
					else
					{
						_m_questionString.Text = _m_question.ToLower();
					}
					// Redraws without animation up to the last typed letter; with nothing typed
					// the index is -1 and Go leaves the display alone.
					_m_questionString.Go( _m_ans.Length - 1, false);
				}
				break;
			}
			// Every position shows the first letter, so "cat" becomes "ccc". The typed count is
			// kept by rewriting _m_ans with that letter.
			case Mode.FirstOne:
			{
				if( _m_question.Length >= 1)
				{
					string firstChar = _m_question[0].ToString();
					_m_questionTemp = _m_question;
					_m_question = string.Empty;
					
					for( int i = 0; i < _m_questionTemp.Length; ++i)
					{
						_m_question += firstChar;
					}
					int len = _m_ans.Length;
					_m_ans = string.Empty;
					for( int i = 0; i < len; ++i)
						_m_ans += firstChar;
					if( XMain.instance.globalSetting.upperCase == true)
					{
						_m_questionString.Text = _m_question.ToUpper();
					}
					else
					{
						_m_questionString.Text = _m_question.ToLower();
					}
					_m_questionString.Go( _m_ans.Length - 1, false);
				}
				break;
			}
			// Only the first letter is left to type, and typing restarts from nothing.
			case Mode.FirstOnly:
			{
				if( _m_question.Length >= 1)
				{

					_m_questionTemp = _m_question;
					_m_question = string.Empty + _m_question[0];
					_m_ans = string.Empty;
					
					ansUIString = _m_question;
				}
				break;
			}
			// Starts with the first letter only; ProcessDiscountMode later widens the visible part
			// by distance.
			case Mode.Discount:
			{
				if( _m_question.Length >= 1)
				{
					_m_questionTemp = _m_question;
					_m_question = _m_question[0].ToString();
				}
				break;
			}
			}
			_m_mode = value;
		}
	}
	
	public Rank	rank
	{
		get
		{
			return _m_rank;
		}
		
		set
		{
			_m_rank	= value;
		}
	}
	
	public float speed
	{
		get
		{
			return _m_speed;
		}
	}
	
	public string qString
	{
		get
		{
			return _m_question;
		}
	}
	
	public string ansString
	{
		get
		{
			return _m_ans;
		}
	}
	
	public string ansUIString
	{
		get
		{
			return _m_questionString.Text;
		}
		
		set
		{
			if( XMain.instance.globalSetting.upperCase == true)
			{
				_m_questionString.Text = value.ToUpper();
			}
			else
			{
				_m_questionString.Text = value.ToLower();
			}
		}
	}
	
	public Color Color 
	{
		set
		{
			_m_questionString.Color = value;
		}
		
		get
		{
			return _m_questionString.Color;
		}
	}
	
	/// <summary>
	/// _m_ans is always a prefix of _m_question, so the next letter sits at index _m_ans.Length. An
	/// empty string means the word is complete.
	/// </summary>
	public string GetNextAnsChar()
	{
		int anslen = _m_ans.Length;
		int qlen = _m_question.Length;
		if( anslen == qlen)
			return string.Empty;
		else
			return _m_question[ anslen].ToString();
	}
	
	// 外面から大文字に変わる
	public void ToUpper()
	{
		_m_questionString.ToUpper();
	}
	
	// 外面から小文字に変わる
	public void ToLower()
	{
		_m_questionString.ToLower();
	}
	
	/// <summary>
	/// Layer 10 while focused and 9 otherwise. The 1.25 factor takes effect on the next
	/// ScaleCharacterSize call.
	/// </summary>
	public void OnFocus()
	{
		_m_questionString.layer = 10;
		_m_charOnFocusSize = 1.25f;
	}
	
	public void ClearFocus()
	{
		_m_questionString.layer = 9;
		_m_charOnFocusSize = 1.0f;
	}
	
	public void Show( bool enable)
	{
		_m_isShow = enable;
		_m_questionString.Hide = !enable;
	}
	
	// 単語を再度引用して、_m_questionとansUIStringを同じにして、ansも初期化します
	public void ReflashVoc()
	{
        if( m_specWorld != string.Empty)
        {
            // The fixed word becomes the target, the shown text and the word recorded as drawn.
            ansUIString = _m_question = _m_questionQrg = m_specWorld;
        }
        else
        {
            if( _m_questionQrg != string.Empty)
            {
                // The old word goes back to the word file before a new one is drawn.
                XGameRuleManager.instance.worldFile.ReleaseWord( _m_questionQrg);
            }
            
            ansUIString = _m_question = _m_questionQrg = XGameRuleManager.instance.worldFile.GetWord( _m_minVocLength, _m_maxVocLength);
        }
            
		// Resets the timer so ranking starts again at the first correct letter of the new word.
		_m_time = float.PositiveInfinity;
		_m_ans = string.Empty;
		ansUIString = _m_question;
		// Setting mode to itself reapplies the hiding rules to the new word; a hidden mode first
		// takes the whole word from _m_questionTemp, so the new word goes there.
		if( mode != Mode.Normal)
			_m_questionTemp = _m_question;
		mode = mode;
	}
	
	// ansはプレーヤーの入力の単語ことです
	// 成功すると_m_ansに文字がつけて、trueを戻る
	public bool PushTheAns( string ans)
	{
		// A hidden question accepts no input.
		if( _m_isShow == false)
			return false;
		
		if( _m_ans.Length >= _m_question.Length)
		{
			return false;
		}
	
		// The comparison ignores case, but the stored letter is taken from the question itself.
		if( ans.ToUpper() == _m_question[ _m_ans.Length].ToString().ToUpper())
		{
			_m_ans += _m_question[ _m_ans.Length];
			// Plays the pop animation on the letter just typed.
			_m_questionString.Go( _m_ans.Length - 1, true);
			// Only the first correct letter sets the start time; later letters leave it unchanged.
			if( _m_time == float.PositiveInfinity)
			{
				_m_time = Time.time;
			}
			return true;
		}
		return false;
	}
	
	public void PushWrongAns( string ans)
	{
		if( _m_isShow == false)
			return;
		
		if( _m_ans.Length >= _m_question.Length)
		{
			return;
		}
		
		// The wrong letter is drawn at the position the player should have typed next.
		_m_questionString.GoWrongAnim( _m_ans.Length, ans);
	}

	public bool RemoveLastOne()	// 最後の文字削除
	{
		if( _m_isShow == false)
			return false;

		if( _m_question.Length > 0)
		{
			// Shortens the target word itself; _m_ans is not changed.
			_m_question = _m_question.Remove( _m_question.Length - 1);
			ansUIString = _m_question;
			return true;
		}
		
		return false;
	}
	
	public bool IsCheckmate()		// 入力完了
	{
		if( _m_ans.Length >= _m_question.Length)
		{
			return true;
		}
		return false;
	}
	
	public void ForceCheckmate()
	{
		// Makes IsCheckmate true at once.
		_m_ans = _m_question;
	}
	
	public float CheckRankingTime()
	{
		if( _m_time == float.PositiveInfinity)
		{
			// With no letter typed there is no time, so speed is 0 and a fixed 10 is returned.
			_m_speed = 0.0f;
			return 10.0f;
		}
		
		float total = Time.time - _m_time;
		// Reference time grows with the letters typed. For example, 4 letters at m_rankRefTime 1.0
		// gives 4 s; 3 s taken gives 1 - 0.75 = 0.25, and anything slower than 4 s gives a
		// negative value.
		float refTime = _m_ans.Length * XGameRuleManager.instance.m_rankRefTime;
		float value = 1.0f - (total / refTime);
		
		_m_speed = total;
		return value;
	}
	
	public void ScaleCharacterSize( float mag)
	{
		if( _m_questionString != null)
		{
			if( XMain.instance.globalSetting.upperCase == true)
			{
				_m_questionString.SetCharacterSize( _m_charSize * _m_charOnFocusSize * mag);				
			}
			else
			{
				// Lowercase text is drawn 1.2 times larger than uppercase.
				_m_questionString.SetCharacterSize( _m_charSize * 1.2f * _m_charOnFocusSize * mag);
			}
		}
	}
	
	public void SetCharacterAlpha( float alpha)
	{
		if( _m_questionString != null)
		{
			Color col = _m_questionString.Color;
			col.a = alpha;
			_m_questionString.Color = col; 
		}
	}
        
	public void ProcessDiscountMode( float dist, float far, float near)
	{
		if( IsCheckmate())
			return;
		
		if( mode == Mode.Discount)
		{
			_m_question = string.Empty;
			// Distance bands: beyond far, one letter shows; from near up to far, at most the first
			// three letters show, so "planet" becomes "pla"; below near, the whole word shows.
			if( dist > far)
			{
				_m_question = _m_questionTemp[0].ToString();
			}
			else if( dist >= near && dist < far)
			{
				for( int i = 0; i < 3; ++i)
				{
					if( i >= _m_questionTemp.Length)
						break;
					
					_m_question += _m_questionTemp[i].ToString();
				}
			}
			else if( dist < near)
			{
				_m_question = _m_questionTemp;
			}
		}
		// The display is refreshed in every mode, not just Discount.
		if( XMain.instance.globalSetting.upperCase == true)
		{
			_m_questionString.Text = _m_question.ToUpper();
		}
		else
		{
			_m_questionString.Text = _m_question.ToLower();
		}

		_m_questionString.Go( _m_ans.Length - 1, false);
	}
	
	public void PlayTextToSpeach()
	{
		
	}
	
	public void Init( int minVocLength, int maxVocLength)
	{
		// Both components are optional, and each is set up only when it is found on this object.
		_m_questionString = GetComponent<XQuestionString>();
		if( _m_questionString != null)
		{
			_m_questionString.Init();
			_m_questionString.RenderCamera = XGameRuleManager.instance.gui.m_cameraGUI2;
			_m_charSize = _m_questionString.characterSize;
		}
		_m_faceToCam = GetComponent<XFaceToCamera>();
		if( _m_faceToCam != null)
		{
			_m_faceToCam.m_cameraTrans = XGameRuleManager.instance.gui.m_cameraGUI2.transform;
		}
		_m_minVocLength = minVocLength;
		_m_maxVocLength = maxVocLength;
		
		// An empty m_specWorld means the word is drawn from the word file between the given
		// lengths.
		if( m_specWorld == string.Empty)
        {
            ansUIString = _m_question = _m_questionQrg = XGameRuleManager.instance.worldFile.GetWord( _m_minVocLength, _m_maxVocLength);
        }
        else
        {
            ansUIString = _m_question = _m_questionQrg = m_specWorld;
        }
		_m_ans = string.Empty;
	}
    
    /// <summary>
    /// Gives the word back to the word file so it can be handed out again; an empty word (the
    /// file had none free) is not the file's.
    /// </summary>
    protected void OnDestroy()
    {
        if( m_specWorld == string.Empty && _m_questionQrg != string.Empty)
            XGameRuleManager.instance.worldFile.ReleaseWord( _m_questionQrg);
    }
}
