/*
 * Makes an egg icon clickable. Awake points its UIButton at ShowEgg, which opens the shared egg
 * window with this egg's data unless the egg is a default placeholder. Awake also moves the child
 * sprite 2 units along z.
 */
using UnityEngine;

public class XEgg : MonoBehaviour 
{
	public bool m_isDefault = false;
	
	public Vector2 m_scale = new Vector2(2.25f, 2.25f); 
	
	public XEggItem m_data = new XEggItem();
	
	UIButton _m_but = null;
	public bool controlIsEnabled{
		get{
			return !_m_but.IsHidden();
		}
		
		set{
			_m_but.Hide(!value);
		}
	}
	
	public void ShowEgg()
	{
		if (m_isDefault == false)
		{
			XMain.instance.m_showEggWindow.Show(m_data);
		}
	}

	// Use this for initialization
	protected void Awake () 
	{
		_m_but = GetComponent<UIButton>();
		if (_m_but != null)
		{
			_m_but.scriptWithMethodToInvoke = this;
			_m_but.methodToInvoke = "ShowEgg";
		}
		
		
		
		PackedSprite sprite = GetComponentInChildren<PackedSprite>();
		if (sprite != null)
		{
			sprite.transform.Translate(new Vector3(0, 0, 2));
		}
	}
}
