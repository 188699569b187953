/*
 * Pops up a window for one egg item. Show activates it, sets the description, places a loaded egg
 * icon under m_redPos with control disabled, and lines up one star per ranking point around
 * m_rankingRefPos. OnClose destroys the queued stars and m_redPos's first child, then hides the
 * window. Start hides it at launch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XShowEggWindow : MonoBehaviour 
{
	public SpriteText m_message = null;

	public UIPanel m_panel = null;

	public Transform m_redPos = null;

	public Transform m_rankingRefPos = null;
	public PackedSprite m_rankingStar = null;

	public AudioClip m_popSound = null;
	public AudioClip m_butClickSound = null;

	/// <summary>
	/// Holds every star Show creates, so that OnClose can destroy them.
	/// </summary>
	Queue<PackedSprite> _m_rankingStarQueue = new Queue<PackedSprite>();

	public string message
	{
		set 
		{ 
			if(m_message != null)
			{
				m_message.Text = value;
			}
		}
	}

	public void Show(XEggItem data)
	{
		gameObject.SetActiveRecursively(true);
		m_panel.BringIn();

		m_message.Text = data.m_desc;

		GameObject go = Instantiate(Resources.Load(XResourcePaths.m_EggIcon + data.m_name)) as GameObject;
		if(go != null)
		{
			go.transform.parent = m_redPos;
			go.transform.localPosition = Vector3.zero;
			XEgg xEgg = go.GetComponent<XEgg>();
			xEgg.transform.localScale = new Vector3(xEgg.m_scale.x, xEgg.m_scale.y, 1);
			xEgg.controlIsEnabled = false;
		}


		if(data.m_ranking > 0)
		{
			int count = data.m_ranking - 1;
			// Centres the stars, which are spaced 60 apart. With ranking 3, startOffset is 60, so
			// the stars land at x -60, 0 and 60.
			float startOffset = 60 * count * 0.5f;
			
			for(int i=0; i<data.m_ranking; i++)
			{
				PackedSprite sprite = Instantiate(m_rankingStar) as PackedSprite;
				sprite.transform.parent = m_rankingRefPos;
				sprite.transform.localPosition = Vector3.zero;
				Vector3 p = sprite.transform.localPosition;
				p.x = 60 * i - startOffset;
				sprite.transform.localPosition = p;
				sprite.transform.localScale = new Vector3(1,1,1);
				
				_m_rankingStarQueue.Enqueue(sprite);
			}
		}
		
		if(m_popSound != null)
		{
			XMain.instance.soundEffect.PlayWithClip(m_popSound);
		}
	}

	public void OnClose()
	{
		if(m_butClickSound != null)
		{
			XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
		}

		while(_m_rankingStarQueue.Count > 0)
		{
			PackedSprite sprite = _m_rankingStarQueue.Dequeue();
			Destroy(sprite.gameObject);
		}

		// Removes the icon that Show parented here, taken as child 0 of m_redPos.
		Destroy(m_redPos.GetChild(0).gameObject);
		gameObject.SetActiveRecursively(false);
	}

	// Use this for initialization
	protected void Start () {

		gameObject.SetActiveRecursively(false);
	}
}
