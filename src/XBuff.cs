/*
 * Holds serializable buff data: an item record, plus three option groups that each have an On
 * switch.
 */
using System;

[System.Serializable]
public class XBuffItem
{
	public int m_id = -1;
	public string m_name = string.Empty;
    public string m_desc = string.Empty;
    public float m_probability;
}

public class XBuff : UnityEngine.MonoBehaviour
{
	[System.Serializable]
	public class BonusMile
	{
        public bool On;
		public float m_bonusMile;
	}
	
	[System.Serializable]
	public class C2M
	{
        public bool On;
		public float m_100CoinsToMile;
		public float CoinsToMile(int coin)
		{
			// The division is done in floats, so partial hundreds count. For example, 250 coins at
			// a rate of 2 gives 2.5 × 2 = 5.
			return (((float)coin)/100f)*m_100CoinsToMile;
		}
	}

	[System.Serializable]
	public class WeaponsMaxClip
	{
       public bool On;
       public XGun.Type type = XGun.Type.Shotgun;
	}

    public BonusMile m_bonusMile = new BonusMile();
    public C2M m_c2m = new C2M();
    public WeaponsMaxClip m_weaponMaxClip = new WeaponsMaxClip();

	public XBuffItem m_data = new XBuffItem();
}
