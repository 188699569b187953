/*
 * Recharges a power value from 0 to 1 over m_powerChargingTime seconds and reports it to listeners
 * every frame. PowerUp spends a full charge only when XGameRuleManager accepts the speed-up.
 */
using UnityEngine;

public class XCarriage : MonoBehaviour
{
    public delegate void OnChargingPowerDelegate(float power);

    public int m_maxHP = 100;
    public int m_bonusHP = 0;
    public float m_powerChargingTime = 5.0f;

    public float horsePower
    {
        get { return _m_horsePower; }
        set { _m_horsePower = value; }
    }

    public void PowerUp()
    {
        // Power resets to 0 only when it is full and SpeedUpMoment returns true. Otherwise the
        // charge is kept.
        if (_m_horsePower >= 1.0f && XGameRuleManager.instance.SpeedUpMoment(1.5f, 1.75f))
        {
            _m_horsePower = 0;
        }
    }
	
	public void SetOnChargingPowerDelegate(OnChargingPowerDelegate del)
	{
		_m_onChagingPowerDel = del;
	}
	
	public void AddOnChargingPowerDelegate(OnChargingPowerDelegate del)
	{
		_m_onChagingPowerDel += del;
	}
	
	public void RemoveOnChargingPowerDelegate(OnChargingPowerDelegate del)
	{
		_m_onChagingPowerDel -= del;
	}

	protected void Start()
	{
		EZScreenPlacement[] placements = GetComponentsInChildren<EZScreenPlacement>();
		foreach (EZScreenPlacement screenPlacement in placements)
		{
			Vector3 pos = screenPlacement.transform.localPosition;
			pos.z = 0;
			screenPlacement.transform.localPosition = pos;
		}
	}

    protected void Update()
    {
        if (_m_horsePower < 1.0f)
        {
            if (_m_powerChargingTimeCount < m_powerChargingTime)
            {
                // Power is computed before the time is added, so it lags by one frame. For
                // example, with a charging time of 5 and 2.5 s counted, power is 0.5. It snaps to
                // 1 once the count reaches the charging time.
                _m_horsePower = _m_powerChargingTimeCount / m_powerChargingTime;
                _m_powerChargingTimeCount += Time.deltaTime;
            }
            else if (_m_horsePower != 1.0f)
            {
                _m_horsePower = 1.0f;
            }
        }
        else
        {
            // The counter is cleared while power is full, so the next drain starts charging again
            // from zero.
            _m_powerChargingTimeCount = 0;
        }

		if (_m_onChagingPowerDel != null)
		{	
			// Listeners are called every frame, even when the value has not changed.
			_m_onChagingPowerDel(_m_horsePower);
		}
    }

    private float _m_horsePower = 1.0f;
    private float _m_powerChargingTimeCount = 0.0f;
	private OnChargingPowerDelegate _m_onChagingPowerDel;
}
