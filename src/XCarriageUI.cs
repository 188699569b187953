using UnityEngine;

/// <summary>
/// Wraps one swappable carriage child; every accessor falls back to a default when no carriage is
/// equipped.
/// </summary>
public class XCarriageUI : MonoBehaviour
{
	XShake _m_shake = null;
	XCarriage _m_bonusHP = null;
	
	public XShake shake{get{return _m_shake;}}
	
	public int bonusHP{
		get{
			if (_m_bonusHP != null)
			{
				return _m_bonusHP.m_bonusHP;
			}
			
			return 0;
		}
	}
	
	public int maxHP{
		get{
			if (_m_bonusHP != null)
			{
				return _m_bonusHP.m_maxHP;
			}
			
			// With no carriage equipped the charge bar still has a nonzero maximum of 100.
			return 100;
		}
	}
	
	public float horsePower{
		get{
			if (_m_bonusHP != null)
			{
				return _m_bonusHP.horsePower;
			}
					
			return 0;
		}
		
		set{
			if (_m_bonusHP != null)
			{
				_m_bonusHP.horsePower = value;
			}
		}
	}
	
	public void PowerUp()
	{
		if (_m_bonusHP != null)
		{
			_m_bonusHP.PowerUp();
		}
	}

	/// <summary>
	/// Replaces any equipped carriage; if loading the skin yields nothing, the current one stays.
	/// </summary>
	public void EquipCarriage(string name)
	{
		string path = XResourcePaths.m_CarriageSkin + name;
		
		GameObject newCarriage = (GameObject)GameObject.Instantiate(Resources.Load(path));
		
		if (newCarriage != null)
		{
			if (_m_bonusHP != null)
			{
				// Unhook before destroying so the old carriage cannot drive the bar after the
				// swap.
				_m_bonusHP.RemoveOnChargingPowerDelegate(OnChargingPowerCallback);
				
				GameObject.Destroy(_m_bonusHP.gameObject);
				
				_m_bonusHP = null;
			}
			
			newCarriage.transform.parent = transform;
		
			newCarriage.transform.localPosition = Vector3.zero;
			
			_m_bonusHP = newCarriage.GetComponent<XCarriage>();
				
			PackedSprite[] list0 = newCarriage.GetComponentsInChildren<PackedSprite>();
		
			foreach(PackedSprite one in list0)
			{
				// Child sprites must render through the GUI camera or they are drawn by the wrong
				// camera.
				one.RenderCamera = XGameRuleManager.instance.gui.m_cameraGUI1;
			}
			
			EZScreenPlacement[] list1 = newCarriage.GetComponentsInChildren<EZScreenPlacement>();
		
			foreach(EZScreenPlacement one in list1)
			{
				one.RenderCamera = XGameRuleManager.instance.gui.m_cameraGUI1;
			}
			
			// Subscribe last, once the new carriage is fully placed and retargeted.
			_m_bonusHP.AddOnChargingPowerDelegate(OnChargingPowerCallback);
		}
	}
	
	// Use this for initialization
	protected void Awake () 
	{
		_m_shake = GetComponent<XShake>();
		
		EquipCarriage(XMain.instance.commonData.GetNameOfCarriageLV());
	}
	
	private void OnChargingPowerCallback(float power)
	{
		XGameRuleManager.instance.gui.SetHorsePowerBar(power);
	}
}
