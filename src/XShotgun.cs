/*
 * Shotgun variant of the attack. The main hit works as in the base gun, then other Enemy-tagged
 * units receive OnShotgunHit as splash. _m_curFocusEnemies is reset on each attack and limits the
 * splash against m_numOfEnemies. Unlike the base gun, scans end with break instead of return, and
 * a complete miss plays no Jam sound.
 */
using UnityEngine;

public class XShotgun : XGun
{
    public XSFX m_hitSFX;

    /// <summary>
    /// Limit compared with _m_curFocusEnemies. Each splash hit adds 2 to that count, so the default
    /// of 3 allows two splash hits.
    /// </summary>
    public int m_numOfEnemies = 3;

    private int _m_curFocusEnemies = 0;

    public override XSFX GetHitSFX()
    {
        if (m_hitSFX != null)
        {
            return Instantiate(m_hitSFX) as XSFX;
        }

        return null;
    }

    protected override void Init()
    {
        _m_type = Type.Shotgun;
    }

    protected override void AttackProcess(ref string[] inputArray)
    {
        _m_curFocusEnemies = 0;
        if (focusEnemy == null)
        {
            bool firstHit = false;
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject enemy in enemies)
            {
                XUnit it = enemy.GetComponent<XUnit>();
                for (int i = 0; i < inputArray.Length; ++i)
                {
                    string input = inputArray[i];
                    if (it.OnHit(input))
                    {
                        firstHit = true;
                        if (!it.isCheckmate)
                        {
                            focusEnemy = it;
                            XGameRuleManager.instance.gui.keyboard.ShowButtonFireLoop(it.GetNextAnsChar());
                            foreach (GameObject other in enemies)
                            {
                                XUnit unit = other.GetComponent<XUnit>();
                                if (unit != focusEnemy)
                                {
                                    unit.TransQuestion(0.35f);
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

                        // NOTE: not loop anymore in Android but to random play fire1/2!
                        sound.PlayWithIndex(Random.Range((int)Sound.Fire1, (int)Sound.Fire2 + 1));

                        XGameRuleManager.instance.gui.keyboard.gunGroup.curGun.Fire();
                        XGameRuleManager.instance.gui.keyboard.ShowButtonFire(input);
                        break;
                    }
                    else if (i == 0)
                    {
                        it.OnMiss(input);
                    }
                }

                // Scanning stops after the first enemy that accepts an input, so later enemies get
                // no OnMiss.
                if (firstHit)
                {
                    break;
                }
            }

            // Splash happens only when a focus was set, meaning the main hit did not checkmate.
            // Each success adds 1, and the post-increment adds 1 more: with m_numOfEnemies 3, the
            // count goes to 1 (compare fails, becomes 2), then to 3 (compare passes, break), so
            // two units are hit.
            if (focusEnemy != null)
            {
                foreach (GameObject enemy in enemies)
                {
                    XUnit it = enemy.GetComponent<XUnit>();
                    if (it != focusEnemy)
                    {
                        if (it.OnShotgunHit())
                        {
                            ++_m_curFocusEnemies;

                            if (_m_curFocusEnemies++ >= m_numOfEnemies)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
        else
        {
            bool isHited = false;
            for (int i = 0; i < inputArray.Length; ++i)
            {
                string input = inputArray[i];
                // focusEnemy can be null after OnHit, so the original focus is kept here to
                // exclude it from the splash.
                XUnit oldFocusEnemy = focusEnemy;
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
                    // The main hit counts 1, so splash hits take the count to 2 (becoming 3), then
                    // 4, which breaks after two splash hits with the default limit of 3.
                    ++_m_curFocusEnemies;
                    isHited = true;
                    // Splash runs whether or not the focused enemy was finished.
                    GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                    foreach (GameObject enemy in enemies)
                    {
                        XUnit it = enemy.GetComponent<XUnit>();
                        if (it != oldFocusEnemy)
                        {
                            if (it.OnShotgunHit())
                            {
                                ++_m_curFocusEnemies;
                                if (_m_curFocusEnemies++ >= m_numOfEnemies)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    break;
                }
                else if (i == 0)
                {
                    focusEnemy.OnMiss(input);
                }
            }
        }
    }
}
