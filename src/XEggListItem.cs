/*
 * Fills a row of egg slots. Awake puts a default egg on each position transform. AssignEgg loads
 * the named egg icon, hides that slot's default egg and places the icon there with the given data.
 */
using UnityEngine;

public class XEggListItem : MonoBehaviour 
{
	public Transform[] m_eggIconPos;
	public XEgg m_defaultEggPrefab = null;
	XEgg[] _m_defaultEgg = null;
	
	public void AssignEgg(XEggItem itemData)
	{
		GameObject icon = (GameObject)GameObject.Instantiate(Resources.Load(XResourcePaths.m_EggIcon+itemData.m_name));
		// Each egg has its own place in the row of three: its id within the row.
		int index = itemData.m_id % 3;
		
		if (icon != null)
		{
			if (_m_defaultEgg[index] != null)
			{	
				_m_defaultEgg[index].gameObject.SetActive(false);
			}
			
			icon.transform.parent = m_eggIconPos[index];
		
			icon.transform.localPosition = Vector3.zero;
			
			XEgg egg = icon.GetComponent<XEgg>();
			egg.m_data = itemData;
		}
	}
	
	// Use this for initialization
	protected void Awake () 
	{
		_m_defaultEgg = new XEgg[m_eggIconPos.Length];
		
		for(int i = 0; i < m_eggIconPos.Length; i++)
		{
			if (m_defaultEggPrefab != null)
			{
				_m_defaultEgg[i] = GameObject.Instantiate(m_defaultEggPrefab) as XEgg;
				
				_m_defaultEgg[i].transform.parent = m_eggIconPos[i];
	
				_m_defaultEgg[i].transform.localPosition = Vector3.zero;
			}
		}
	}
}
