/*
 * Scrolls the renderer material's main texture offset each frame along a normalized direction,
 * with each axis scaled by the absolute value of its own speed. An axis whose offset leaves the
 * range -1 to 1 snaps back to 0.
 */
using UnityEngine;

[AddComponentMenu("ProjectX/ArtAsset/XFlowTextureUV")]
public class XFlowTextureUV : MonoBehaviour
{
    public Vector2 m_speed = new Vector2(1, 1);
    public Vector2 m_direction = new Vector2(1, 1);

    private Vector2 m_offset = Vector2.zero;


    protected void Update()
    {
        Vector2 velocity = m_direction.normalized;

        m_speed.x = Mathf.Abs(m_speed.x);
        m_speed.y = Mathf.Abs(m_speed.y);
        m_offset.x += velocity.x * m_speed.x * Time.deltaTime;
        m_offset.y += velocity.y * m_speed.y * Time.deltaTime;

        if (m_offset.x > 1 || m_offset.x < -1)
        {
            m_offset.x = 0;
        }

        if (m_offset.y > 1 || m_offset.y < -1)
        {
            m_offset.y = 0;
        }

        renderer.material.SetTextureOffset("_MainTex", m_offset);
    }
}
