/*
 * Rifle that pushes a hit unit back with recoil: OnHitPreEffect sets the recoil to -m_recoil, and
 * each OnHitEffect call eases it toward zero.
 */
using UnityEngine;

public class XRifle : XGun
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

    float _m_curRecoil = 0f;

    public float m_recoil = 3f;

    public override void OnHitPreEffect(XBaseAI ai)
    {
        _m_curRecoil = -m_recoil;
    }

    public override void OnHitEffect(XBaseAI ai, XAIState.State preState)
    {
        float refVelocity = 0f;
        // refVelocity starts at zero on every call, so no damping velocity carries over between
        // frames; the unit moves recoil × deltaTime on z.
        _m_curRecoil = Mathf.SmoothDamp(_m_curRecoil, 0, ref refVelocity, 0.1f);
        ai.unit.Translate(new Vector3(0f, 0f, _m_curRecoil * Time.deltaTime));
    }

    protected override void Init()
    {
        _m_type = Type.Rifle;
    }
}
