/*
 * Plays a grenade animation on a child object. Update then notices when it ends, fires the queued
 * callbacks and spawns the explosion effect under m_BombRefPos. The scene's ambient light is
 * dimmed to half grey until the effect calls OnSFXDead, which sets it back to white.
 */
using UnityEngine;

public class XGrenadeAnimator : MonoBehaviour 
{
    public delegate void OnFireDelegate();

    public Transform m_BombRefPos;
    public XSFX m_grenadeSFX;

    public AudioClip m_fullSound;
    public AudioClip m_bombSound;
    /// <summary>
    /// Set by Play and cleared in Update once the animation has ended, so the end handling runs
    /// once per Play.
    /// </summary>
    private bool _m_isPlaying = false;
    private Animation _m_anim;
    private OnFireDelegate _m_onFireDelegate;

    public void Play(OnFireDelegate del)
    {
        if(del != null)
        {
            // Callbacks add up until the next animation end fires them all.
            _m_onFireDelegate += del;
        }
        _m_anim.gameObject.active = true;
        _m_anim.Play();
        _m_isPlaying = true;
        if(m_fullSound != null)
        {
            XMain.instance.soundEffect.PlayWithClip(m_fullSound);
        }
    }

    protected void Awake()
    {
        _m_anim = GetComponentInChildren<Animation>();
        // The animated child stays inactive until Play turns it on.
        _m_anim.gameObject.active = false;
    }

    protected void Update()
    {
        // Reacts in the first frame after the animation has stopped playing.
        if(_m_isPlaying &&
           !_m_anim.isPlaying)
        {
            if(_m_onFireDelegate != null)
            {
                _m_onFireDelegate();
            }
            _m_onFireDelegate = null;
            if(m_grenadeSFX != null)
            {
                XSFX sfx = Instantiate(m_grenadeSFX) as XSFX;
                if(sfx != null)
                {
                    sfx.transform.parent = m_BombRefPos;
                    sfx.transform.localPosition = Vector3.zero;
                    sfx.Play(OnSFXDead);
                    if(m_bombSound != null)
                    {
                        XMain.instance.soundEffect.PlayWithClip(m_bombSound);
                    }
                    // Dims the ambient light while the explosion effect is alive.
                    RenderSettings.ambientLight = new Color(0.5f, 0.5f, 0.5f, 1.0f); 
                }

            }
            _m_isPlaying = false;
            // Hides the animated child again so the next Play starts from an inactive object.
            _m_anim.gameObject.active = false;
        }
    }

    private void OnSFXDead()
    {
        RenderSettings.ambientLight = Color.white;
    }
}
