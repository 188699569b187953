/*
 * Enemy-side weapon: OnAttack applies m_damage to the player immediately and plays the optional
 * attack clip through the shared sound effect player.
 */
using UnityEngine;

public class XWeapon : MonoBehaviour
{
    public AudioClip m_attackSound = null;
    public float m_range = 10f;
    public int m_damage = 10;

    public float range
    {
        get { return m_range; }
    }

    public int damage
    {
        get { return m_damage; }
    }

    public virtual void OnAttack(XPlayer player, Vector3 pos)
    {
        player.OnHit(m_damage);

        if (m_attackSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_attackSound);
        }
    }
}
