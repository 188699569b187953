using UnityEngine;

public class XMachineGun : XGun
{
    public XSFX m_hitSFX;

    /// <summary>
    /// Each call makes a new copy of the hit effect; the caller owns it.
    /// </summary>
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
        // Switches every question to this mode while held; OnUnLoaded sets Org (no global mode),
        // which gives each question its own mode back.
        XGameRuleManager.instance.globalQMode = XQuestion.Mode.FirstOne;
    }

    public override void OnUnLoaded()
    {
        base.OnUnLoaded();
        XGameRuleManager.instance.globalQMode = XQuestion.Mode.Org;
    }

    protected override void Init()
    {
        _m_type = Type.MachineGun;
    }
}
