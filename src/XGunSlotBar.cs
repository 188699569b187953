/*
 * Plays a slot-machine reel announcing a gift gun. ShowSlot stores a GenGiftDelegate and starts
 * the Slot coroutine. Slot asks the delegate once for the gun and clip bonus, then cycles the
 * highlight across the gun sprites so the reel stops on that gun. It then fades in a "+bonus"
 * label and clears everything after two seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Hands out a gift gun (equipped on the player) and returns its type; clipBonus gets the clips
/// it added. XGunSlotBar calls it once per reel and shows the result.
/// </summary>
public delegate XGun.Type GenGiftDelegate(out int clipBonus);

public class XGunSlotBar : MonoBehaviour {
    public PackedSprite[] m_guns;
    public PackedSprite[] m_gunsBk;
    public SpriteText[] m_gunsText;
    public AudioClip m_comboSuccess;

    /// <summary>
    /// Held only until Slot consumes it, then cleared, so each stored delegate yields one gift.
    /// </summary>
    private GenGiftDelegate _m_genGiftDelegate = null;

    /// <summary>
    /// A null argument keeps whatever delegate is stored; the coroutine is started by its name
    /// "Slot".
    /// </summary>
    public void ShowSlot(GenGiftDelegate del)
    {
        if (del != null)
            _m_genGiftDelegate = del;
        StartCoroutine("Slot");
    }

    protected void Start()
    {
        HideAllSlot();
        ClearText();
    }

    private IEnumerator Slot()
    {
        XMain.instance.soundEffect.PlayWithClip(m_comboSuccess);
        // With no delegate, the label reads "+-1" and the reel stops on slot 1.
        int clipBonus = -1;
        int gunIndex = 1;

        if(_m_genGiftDelegate != null)
        {
            XGun.Type t = _m_genGiftDelegate(out clipBonus);
            // Types not listed, such as Revolver, leave gunIndex at 1, and index 0 is never picked
            // here.
            switch (t)
            {
                case XGun.Type.Shotgun:
                    gunIndex = 1;
                    break;
                case XGun.Type.Rifle:
                    gunIndex = 2;
                    break;
                case XGun.Type.SniperRifle:
                    gunIndex = 3;
                    break;
                case XGun.Type.MachineGun:
                    gunIndex = 4;
                    break;
            }

            _m_genGiftDelegate = null;
        }

        // Three full turns plus gunIndex more steps: with 5 sprites and gunIndex 3, count is 19,
        // the last i is 18, and 18 % 5 = 3. The reel always ends on gunIndex while gunIndex is
        // below m_guns.Length.
        int count = m_guns.Length * 3 + 1 + gunIndex;
        for(int i = 0; i < count; ++i)
        {
            HightLightSlot(i % m_guns.Length);
            yield return new WaitForSeconds(0.05f); //Speed
        }

        // Lights the background of the winning slot once the reel has stopped.
        m_gunsBk[gunIndex].Hide(false);

        // Returns null when m_gunsText has no entry at gunIndex; the label animation is then
        // skipped.
        SpriteText refText = HightLightText(gunIndex);
        if(refText != null)
        {
            // The label starts transparent at four times its size.
            Color co = refText.Color;
            co.a = 0;
            refText.Color = co;
            refText.Text = "+" + clipBonus.ToString();
            refText.transform.localScale = new Vector3(4, 4, 1);
            // Alpha rises 0.1 and scale drops 0.25 (floored at 1) every 0.05 s, so about ten steps
            // take the scale from 4 to near 1.5.
            while (co.a < 1.0f)
            {
                co.a += 0.1f;
                refText.Color = co;
                
                Vector3 scale = refText.transform.localScale;
                scale.x = Mathf.Max(1f, scale.x - 0.25f);
                scale.y = Mathf.Max(1f, scale.y - 0.25f);
                refText.transform.localScale = scale;

                yield return new WaitForSeconds(0.05f); //Speed
            }
        }

        // Holds the result on screen for 2 s, then clears it.
        yield return new WaitForSeconds(2f);
        HideAllSlot();
        ClearText();
    }

    /// <summary>
    /// Shows only the sprite at index and restarts its animation 0; every other sprite is hidden.
    /// </summary>
    private void HightLightSlot(int index)
    {
        for (int i = 0; i < m_guns.Length; ++i)
        {
            PackedSprite g = m_guns[i];
            if (index == i)
            {
                g.Hide(false);
                g.PlayAnim(0);
            }
            else
                g.Hide(true);
        }
    }

    private SpriteText HightLightText(int index)
    {
        SpriteText resText = null;
        for(int i = 0; i < m_gunsText.Length; ++i)
        {
            SpriteText t = m_gunsText[i];
            if(index == i)
            {
                t.Hide(false);
                resText = t;
            }
            else
            {
                t.Hide(true);
            }
        }

        return resText;
    }

    /// <summary>
    /// Start calls these, so nothing is visible until ShowSlot runs.
    /// </summary>
    private void HideAllSlot()
    {
        foreach (PackedSprite g in m_guns)
            g.Hide(true);
        foreach (PackedSprite g in m_gunsBk)
            g.Hide(true);
    }

    private void ClearText()
    {
        foreach (SpriteText t in m_gunsText)
            t.Text = string.Empty;
    }
}
