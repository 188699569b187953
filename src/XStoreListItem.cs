/*
 * One row of a store list. It keeps the item ID, shows the name, description, note and price,
 * picks an icon, and shows a sold-out overlay that also disables the buy button. A press on the
 * buy button passes the ID and the row itself to every registered delegate.
 */
using UnityEngine;

public class XStoreListItem : MonoBehaviour
{
    /// <summary>
    /// OnBuyBut ignores the bool that handlers return.
    /// </summary>
    public delegate bool OnBuyDelegate(int itemId, XStoreListItem item);
    public SpriteText m_desc;
    public SpriteText m_ps;
    public SpriteText m_name;
    public SpriteText m_price;
    public PackedSprite m_soldout;
    public UIButton m_buyBut;
    public PackedSprite[] m_iconSprite;

    public Transform m_iconPos;

    public PackedSprite m_bk;

    private OnBuyDelegate _m_onBuyDelegate;
    /// <summary>
    /// Stays -1 until the store assigns an ID.
    /// </summary>
    private int _m_id = -1;

    /// <summary>
    /// Icon loaded from a prefab; once it exists, later prefab icon values are ignored.
    /// </summary>
    private GameObject _m_icon = null;

    public int id
    {
        get { return _m_id; }
        set { _m_id = value; }
    }

    public int icon
    {
        set
        {
            // Values 5 to 8 pick one of the built-in sprites at index value - 5 and hide the
            // others: 7 makes m_iconSprite[2] opaque. Any other value hides all built-in sprites
            // and loads a prefab.
            if (value >= 5 && value <= 8)
            {
                value -= 5;

                for (int i = 0; i < m_iconSprite.Length; i++)
                {
                    PackedSprite ps = m_iconSprite[i];

                    if (value == i)
                    {
                        Color color = ps.Color;
                        color.a = 1.0f;
                        ps.Color = color;
                    }
                    else
                    {
                        Color color = ps.Color;
                        color.a = 0;
                        ps.Color = color;
                    }
                }
            }
            else if (_m_icon == null)
            {
                foreach (PackedSprite ps in m_iconSprite)
                {
                    Color color = ps.Color;
                    color.a = 0;
                    ps.Color = color;
                }

                GameObject icon = Instantiate(Resources.Load(XResourcePaths.m_StoreIcon + value)) as GameObject;

                if (icon != null)
                {
                    icon.transform.parent = m_iconPos;
                    icon.transform.localPosition = Vector3.zero;

                    _m_icon = icon;
                }
            }
        }
    }

    public int price
    {
        set
        {
            m_price.Text = value.ToString();
        }
    }

    public string desc
    {
        set
        {
            m_desc.Text = value;
        }
    }

    public string ps
    {
        set
        {
            m_ps.Text = value;
        }
    }

    public string itemName
    {
        set
        {
            m_name.Text = value;
        }
    }

    private bool _m_soldOut = false;

    public bool soldout
    {
        get { return _m_soldOut; }
        set
        {
            _m_soldOut = value;

            if (_m_soldOut)
            {
                // A sold-out item cannot be bought again and shows the overlay.
                m_buyBut.controlIsEnabled = false;
                ShowSoldOut(true);
            }
            else
            {
                m_buyBut.controlIsEnabled = true;
                ShowSoldOut(false);
            }
        }
    }

    public void SetOnBuyDelegate(OnBuyDelegate del)
    {
        // Replaces every handler, while AddOnBuyDelegate combines with those already present.
        _m_onBuyDelegate = del;
    }

    public void AddOnBuyDelegate(OnBuyDelegate del)
    {
        _m_onBuyDelegate += del;
    }

    public void RemoveOnBuyDelegate(OnBuyDelegate del)
    {
        _m_onBuyDelegate -= del;
    }

    public void OnBuyBut()
    {
        if (_m_onBuyDelegate != null)
        {
            // Every combined handler runs, in the order they were added.
            _m_onBuyDelegate(_m_id, this);
        }
    }

    protected void Awake()
    {
        // A row starts with no overlay and no visible built-in icon until icon is set.
        ShowSoldOut(false);

        foreach (PackedSprite ps in m_iconSprite)
        {
            Color color = ps.Color;
            color.a = 0;
            ps.Color = color;
        }
    }

    private void ShowSoldOut(bool enable)
    {
        Color color = m_soldout.Color;

        if (enable)
        {
            color.a = 1.0f;
        }
        else
        {
            color.a = 0f;
        }

        m_soldout.Color = color;
    }
}
