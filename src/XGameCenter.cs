/*
 * Keeps a leaderboard id, the player's ranking, which is -1 until a score callback sets it, and a
 * name, and handles authentication and score callbacks.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms;

// iOS only.
public class XGameCenter : MonoBehaviour {
	public string m_leaderboardID = "wagon_shootout_wanted_list";
	private int _m_ranking = -1;
	private string _m_name = string.Empty;
	
	public int ranking {
		get { return _m_ranking; }
	}
	
	/// <summary>
	/// Because it is declared without new, this hides UnityEngine.Object.name, so reads through an
	/// XGameCenter reference return _m_name.
	/// </summary>
	public string name {
		get { return _m_name; }
	}
	
	public void ShowLeaderboard()
	{
	}
	
	public void ReflashingRanking()
	{
	}
	
	public void PostScore( float score )
	{
	}
	
	protected void Awake()
	{
	}
	
	void ProcessAuthentication( bool success )
	{
	   	if ( success ) 
		{
	        Debug.Log("Authenticated");
			ReflashingRanking();
		}
	    else {
	        Debug.Log("Failed to authenticate");
		}
	}
	
	void Active( bool success )
	{
	    Debug.Log( success ? "Active successfully" : "Failed to Active");
	}
	
	void ScoreActionCallback( IScore[] scores )
	{	
		if ( scores.Length > 0 )
		{
			// Each score overwrites _m_ranking, so the last rank wins, and an empty array leaves
			// it unchanged.
			foreach (IScore score in scores )
            {
				_m_ranking = score.rank;
            }
		}
	}
}
