/*
 * Sways this object's local position around the spot it had in Awake, along a sine on X and a
 * cosine on Y scaled by the two magnitudes. It starts disabled; Play and Stop toggle enabled,
 * which is what isPlaying reports, and Surge multiplies the sway for a given number of seconds.
 */
using UnityEngine;

public class XShake : MonoBehaviour
{
    public float m_xMagnitude = 1f;
    public float m_yMagnitude = 1f;

    private Transform _m_trans;
    private Vector3 _m_orgPos = Vector3.zero;
    
    private float _m_deg;
    private float _m_surgeMag = 1f;
    private float _m_surgeTime;

    public bool isPlaying
    {
        get
        {
            return enabled;
        }
    }

    public void Play()
    {
        enabled = true;
    }
    public void Stop()
    {
        enabled = false;
    }
    public void Surge(float mag, float sec)
    {
        _m_surgeMag = mag;
        _m_surgeTime = sec;
    }
    protected void Awake()
    {
        _m_trans = transform;
        _m_orgPos = _m_trans.localPosition;
        Stop();
    }
    protected void Update()
    {
        // Once the surge time runs out the multiplier returns to 1; e.g. Surge(3, 0.5) triples the
        // sway for half a second.
        if (_m_surgeTime > 0)
        {
            _m_surgeTime -= Time.deltaTime;
        }
        else
        {
            _m_surgeMag = 1;
        }
        Vector3 v = Vector3.zero;
        if (m_xMagnitude != 0)
        {
            // The phase goes through Mathf.Rad2Deg before Sin and Cos, so it advances by 0.5 ×
            // 57.3, about 28.6 radians, per second.
            v.x += Mathf.Sin(_m_deg * Mathf.Rad2Deg) * m_xMagnitude * _m_surgeMag;
        }
        if (m_yMagnitude != 0)
        {
            v.y += Mathf.Cos(_m_deg * Mathf.Rad2Deg) * m_yMagnitude * _m_surgeMag;
        }
        _m_trans.localPosition = v + _m_orgPos;
        _m_deg += 0.5f * Time.deltaTime;
        _m_deg %= 360;
    }
}
