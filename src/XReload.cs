/*
 * A reload indicator. Awake finds the Animation and the child PackedSprites, Play shows both
 * sprites and runs the animation, and Stop hides them and stops it; Start calls Stop so it begins
 * hidden.
 */
using UnityEngine;

public class XReload : MonoBehaviour
{
	private PackedSprite _m_bk;
	private PackedSprite _m_hand;
	private Animation _m_anim;

	public void Play()
	{
		_m_bk.Hide(false);
		_m_hand.Hide(false);
		_m_anim.Play();
	}
	
	public void Stop()
	{
		_m_bk.Hide(true);
		_m_hand.Hide(true);
		_m_anim.Stop();
	}
	
	void Awake()
	{
		_m_anim = gameObject.GetComponent<Animation>();
        PackedSprite[] reloads = gameObject.GetComponentsInChildren<PackedSprite>();
        foreach (PackedSprite g in reloads)
        {
			// The child named "Reload" becomes the background and any other becomes the hand, so
			// if there are several others, the last one found wins.
			if (g.name == "Reload")
				_m_bk = g;
			else
				_m_hand = g;
        }
	}
	
    // Use this for initialization
    void Start ()
    {
		Stop();
    }
}
