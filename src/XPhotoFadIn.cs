/*
 * BringIn unhides the front and back sprites and plays the object's Animation; Hide only hides the
 * sprites and does not stop the animation.
 */
using UnityEngine;

public class XPhotoFadIn : MonoBehaviour {

	public PackedSprite				m_frontSP;
	public PackedSprite				m_backSP;

	private Animation				_m_animation;
	
	void Awake () 
	{
		_m_animation = GetComponent<Animation>();
	}

	public void BringIn()
	{
		m_frontSP.Hide(false);
		m_backSP.Hide(false);

		_m_animation.Play();
	}

    public void Hide() {
        m_frontSP.Hide(true);
		m_backSP.Hide(true);
    }
}
