/*
 * Shows two sprites, flashes them together and hides them again; Start hides them at first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XSpeed : MonoBehaviour
{
    public PackedSprite m_top;
    public PackedSprite m_button;

    public void Show()
    {
        m_top.Hide(false);
        m_button.Hide(false);
        StartCoroutine("Flashing");
    }

    protected void Start()
    {
        m_top.Hide(true);
        m_button.Hide(true);
    }

    private IEnumerator Flashing()
    {
        int i = 0;
        while (i < 8)
        {
            Color color = m_top.Color;

            // Switches between full and 0.3 alpha. Eight steps 0.06 seconds apart take about half
            // a second, and then both sprites are hidden.
            if (color.a == 1.0f)
            {
                color.a = 0.3f;
            }
            else
            {
                color.a = 1.0f;
            }

            m_top.Color = m_button.Color = color;

            i++;

            yield return new WaitForSeconds(0.06f);
        }

        m_top.Hide(true);
        m_button.Hide(true);
    }
}
