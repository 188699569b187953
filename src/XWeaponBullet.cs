/*
 * Projectile that travels from above its spawn point to near the game camera, then damages the
 * player and destroys itself.
 */
using UnityEngine;

public class XWeaponBullet : MonoBehaviour
{
    private Transform _m_trans;
    public Transform trans
    {
        get { return _m_trans; }
    }

    public int m_damage = 10;
    public float m_speed = 1f;
    private Vector3 _m_initPos = Vector3.zero;
    private Vector3 _m_targetPos = Vector3.zero;

    public float m_upOffset = 10f;

    private float _m_deltaT = 0;

    protected void Awake()
    {
        _m_trans = transform;
    }

    protected void Start()
    {
        // Start runs after Instantiate returns, so it sees a position set right after spawning;
        // the path begins m_upOffset above that point and ends within 0.25 units of the camera.
        _m_initPos = trans.position + new Vector3(0f, m_upOffset, 0f);
        _m_targetPos = XGameRuleManager.instance.gameCamera.transform.position
            + Random.onUnitSphere * 0.25f;
    }

    protected void Update()
    {
        // _m_deltaT grows by m_speed per second: speed 1 takes about one second, speed 2 about
        // half a second.
        if (_m_deltaT <= 1f)
        {
            trans.position = Vector3.Lerp(_m_initPos, _m_targetPos, _m_deltaT);
            _m_deltaT += m_speed * Time.deltaTime;
        }
        else
        {
            OnAttack();
            enabled = false;
            Destroy(gameObject);
        }
    }

    protected virtual void OnAttack()
    {
        XGameRuleManager.instance.player.OnHit(m_damage);
    }
}
