/*
 * Fills one achievement row through write-only properties. icon instantiates the prefab found at
 * the icon path plus the number and places it at m_iconPos; the others write into their SpriteText
 * labels, with coin prefixed by a plus sign.
 */
using UnityEngine;

public class XAchievementListItem : MonoBehaviour {
	public SpriteText m_desc;
	public SpriteText m_name;
	public SpriteText m_coin;
	public Transform m_iconPos;
	public PackedSprite m_bk;
	
	public int icon {
		set {
			Object prefab = Resources.Load(XResourcePaths.m_AchievementIcon+value);
			// A missing prefab leaves the row without an icon and raises no error; each set adds
			// another icon and none are removed.
			GameObject icon = prefab != null ? Instantiate( prefab ) as GameObject : null;
			if(icon != null) {
				icon.transform.parent = m_iconPos;
				icon.transform.localPosition = Vector3.zero;
			}
		}
	}
	
	public int coin {
		set {
			m_coin.Text = "+" + value.ToString();
		}
	}
	
	public string desc {
		set {
			m_desc.Text = value;
		}
	}
	
	/// <summary>
	/// Hides the inherited Unity name, so setting it through this type changes the label, not the
	/// object's name.
	/// </summary>
	public string name {
		set {
			m_name.Text = value;
		}
	}
	
	protected void Awake() {
	}
}
