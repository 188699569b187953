/*
 * Serializable per-level grenade settings, each holding a name and an equip limit.
 */
using UnityEngine;

public class XGrenade : MonoBehaviour
{
    [System.Serializable]
    public class XLevelAdditionData
    {
        public string m_name = string.Empty;
        public int m_maxEquip = 2;
    }
    public XLevelAdditionData[] m_levelAdditionData;
    
}
