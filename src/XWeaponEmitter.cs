/*
 * Ranged enemy weapon: instead of damaging at once, it spawns a bullet at pos, which later applies
 * its own m_damage.
 */
using UnityEngine;

public class XWeaponEmitter : XWeapon
{
    public XWeaponBullet m_bullet;

    public override void OnAttack(XPlayer player, Vector3 pos)
    {
        if (m_bullet != null)
        {
            XWeaponBullet bullet = Instantiate(m_bullet) as XWeaponBullet;
            if (bullet != null)
            {
                // The bullet is parented under the rule manager; the sound plays only when a
                // bullet prefab is set.
                bullet.trans.parent = XGameRuleManager.instance.transform;
                bullet.trans.position = pos;
            }

            if (m_attackSound != null)
            {
                XMain.instance.soundEffect.PlayWithClip(m_attackSound);
            }
        }
    }
}
