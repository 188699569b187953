/*
 * Slows the game while the player marks enemies, then resolves them in one burst. Once loaded, it
 * plays a head animation. That animation's completion callback drops Time.timeScale to
 * m_SlowScale, dims the ambient light, locks weapon selection and starts the DisactiveEagleEye
 * coroutine. While the effect is active, AttackProcess matches typed input against tagged enemies
 * and queues each enemy it hits instead of damaging it. When the slow window ends, the coroutine
 * restores time and light, spends one clip, fires twice per queued enemy and switches back to the
 * weapon set through rollBackWeapon; kills refill the charge through AddEnergy and the clip
 * setter.
 */
using UnityEngine;
using System.Collections;

public class XEagleEye : XGun
{
    public XSFX m_hitSFX;
    public float m_SlowScale = 0.25f;
    public float m_LastSecs = 3.0f;
    public float m_fireSpeed = 0.08f;
    public XSFX m_focusSFXPrefab;

    /// <summary>
    /// Charge bar from 0 to 100; GetEnergy01 maps it to 0..1 for the GUI.
    /// </summary>
    private float _m_energy;
    /// <summary>
    /// Starts true and is cleared when the slow window ends, which stops both input matching and
    /// the light and music fading in Run.
    /// </summary>
    private bool _m_enableAttackProcess = true;
    /// <summary>
    /// Enemies hit during slow motion; they are resolved only after the window closes.
    /// </summary>
    private System.Collections.Generic.Queue<XBaseAI> _m_aiQueue = new System.Collections.Generic.Queue<XBaseAI>();  
    private XGun.Type _m_rollBackWeapon;

    private float _m_progressTime;
    
    public override int clip
    {
        get { return _m_clip; }
        // The cap comes from the current level's data, indexed with level - 1, so level must be at
        // least 1 when data exists; with no data the cap is 1. Reaching the cap fills the bar, and
        // dropping below a full clip while the bar is full empties it. With a cap of 2, setting 2
        // makes energy 100, and then setting 1 resets energy to 0.
        set 
        {
            int maxClip = 1;
            if (m_levelAdditionData.Length > 0)
            {
                maxClip = m_levelAdditionData[level - 1].m_maxClip;
            }

            if (value >= maxClip)
            {
                _m_energy = 100;
                XGameRuleManager.instance.gui.keyboard.gunGroup.eagleEyeEnarge = GetEnergy01();
            }
            else if (_m_clip > value && _m_clip == maxClip && _m_energy >= 100)
            {
                _m_energy = 0;
                XGameRuleManager.instance.gui.keyboard.gunGroup.eagleEyeEnarge = GetEnergy01();
            }

            // Values above the cap are clamped, and the result is pushed to common data and the
            // GUI before the gun state is picked.
            _m_clip = Mathf.Min(maxClip, value);
            XMain.instance.commonData.SyncGunData(type, _m_clip, level);
            XGameRuleManager.instance.gui.keyboard.gunGroup.SyncNumOfClip(type, _m_clip, maxClip);
            if (_m_clip <= 0)
            {
                base._m_state = XGun.State.Empty;
            }
            else
            {
                base._m_state = XGun.State.Normal;
            }           
        }
    }

    public XGun.Type rollBackWeapon
    {
        set { _m_rollBackWeapon = value; }
    }

    /// <summary>
    /// Scales val by 1 plus the level's energy addition, so 30 with an addition of 0.5 adds 45. At
    /// 100 or more, one clip is bought for 100 energy if the clip is below the cap; otherwise the
    /// bar is held at 100.
    /// </summary>
    public void AddEnergy(float val)
    {
        float additionMul = 1f;
        if (m_levelAdditionData.Length > 0)
        {
            additionMul += m_levelAdditionData[level - 1].m_eagleEyeEnergyAddition;
        }

        _m_energy += val * additionMul;
        if (_m_energy >= 100f)
        {
            int maxClip = 2;
            if (m_levelAdditionData.Length > 0)
            {
                maxClip = m_levelAdditionData[level - 1].m_maxClip;
            }

            if (this.clip < maxClip)
            {
                _m_energy -= 100;
                // Goes through the clip setter, which sets energy back to 100 when this fills the
                // clip. So 130 energy becomes 30 and then shows as a full bar.
                this.clip++;
            }
            else
            {
                _m_energy = 100f;
            }
        }

        XGameRuleManager.instance.gui.keyboard.gunGroup.eagleEyeEnarge =
            GetEnergy01();
    }

    public float GetEnergy()
    {
        return _m_energy;
    }
    public float GetEnergy01()
    {
        return GetEnergy() / 100f;
    }

    public void PushToPostponeList(XBaseAI ai)
    {
        _m_aiQueue.Enqueue(ai);
    }

    /// <summary>
    /// Returns a fresh instance per call, or null when no hit effect is set.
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
        // Slow motion starts only from this animation's completion callback, not here.
        XGameRuleManager.instance.gui.brosHead.Play(XBrosHead.AnimCut.EagleEye, AnimatinoCompleteDel);
        XMain.instance.commonData.achievementSystem.EagleEyeSystemUsed();
    }
    public override void OnUnLoaded()
    {
        // Undoes the question mode and the selection lock set in AnimatinoCompleteDel.
        base.OnUnLoaded();
        XGameRuleManager.instance.globalQMode = XQuestion.Mode.Org;
        XGameRuleManager.instance.gui.keyboard.gunGroup.UnLockSelected();
    }

    protected override void AttackProcess(ref string[] inputArray)
    {
        if (!_m_enableAttackProcess)
        {
            return;
        }

        // Input searches enemies only while no enemy is focused. The first enemy whose unit
        // accepts inputArray[0] gets the focus effect and is queued, so one input marks at most
        // one enemy.
        if (focusEnemy == null)
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            for (int i = 0; i < enemies.Length; i++)
            {
                XBaseAI ai = enemies[i].GetComponent<XBaseAI>();

                if (ai.unit.OnEagleEyeHit(inputArray[0]))
                {
                    PlayFocusSFX(ai.unit);
                    PushToPostponeList(ai);

                    break;
                }
            }
        }
    }

    protected override void Init()
    {
        _m_type = XGun.Type.EagleEye;
    }

    protected override void Run()
    {
        if (_m_enableAttackProcess)
        {
            // Spreads a 0.75 drop in each light channel over m_LastSecs / m_SlowScale * 30 calls;
            // with 3 and 0.25 that is 360 calls of about 0.0021 each.
            float airFade = 0.75f / (m_LastSecs / m_SlowScale * 30);

            RenderSettings.ambientLight -= new Color(airFade, airFade, airFade);

            // Music fades toward a floor of 0.2 as _m_progressTime nears m_LastSecs * m_SlowScale.
            if (XMain.instance.globalSetting.musicSound)
                XAudio.m_g_backgroundSourceVolume = Mathf.Max(0.2f,
                    1 - _m_progressTime / (m_LastSecs * m_SlowScale));
        }

        // Time.deltaTime is scaled, so with timeScale at m_SlowScale a window of m_LastSecs *
        // m_SlowScale game seconds lasts m_LastSecs real seconds: 0.75 game seconds at 0.25 is 3
        // real seconds. fireVale runs from 1 down to 0 over that window.
        _m_progressTime += Time.deltaTime;
        XGameRuleManager.instance.gui.eagleEyeUI.fireVale = 1-(_m_progressTime / (m_LastSecs * m_SlowScale));
    }

    private void PlayFocusSFX(XUnit unit)
    {
        if (m_focusSFXPrefab != null)
        {
            
            XSFX sfx = Instantiate(m_focusSFXPrefab) as XSFX;
            // Keeps the prefab's spawn position as the offset under unit.refPos, so the effect
            // sits at its authored offset from the unit.
            Vector3 localPos = sfx.transform.position;         
            sfx.transform.parent = unit.refPos;
            sfx.transform.localPosition = localPos;
            sfx.Play(null);           
        }
    }

    private IEnumerator DisactiveEagleEye()
    {
      
        // WaitForSeconds uses scaled time, so this wait spans the same window tracked in Run.
        yield return new WaitForSeconds(m_LastSecs * m_SlowScale);
        _m_enableAttackProcess = false;
        Time.timeScale = 1;
        RenderSettings.ambientLight = new Color(1f, 1f, 1f);
        sound.PlayWithIndex((int)Sound.SlowMotionOut);
        // Time runs at scale 1 again here, so this is a real quarter second.
        yield return new WaitForSeconds(0.25f);
        // Spends the charge through the clip setter, which also empties a full bar when the clip
        // was full.
        this.clip--;

        //成就
        System.Collections.Generic.List<int> rankList = new System.Collections.Generic.List<int>();
        // Every queued enemy counts as one rank-5 kill for the weapon being returned to, whether
        // or not it is checkmated below.
        for (int i = 0; i < _m_aiQueue.Count; i ++)
        {
            rankList.Add(5);
        }
        XMain.instance.commonData.achievementSystem.EnemyKilled(_m_rollBackWeapon,rankList.ToArray());

        while (_m_aiQueue.Count != 0)
        {
            XBaseAI ai = _m_aiQueue.Dequeue();
            // Only checkmated units die and pay out their eagle-eye energy, which may buy back a
            // clip; the others only flash and play hit effects.
            if (ai.unit.isCheckmate)
            {
                ai.unit.OnDeath();
                
                AddEnergy(ai.unit.m_eagleEyeEnergy);

                ai.SwitchState(XAIState.State.Hit);
                ai.SwitchState(XAIState.State.Death);
            }
            ai.unit.Flashing(Color.red, 0.1f);
            ai.unit.PlayOnHitSFX();
            // Each queued enemy gets two shots of the current gun, m_fireSpeed apart; three
            // enemies at 0.08 take six shots over 0.48 s.
            sound.PlayWithIndex(UnityEngine.Random.Range((int)Sound.Fire1, (int)Sound.Fire2 + 1));

            XGameRuleManager.instance.gui.keyboard.gunGroup.curGun.Fire();
            yield return new WaitForSeconds(m_fireSpeed);
            sound.PlayWithIndex(UnityEngine.Random.Range((int)Sound.Fire1, (int)Sound.Fire2 + 1));
            XGameRuleManager.instance.gui.keyboard.gunGroup.curGun.Fire();            
            yield return new WaitForSeconds(m_fireSpeed);
        }

        if (XMain.instance.globalSetting.musicSound)
            XAudio.m_g_backgroundSourceVolume = 1f;

        // Hands control back to the weapon stored through rollBackWeapon.
        XGameRuleManager.instance.player.SwitchWeapon(_m_rollBackWeapon);
    }
    /// <summary>
    /// Completion callback for the head animation. StartCoroutine is called by name, so renaming
    /// DisactiveEagleEye breaks the start without a compile error.
    /// </summary>
    private void AnimatinoCompleteDel()
    {      
        RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f);
        XGameRuleManager.instance.globalQMode = XQuestion.Mode.FirstOnly;
        Time.timeScale = m_SlowScale; 
        StartCoroutine("DisactiveEagleEye");
        _m_enableAttackProcess = true;
        sound.PlayWithIndex((int)Sound.SlowMotionIn);
        XGameRuleManager.instance.gui.keyboard.gunGroup.LockSelected();
        // Restarting the clock here keeps the light, music and fireVale fades in step with the
        // coroutine's wait.
        _m_progressTime = 0;
    }
}
