using UnityEngine;

public class XRevolver : XGun
{
    public XSFX m_hitSFX;

    public override XSFX GetHitSFX()
    {
        if (m_hitSFX != null)
        {
            XSFX ret = Instantiate(m_hitSFX) as XSFX;

            return ret;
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
