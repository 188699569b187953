/*
 * Keeps a best score and a sorted list of local scores, at most ten, starting with ten zeros. A
 * new best is passed on to the achievement system and, when present, the game center. ToString and
 * SetLocalScoreData turn the list into and out of a comma-separated string.
 */
using UnityEngine;
using System.Collections.Generic;

public class XScore  
{
	private float _m_bestScore = 0.0f;
	
	private List<float> _m_localScoreList = new List<float>();
	
	public	XScore()
	{
		for( int i = 0; i < 10; ++i)
		{
			PushScore( 0.0f);
		}
	}
	
	public float bestScore
	{
		get
		{
			return _m_bestScore;
		}
	}
	
	public void PushScore( float score)
	{
		// The list is sorted in ascending order, so index 0 is the lowest score. It is dropped
		// even when the new score is lower still.
		if( _m_localScoreList.Count >= 10)
		{
			_m_localScoreList.RemoveAt(0);
		}
		
		if( score > _m_bestScore)
		{
			_m_bestScore = score;
			
			// achievement
			XMain.instance.commonData.achievementSystem.Score( (int)_m_bestScore);
			
			// 排行
			if( XMain.instance.gameCenter != null)
			{
				XMain.instance.gameCenter.PostScore( _m_bestScore);
				XMain.instance.gameCenter.ReflashingRanking();
			}
		}
		
		_m_localScoreList.Add( score);
		_m_localScoreList.Sort();
	}
	
	#region LocalScore
	public float[] GetAllLocalScore()
	{
		return _m_localScoreList.ToArray();
	}
	
	public override string ToString ()
	{
		string str = string.Empty;
		// Assumes exactly ten entries; fewer would throw. Written with a point whatever the
		// phone's language, as the comma parts the scores.
		for (int i = 0; i < 10; ++i)
		{
			if( i == 9)
				str += _m_localScoreList[i].ToString( "F2", System.Globalization.CultureInfo.InvariantCulture);
			else
				str += _m_localScoreList[i].ToString( "F2", System.Globalization.CultureInfo.InvariantCulture) + ",";
		}
		return str;
	}
	
	public void SetLocalScoreData( string code)
	{
		_m_localScoreList.Clear();
		
		// Empty pieces, such as one after a trailing comma, are skipped below.
		string[] scores = code.Split( new char []{ ','});
		
		foreach( string score in scores)
		{
			if( score != string.Empty)
			{
				_m_localScoreList.Add( System.Convert.ToSingle( score, System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		
		if( _m_localScoreList.Count == 0)
		{
			// Without stored scores, the list defaults to 0.1, 0.2, … 1.0.
			for( int i = 100; i <= 1000; i+=100)
				_m_localScoreList.Add( i / 1000.0f);
		}
		else
			_m_localScoreList.Sort();
		
		// The last entry of the sorted list is the highest, and it becomes the best score.
		_m_bestScore = _m_localScoreList[ _m_localScoreList.Count - 1];
	}
	
	#endregion
	
}
