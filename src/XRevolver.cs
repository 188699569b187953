/*
 * Gun whose Init sets the Revolver type, which the base clip setter pins at 20 clips; hit effects
 * are copies of an optional prefab.
 */
using UnityEngine;

public class XRevolver : XGun
{
    public XSFX m_hitSFX;

    public override XSFX GetHitSFX()
    {
        if (m_hitSFX != null)
        {
            return Instantiate(m_hitSFX) as XSFX;
        }

        return null;
    }

    public override void OnLoaded()
    {
        base.OnLoaded();
    }

    public override void OnUnLoaded()
    {
        base.OnUnLoaded();
    }

    protected override void Init()
    {
        _m_type = Type.Revolver;
    }
}
