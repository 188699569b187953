/*
 * Holds the player's carriage object as a child and passes HP, horse power and power-up requests
 * through to its XCarriage component. While no carriage is attached it returns 0 bonus HP, 100 max
 * HP and 0 horse power. Awake finds the XShake component and equips the carriage named by the
 * common data's level. EquipCarriage can later swap in another carriage: it loads the new prefab
 * from resources, unhooks and destroys the old carriage, parents the new one here and points its
 * sprites at the first GUI camera.
 */
using UnityEngine;

public class XCarriageUI : MonoBehaviour
{
	XShake _m_shake = null;
	XCarriage _m_carriage = null;
	
	public XShake shake{get{return _m_shake;}}
	
	public int bonusHP{
		get{
			if (_m_carriage != null)
			{
				return _m_carriage.m_bonusHP;
			}
			
			return 0;
		}
	}
	
	public int maxHP{
		get{
			if (_m_carriage != null)
			{
				return _m_carriage.m_maxHP;
			}
			
			return 100;
		}
	}
	
	public float horsePower{
		get{
			if (_m_carriage != null)
			{
				return _m_carriage.horsePower;
			}
					
			return 0;
		}
		
		set{
			if (_m_carriage != null)
			{
				_m_carriage.horsePower = value;
			}
		}
	}
	
	public void PowerUp()
	{
		if (_m_carriage != null)
		{
			_m_carriage.PowerUp();
		}
	}

	public void EquipCarriage(string name)
	{
		string path = XResourcePaths.m_CarriageSkin + name;
		
		GameObject newCarriage = (GameObject)GameObject.Instantiate(Resources.Load(path));
		
		if (newCarriage != null)
		{
			if (_m_carriage != null)
			{
				// Removing the callback first means only the new carriage feeds the GUI
				// horse-power bar.
				_m_carriage.RemoveOnChargingPowerDelegate(OnChargingPowerCallback);
				
				GameObject.Destroy(_m_carriage.gameObject);
				
				_m_carriage = null;
			}
			
			newCarriage.transform.parent = transform;
		
			newCarriage.transform.localPosition = Vector3.zero;
			
			_m_carriage = newCarriage.GetComponent<XCarriage>();
				
			PackedSprite[] sprites = newCarriage.GetComponentsInChildren<PackedSprite>();
		
			foreach(PackedSprite one in sprites)
			{
				one.RenderCamera = XGameRuleManager.instance.gui.m_cameraGUI1;
			}
			
			EZScreenPlacement[] placements = newCarriage.GetComponentsInChildren<EZScreenPlacement>();
		
			foreach(EZScreenPlacement one in placements)
			{
				one.RenderCamera = XGameRuleManager.instance.gui.m_cameraGUI1;
			}
			
			_m_carriage.AddOnChargingPowerDelegate(OnChargingPowerCallback);
		}
	}
	
	// Use this for initialization
	protected void Awake () 
	{
		_m_shake = GetComponent<XShake>();
		
		EquipCarriage(XMain.instance.commonData.GetNameOfCarriageLV());
	}
	
	/// <summary>
	/// Forwards each charging-power report from the carriage to the GUI horse-power bar.
	/// </summary>
	private void OnChargingPowerCallback(float power)
	{
		XGameRuleManager.instance.gui.SetHorsePowerBar(power);
	}
}
