/*
 * Serializable record of one egg: probability, ranking, id, name and description.
 */
using UnityEngine;

[System.Serializable]
public class XEggItem 
{
	//00B1|回数に引っ掛かる確率
	//00B2|ランク
	
	public float m_probability = 0;
	public int m_ranking = 0;
	
	public int m_id = -1;
	public string m_name = string.Empty;
	public string m_desc = string.Empty;
}
