/*
 * Sniper variant: while loaded it sets the global question mode to Discount, and it restores Org
 * on unload. Without a focus, it matches only the first input string against each Enemy-tagged
 * unit. It takes the focus only when the hit left the unit's m_numOfWorld unchanged; a changed
 * count or a checkmate spends a clip outside Bonus rounds. With a focus, it behaves as the base
 * gun, including the Jam sound on a full miss.
 */
using UnityEngine;

public class XSniperRifle : XGun
{
    public XSFX m_hitSFX;

    public float m_far = 50f;
    public float m_near = 25f;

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
        XGameRuleManager.instance.globalQMode = XQuestion.Mode.Discount;
    }

    public override void OnUnLoaded()
    {
        base.OnUnLoaded();
        XGameRuleManager.instance.globalQMode = XQuestion.Mode.Org;
    }

    protected override void Init()
    {
        _m_type = Type.SniperRifle;
    }

    protected override void AttackProcess(ref string[] inputArray)
    {
        if (focusEnemy == null)
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject enemy in enemies)
            {
                XUnit it = enemy.GetComponent<XUnit>();
                // Captured before OnHit so a change made by the hit can be detected. Example: 2
                // before and 1 after means no focus is taken and a clip is spent.
                int curCount = it.m_numOfWorld;

                if (it.OnHit(inputArray[0]))
                {
                    if (!it.isCheckmate)
                    {
                        if (it.m_numOfWorld == curCount)
                        {
                            focusEnemy = it;
                            // Unlike the base gun, other enemies are not given
                            // TransQuestion(0.35f) here.
                            XGameRuleManager.instance.gui.keyboard.ShowButtonFireLoop(it.GetNextAnsChar());
                        }
                        else
                        {
                            if (XGameRuleManager.instance.curRound.mode != XGameRound.Mode.Bonus)
                            {
                                --clip;
                            }
                        }
                    }
                    else
                    {
                        if (XGameRuleManager.instance.curRound.mode != XGameRound.Mode.Bonus)
                        {
                            --clip;
                        }
                    }

                    // NOTE: not loop anymore in Android!
                    sound.PlayWithIndex(Random.Range((int)Sound.Fire1, (int)Sound.Fire2 + 1));

                    XGameRuleManager.instance.gui.keyboard.gunGroup.curGun.Fire();
                    XGameRuleManager.instance.gui.keyboard.ShowButtonFire(inputArray[0]);
                    // The first enemy that accepts the input ends the scan.
                    break;
                }
                else
                {
                    // Every non-matching enemy scanned before the hit gets OnMiss, since only one
                    // input is tried.
                    it.OnMiss(inputArray[0]);
                }
            }
        }
        else
        {
            bool isHited = false;
            for (int i = 0; i < inputArray.Length; ++i)
            {
                string input = inputArray[i];
                if (focusEnemy.OnHit(input))
                {
                    if (focusEnemy != null)
                    {
                        XGameRuleManager.instance.gui.keyboard.ShowButtonFireLoop(focusEnemy.GetNextAnsChar());
                    }
                    else
                    {
                        if (XGameRuleManager.instance.curRound.mode != XGameRound.Mode.Bonus)
                        {
                            --clip;
                        }
                    }

                    // NOTE: not loop anymore in Android!
                    sound.PlayWithIndex(Random.Range((int)Sound.Fire1, (int)Sound.Fire2 + 1));

                    XGameRuleManager.instance.gui.keyboard.gunGroup.curGun.Fire();
                    XGameRuleManager.instance.gui.keyboard.ShowButtonFire(input);
                    isHited = true;
                    break;
                }
                else if (i == 0)
                {
                    focusEnemy.OnMiss(input);
                }
            }

            if (!isHited)
            {
                sound.PlayWithIndex((int)Sound.Jam);
            }
        }
    }
}
