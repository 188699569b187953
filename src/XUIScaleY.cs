/*
 * At start, picks a Y scale by comparing the screen's width-to-height ratio, rounded to two
 * decimals by formatting and reparsing, with several target ratios rounded the same way. Every
 * test runs, so a later match wins, and X and Z are set to 1; with no match the scale is left as
 * it is.
 */
using UnityEngine;

public class XUIScaleY : MonoBehaviour 
{
	public float m_yScale_9_16 = 1.0f;
	public float m_yScale_2_3 = 1.0f;
	public float m_yScale_10_16 = 1.0f;
    public float m_yScale_480_800 = 1.0f;
	
	void Start () 
	{
		// E.g. a 1080 × 1920 screen gives 0.5625, formatted as 0.56, which equals the rounded
		// 9/16.
		float aspect = System.Convert.ToSingle(((float)Screen.width/(float)Screen.height).ToString("F2"));
		if(aspect==System.Convert.ToSingle((9f/16f).ToString("F2")))
		{
			transform.localScale = new Vector3(1.0f,m_yScale_9_16,1.0f);
		}
		if(aspect==System.Convert.ToSingle((2f/3f).ToString("F2")))
		{
			transform.localScale = new Vector3(1.0f,m_yScale_2_3,1.0f);
		}
		if(aspect==System.Convert.ToSingle((10f/16f).ToString("F2")))
		{
			transform.localScale = new Vector3(1.0f,m_yScale_10_16,1.0f);
		}
        if (aspect == System.Convert.ToSingle((480f / 800f).ToString("F2")))
        {
            transform.localScale = new Vector3(1.0f, m_yScale_480_800, 1.0f);
        }
        if (aspect == System.Convert.ToSingle((0.5859375f).ToString("F2")))
        {
            transform.localScale = new Vector3(1.0f, m_yScale_480_800, 1.0f);
        }
        if (aspect == System.Convert.ToSingle((0.625f).ToString("F2")))
        {
            transform.localScale = new Vector3(1.0f, m_yScale_10_16, 1.0f);
        }
	}
}
