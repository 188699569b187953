/*
 * Moves a radio button's child label down 3 units when the button becomes selected and back up 3
 * units when it is cleared.
 */
using UnityEngine;

public class XWeaponRadioBut : MonoBehaviour 
{
	private UIRadioBtn _m_radioBut;
	private SpriteText _m_text;

	protected void Awake(){
		_m_radioBut = GetComponent<UIRadioBtn>();
		if(_m_radioBut != null){
			_m_radioBut.AddValueChangedDelegate(ValueChangedDelegate);
		}
		_m_text = GetComponentInChildren<SpriteText>();
	}

	/// <summary>
	/// The offsets are applied to the current position, so the selected and cleared states differ
	/// by exactly 3 units.
	/// </summary>
	private void ValueChangedDelegate(IUIObject obj){
		UIRadioBtn radioBut = (UIRadioBtn)obj;
		Vector3 pos = _m_text.transform.localPosition;
		if(radioBut.Value){
			pos.y -= 3;
		}else{
			pos.y += 3;
		}
		_m_text.transform.localPosition = pos;
	}
}
