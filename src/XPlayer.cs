using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player on the wagon, on the object tagged "Player": the input manager that reads the
/// on-screen keyboard each frame, holds the guns (its XGun children), takes the enemies' hits and
/// drives the wagon's miles and the terrain wheel with its speed.
/// </summary>
public class XPlayer : MonoBehaviour
{
    public delegate void OnPlayerIsDeathDel();
    public delegate void OnKeyDownDel(string key);
    public delegate void OnSkillDel(Skill skill);
    public delegate void OnSwitchWeaponDel(XGun old, XGun cur);

    public enum Skill
    {
        Dash,
        EagleEye,
        Grenade
    }

    /// <summary>
    /// Degrees per second the terrain wheel turns at speed 1.
    /// </summary>
    public float m_terrainSpeed = 10f;

    private XGun[] _m_guns = null;
    private XGun _m_curWeapon = null;
    private float _m_speed = 0f;
    private int _m_hp = 0;
    private bool _m_isLockKeyBoard = false;
    private bool _m_isLockEagleEye = false;
    private bool _m_isLockGrenade = false;
    private bool _m_isLockSprint = false;
    private bool _m_isThrowingGrenade = false;
    private List<XGun> _m_equipedGuns = new List<XGun>();

    private OnPlayerIsDeathDel _m_onPlayerIsDeathDel = null;
    private OnKeyDownDel _m_onKeyDownDel = null;
    private OnSkillDel _m_onSkillDel = null;
    private OnSwitchWeaponDel _m_onSwitchWeaponDel = null;

    #region properties
    /// <summary>
    /// Miles per 30 seconds. Setting it also sets the terrain wheel turning, or stops it at 0.
    /// </summary>
    public float speed
    {
        get { return _m_speed; }
        set
        {
            _m_speed = value;
            XTerrainGenerate terrain = XGameRuleManager.instance.terrainGenerate;
            terrain.speed = m_terrainSpeed * _m_speed;
            if (_m_speed > 0f && !terrain.isPlaying)
            {
                terrain.Play();
            }
            else if (_m_speed <= 0f && terrain.isPlaying)
            {
                terrain.Stop();
            }
        }
    }

    /// <summary>
    /// Kept between 0 and the carriage's HP and shown on the HP board; reaching 0 calls the death
    /// delegates once.
    /// </summary>
    public int hp
    {
        get { return _m_hp; }
        set
        {
            bool isAlive = _m_hp > 0;
            _m_hp = Mathf.Clamp(value, 0, fullHP);
            XGameRuleManager.instance.gui.hpboard.hp = _m_hp;
            if (isAlive && _m_hp <= 0)
            {
                if (_m_onPlayerIsDeathDel != null)
                {
                    _m_onPlayerIsDeathDel();
                }
            }
        }
    }

    /// <summary>
    /// The carriage's max HP plus its bonus HP.
    /// </summary>
    private int fullHP
    {
        get
        {
            XCarriageUI carriage = XGameRuleManager.instance.gui.carriage;
            return carriage.maxHP + carriage.bonusHP;
        }
    }

    public XGun curWeapon
    {
        get { return _m_curWeapon; }
    }

    /// <summary>
    /// Locks the letter keys only; SPACE, SHIFT and the dash key have their own locks.
    /// </summary>
    public bool isLockKeyBoard
    {
        get { return _m_isLockKeyBoard; }
        set { _m_isLockKeyBoard = value; }
    }

    public bool isLockEagleEye
    {
        get { return _m_isLockEagleEye; }
        set { _m_isLockEagleEye = value; }
    }

    public bool isLockGrenade
    {
        get { return _m_isLockGrenade; }
        set { _m_isLockGrenade = value; }
    }

    public bool isLockSprint
    {
        get { return _m_isLockSprint; }
        set { _m_isLockSprint = value; }
    }

    /// <summary>
    /// The guns are the XGun components under the player, one per XGun.Type.
    /// </summary>
    private XGun[] guns
    {
        get
        {
            if (_m_guns == null)
            {
                _m_guns = GetComponentsInChildren<XGun>();
            }
            return _m_guns;
        }
    }
    #endregion

    #region delegates
    public void AddOnPlayerIsDeathDel(OnPlayerIsDeathDel del)
    {
        _m_onPlayerIsDeathDel += del;
    }

    /// <summary>
    /// Called with each letter key pressed while the keyboard is not locked, in upper case ("A").
    /// </summary>
    public void AddOnKeyDownDel(OnKeyDownDel del)
    {
        _m_onKeyDownDel += del;
    }

    public void RemoveOnKeyDownDel(OnKeyDownDel del)
    {
        _m_onKeyDownDel -= del;
    }

    public void AddOnSkillDel(OnSkillDel del)
    {
        _m_onSkillDel += del;
    }

    public void RemoveOnSkillDel(OnSkillDel del)
    {
        _m_onSkillDel -= del;
    }

    public void AddOnSwitchWeapon(OnSwitchWeaponDel del)
    {
        _m_onSwitchWeaponDel += del;
    }

    public void RemoveOnSwitchWeapon(OnSwitchWeaponDel del)
    {
        _m_onSwitchWeaponDel -= del;
    }
    #endregion

    #region weapons
    private XGun GetWeapon(XGun.Type type)
    {
        foreach (XGun gun in guns)
        {
            if (gun.type == type)
            {
                return gun;
            }
        }
        return null;
    }

    /// <summary>
    /// Adds clip to the gun's clip; a negative clip takes clips back, down to none.
    /// </summary>
    public void EquipWeapon(XGun.Type type, int clip)
    {
        XGun gun = GetWeapon(type);
        if (gun != null)
        {
            Equip(gun, gun.level, Mathf.Max(0, gun.clip + clip));
        }
    }

    /// <summary>
    /// Sets the gun's level, then adds clip to its clip.
    /// </summary>
    public void EquipWeapon(XGun.Type type, int clip, int level)
    {
        XGun gun = GetWeapon(type);
        if (gun != null)
        {
            Equip(gun, level, gun.clip + clip);
        }
    }

    /// <summary>
    /// Sets the gun's level and clip to the saved values.
    /// </summary>
    public void ReflashWeapon(XGun.Type type, int clip, int level)
    {
        XGun gun = GetWeapon(type);
        if (gun != null)
        {
            Equip(gun, level, clip);
        }
    }

    /// <summary>
    /// Clips of the guns that take ammo: the revolver is endless and Eagle Eye is charged by
    /// kills, so neither counts.
    /// </summary>
    public int GetTotalClip()
    {
        int total = 0;
        foreach (XGun gun in guns)
        {
            if (gun.type != XGun.Type.Revolver && gun.type != XGun.Type.EagleEye)
            {
                total += gun.clip;
            }
        }
        return total;
    }

    /// <summary>
    /// Puts the held gun down and takes up the gun of type; taking up the gun already held does
    /// nothing. Taking up Eagle Eye remembers the gun it came from, to go back to when it ends.
    /// </summary>
    public void SwitchWeapon(XGun.Type type)
    {
        XGun old = _m_curWeapon;
        XGun cur = GetWeapon(type);
        if (cur == null || cur == old)
        {
            return;
        }

        if (old != null)
        {
            old.ForceClearFocusEnemy();
            old.OnUnLoaded();
            if (cur.type == XGun.Type.EagleEye)
            {
                ((XEagleEye)cur).rollBackWeapon = old.type;
            }
        }

        _m_curWeapon = cur;
        cur.OnLoaded();
        XGameRuleManager.instance.gui.keyboard.gunGroup.Selected(type);

        if (_m_onSwitchWeaponDel != null)
        {
            _m_onSwitchWeaponDel(old, cur);
        }
    }

    public void AddEgaleEyeEnargy(float val)
    {
        XEagleEye eagleEye = GetWeapon(XGun.Type.EagleEye) as XEagleEye;
        if (eagleEye != null)
        {
            eagleEye.AddEnergy(val);
        }
    }

    /// <summary>
    /// Level goes first, because the clip setter caps the clip by the level's data. A gun equipped
    /// for the first time also gets its button and is put down until it is switched to.
    /// </summary>
    private void Equip(XGun gun, int level, int clip)
    {
        gun.level = level;
        gun.clip = clip;
        if (!_m_equipedGuns.Contains(gun))
        {
            _m_equipedGuns.Add(gun);
            XGameRuleManager.instance.gui.keyboard.gunGroup.EquipWeapon(gun.type);
            if (gun != _m_curWeapon)
            {
                gun.OnEquiped();
            }
        }
    }
    #endregion

    #region status
    /// <summary>
    /// A new run: full HP.
    /// </summary>
    public void Reset()
    {
        _m_isThrowingGrenade = false;
        hp = fullHP;
    }

    /// <summary>
    /// Revived: full HP again.
    /// </summary>
    public void Continue()
    {
        hp = fullHP;
    }

    /// <summary>
    /// Shows the HP again under the carriage's current max, after the carriage changed.
    /// </summary>
    public void FlashHPValue()
    {
        hp = _m_hp;
    }

    public void OnHit(int damage)
    {
        hp -= damage;
        XGameRuleManager.instance.gui.blood.Show();
    }

    /// <summary>
    /// Distance along the track between the unit and the player, from the unit's reference point;
    /// the sideways offset across the track does not count.
    /// </summary>
    public float GetDistanceWithPlayer(XUnit unit)
    {
        return Mathf.Sqrt(GetSqrDistanceWithPlayer(unit));
    }

    /// <summary>
    /// True when the unit is within the held gun's range.
    /// </summary>
    public bool IsInAttackRange(XUnit unit)
    {
        return GetSqrDistanceWithPlayer(unit) <= _m_curWeapon.sqrAttackRange;
    }

    private float GetSqrDistanceWithPlayer(XUnit unit)
    {
        Vector3 dis = unit.refPos.position - transform.position;
        dis.x = 0f;
        return dis.sqrMagnitude;
    }
    #endregion

    #region skills
    /// <summary>
    /// Takes up Eagle Eye when it has a charge and is not already held.
    /// </summary>
    private void UseEagleEye()
    {
        XGun eagleEye = GetWeapon(XGun.Type.EagleEye);
        if (eagleEye != null && eagleEye != _m_curWeapon && eagleEye.clip > 0)
        {
            SwitchWeapon(XGun.Type.EagleEye);
            if (_m_onSkillDel != null)
            {
                _m_onSkillDel(Skill.EagleEye);
            }
        }
    }

    /// <summary>
    /// Spends a grenade and throws it; the blast kills the enemies when the throw ends. One
    /// grenade at a time.
    /// </summary>
    private void ThrowGrenade()
    {
        if (!_m_isThrowingGrenade && XMain.instance.commonData.grenade > 0)
        {
            _m_isThrowingGrenade = true;
            XMain.instance.commonData.grenade--;
            XGameRuleManager.instance.gui.grenade.Play(OnGrenadeFireCallback);
            if (_m_onSkillDel != null)
            {
                _m_onSkillDel(Skill.Grenade);
            }
        }
    }

    /// <summary>
    /// Uses the carriage's horse power; the dash counts only when the power was spent.
    /// </summary>
    private void Dash()
    {
        XCarriageUI carriage = XGameRuleManager.instance.gui.carriage;
        float power = carriage.horsePower;
        carriage.PowerUp();
        if (carriage.horsePower < power)
        {
            if (_m_onSkillDel != null)
            {
                _m_onSkillDel(Skill.Dash);
            }
        }
    }

    /// <summary>
    /// Like the bomb treasure: every living enemy dies a bomb death, treasures only when they are
    /// marked to be hit by bombs.
    /// </summary>
    private void OnGrenadeFireCallback()
    {
        _m_isThrowingGrenade = false;
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject go in enemies)
        {
            XTreasureUnit treasure = go.GetComponent<XTreasureUnit>();
            if (treasure == null || treasure.m_hitByBomb)
            {
                XBaseAI ai = go.GetComponent<XBaseAI>();
                if (ai.unit.deathType == XUnit.DeathType.Alife)
                {
                    // Through Hit, whose death handler takes the unit to Death.
                    ai.SwitchState(XAIState.State.Hit);
                    ai.unit.OnBombDeath();
                }
            }
        }
    }
    #endregion

    #region input
    /// <summary>
    /// Letters go to the held gun, SPACE takes up Eagle Eye, SHIFT throws a grenade and CONT
    /// dashes, each unless locked.
    /// </summary>
    private void ProcessKeyboard(XKeyboard keyboard)
    {
        foreach (XButtonEnum but in System.Enum.GetValues(typeof(XButtonEnum)))
        {
            string key = but.ToString();
            // The letters are the one-character names; SPACE, SWITCH, SHIFT and CONT are not.
            if (key.Length == 1 && !isLockKeyBoard && keyboard.GetButtonDown(but))
            {
                if (_m_onKeyDownDel != null)
                {
                    _m_onKeyDownDel(key);
                }
                if (_m_curWeapon != null)
                {
                    string[] inputArray = new string[] { key };
                    _m_curWeapon.IssuseAttack(ref inputArray);
                }
            }
        }

        if (!isLockEagleEye && keyboard.GetButtonDown(XButtonEnum.SPACE))
        {
            UseEagleEye();
        }
        if (!isLockGrenade && keyboard.GetButtonDown(XButtonEnum.SHIFT))
        {
            ThrowGrenade();
        }
        if (!isLockSprint && keyboard.GetButtonDown(XButtonEnum.CONT))
        {
            Dash();
        }
    }
    #endregion

    #region MonoBehavior
    /// <summary>
    /// Keys count only while the game is playing; the key states are cleared every frame. The
    /// wagon covers speed miles per 30 seconds, which go to the round's miles and the score.
    /// </summary>
    protected void Update()
    {
        XGameRuleManager rule = XGameRuleManager.instance;
        XKeyboard keyboard = rule.gui.keyboard;
        if (rule.isPlaying)
        {
            ProcessKeyboard(keyboard);

            if (rule.curRound != null)
            {
                float mile = _m_speed * Time.deltaTime / 30f;
                rule.curRound.mile += mile;
                rule.result.score += mile;
            }
        }
        keyboard.ClearAllButState();
    }
    #endregion
}
