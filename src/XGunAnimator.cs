/*
 * Drives one or two hand sprites for a weapon. Selected shows the hands and starts ShowWeapon,
 * which turns them in steps until 180 degrees have been used up. DeSelected hides them and resets
 * the hands to their turned-away pose. Hide switches the sprites, their XShake and the whole
 * object together. Fire alternates between hands when both exist; with only one hand, that hand
 * plays on every shot.
 */
using UnityEngine;
using System.Collections;

public class XGunAnimator : MonoBehaviour 
{
    public PackedSprite _m_rightHand;
    public PackedSprite _m_leftHand;

    public float m_switchWeaponSpeed = 15.0f;

    private float _m_RotDeg;
    private bool  _m_switchHand = false;

    public void Selected()
    {
        Hide(false);
        // Degrees left for ShowWeapon to turn; each step takes away m_switchWeaponSpeed.
        _m_RotDeg = 180.0f;
        StartCoroutine("ShowWeapon");
    }

    public void DeSelected()
    {
        Hide(true);
        if(_m_rightHand != null)
        {
            _m_rightHand.transform.rotation = Quaternion.identity;
            // Right hand turned 180 degrees about z; the left hand is also turned about y, which
            // mirrors it.
            _m_rightHand.transform.Rotate(0, 0, 180.0f);
        }
        if(_m_leftHand != null)
        {
            _m_leftHand.transform.rotation = Quaternion.identity;
            _m_leftHand.transform.Rotate(0, 180.0f, 180.0f);
        }
    }

    public void Hide(bool hide)
    {
        if(_m_rightHand != null)
        {
            if(hide)
            {
                _m_rightHand.StopAnim();
            }
            _m_rightHand.Hide(hide);
            XShake shake = _m_rightHand.GetComponent<XShake>();
            if(shake != null)
            {
                if(hide)
                {
                    shake.Stop();
                } 
                else
                {
                    shake.Play();
                }          
            }
        }
        if(_m_leftHand != null)
        {
            if(hide)
            {
                _m_leftHand.StopAnim();
            }
            _m_leftHand.Hide(hide);
            XShake shake = _m_leftHand.GetComponent<XShake>();
            if(shake != null)
            {
                if(hide)
                {
                    shake.Stop();
                } 
                else
                {
                    shake.Play();
                }          
            }
        }
        // Runs after the sprites are handled, so the object's active state follows the same hide
        // flag.
        this.gameObject.SetActiveRecursively(!hide);
    }

    public void Fire()
    {
        if(_m_rightHand != null && _m_leftHand != null)
        {
            // _m_switchHand starts false, so the first shot uses the left hand, the next the
            // right, and so on.
            if(_m_switchHand)
            {
                if(_m_rightHand != null)
                {
                    _m_rightHand.PlayAnim(0);
                }
            }
            else
            {
                if(_m_leftHand != null)
                {
                    _m_leftHand.PlayAnim(0);
                }
            }
            _m_switchHand = !_m_switchHand;
        }
        else
        {
            if(_m_rightHand != null)
            {
                _m_rightHand.PlayAnim(0);
            }
            if(_m_leftHand != null)
            {
                _m_leftHand.PlayAnim(0);
            }
        }
    }

    /// <summary>
    /// With the default speed of 15, the loop runs 180 / 15 = 12 steps of about 0.01 seconds each.
    /// The hands turn by the step angle converted with Deg2Rad, in opposite directions.
    /// </summary>
    protected IEnumerator ShowWeapon()
    {
        while(_m_RotDeg > 0)
        {
            if(_m_rightHand != null)
            {
                _m_rightHand.transform.RotateAround(new Vector3(0, 0, 1), - (m_switchWeaponSpeed * Mathf.Deg2Rad));
            }
            if(_m_leftHand != null)
            {
                _m_leftHand.transform.RotateAround(new Vector3(0, 0, 1),  (m_switchWeaponSpeed * Mathf.Deg2Rad));
            }
            _m_RotDeg -= m_switchWeaponSpeed;
            yield return new WaitForSeconds(0.01f);
        }

        yield return null;
    }
}
