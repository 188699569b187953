/*
 * Plays character animations on two channels together: the legacy Animation component and an
 * optional PackedSprite found in the children. PlayAnim starts the same Anim on both. It passes
 * the enum's integer to the sprite and the enum's name to the Animation clip lookup. Awake routes
 * the sprite's completion and frame callbacks through private handlers, which turn the sprite's
 * current index back into an Anim and pass it to the delegates registered through the Add, Set and
 * Remove methods. Update moves the object upward while Attack is current, and Flashing tints the
 * sprite for a set time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add an Animation component alongside this one, so GetComponent in
/// Awake has one to find.
/// </summary>
[RequireComponent(typeof(Animation))]
public class XAnimController : MonoBehaviour
{
	/// <summary>
	/// The order of this enum matters because its integer value is the PackedSprite animation
	/// index, and CurAnimIndex is cast back to it. Its names must also match the Animation clip
	/// names.
	/// </summary>
	public enum Anim
	{
		Run,
		Attack,
		Death,
		Hit,
		BombDeath,
		Sprint
	}

	public delegate void OnAnimCompleteDelegate(Anim anim);
	public delegate void OnAnimFrameDelegate(Anim anim, int frame);
	
	public int[] m_onAttackKeyFrame;
    public int[] m_onStepKeyFrame;

    /// <summary>
    /// This is the upward speed in units per second that Update uses. A value of zero or less turns
    /// off both the movement and the position reset.
    /// </summary>
    public float jumpHeight
    {
        get { return _m_jumpHeight; }
        set { _m_jumpHeight = value; }
    }
    public Anim curAnim { get { return _m_curAnim; } }
	
	public void AddAnimCompleteDelegate(OnAnimCompleteDelegate del)
	{
		_m_animCompleteDel += del;
	}
	
	/// <summary>
	/// Set replaces every earlier subscriber, and passing null clears them all.
	/// </summary>
	public void SetAnimCompleteDelegate(OnAnimCompleteDelegate del)
	{
		_m_animCompleteDel = del;
	}
	
	public void RemoveAnimCompleteDelegate(OnAnimCompleteDelegate del)
	{
		_m_animCompleteDel -= del;
	}
	
	public void AddAnimFrameDelegate(OnAnimFrameDelegate del)
	{
		_m_animFrameDel += del;
	}
	
	public void SetAnimFrameDelegate(OnAnimFrameDelegate del)
	{
		_m_animFrameDel = del;
	}
	
	public void RemoveAnimFrameDelegate(OnAnimFrameDelegate del)
	{
		_m_animFrameDel -= del;
	}
	
	/// <summary>
	/// The current clip is stopped only if it exists and is playing, and a missing clip for the new
	/// anim is skipped without error. _m_curAnim is updated either way, so Update's Attack check
	/// follows the request even when no clip exists.
	/// </summary>
	public void PlayAnim(Anim anim)
	{
		if (_m_packedSprite != null)
		{
			_m_packedSprite.PlayAnim((int)anim);
		}

        if (_m_anim[_m_curAnim.ToString()] != null && _m_anim.IsPlaying(_m_curAnim.ToString()))
        {
            _m_anim.Stop(_m_curAnim.ToString());
        }

        if (_m_anim[anim.ToString()] != null)
        {
            _m_anim.Play(anim.ToString());
        }
	
		_m_curAnim = anim;
	}

    public void Flashing(Color color, float sec)
    {
        _m_flashingColor = color;
        _m_flashingTime = sec;
        // Each call starts a separate coroutine, so when calls overlap, the first one to finish
        // resets the tint to white.
        StartCoroutine("FlashingCoroutine");
    }

    protected void Awake()
	{
		_m_anim = GetComponent<Animation>();
		_m_packedSprite = GetComponentInChildren<PackedSprite>();

		if (_m_packedSprite != null)
		{
			// Set replaces any delegates already on the sprite, so only this component's handlers
			// receive its callbacks.
			_m_packedSprite.SetAnimCompleteDelegate(new SpriteBase.AnimCompleteDelegate(OnSpriteAnimCompleteDelegate));
			_m_packedSprite.SetAnimFrameDelegate(new SpriteBase.AnimFrameDelegate(OnSpriteAnimFrameDelegate));
		}
    }

    protected void Update()
    {
        if (jumpHeight > 0)
        {
            if (_m_curAnim == Anim.Attack)
            {
                // With the default height of 10 and a 0.02 s frame, the object rises 0.2 units per
                // frame in its own local axes.
                transform.Translate(new Vector3(0, jumpHeight * Time.deltaTime, 0), Space.Self);
            }
            else if (transform.localPosition.y != 0)
            {
                // This resets x and z as well as y, returning the object to its parent's origin.
                transform.localPosition = Vector3.zero;
            }
        }
    }
	
	IEnumerator FlashingCoroutine()
	{
		if (_m_packedSprite != null)
        {
            _m_packedSprite.Color = _m_flashingColor;
			yield return new WaitForSeconds(_m_flashingTime);
			// Both the sprite and the stored colour go back to white. If there is no sprite, the
			// coroutine ends at once.
			_m_packedSprite.Color = _m_flashingColor = Color.white;
        }
    }
	
	private Animation _m_anim;
    private PackedSprite _m_packedSprite;
	private OnAnimCompleteDelegate _m_animCompleteDel;
	private OnAnimFrameDelegate _m_animFrameDel;
	private Anim _m_curAnim;
    private float _m_jumpHeight = 10;
    private Color _m_flashingColor = Color.white;
    private float _m_flashingTime = 0.5f;
	
	private void OnSpriteAnimCompleteDelegate(SpriteBase sprite)
	{
		if (_m_animCompleteDel != null)
		{
			_m_animCompleteDel( (Anim)sprite.CurAnimIndex );
		}
	}
	
	private void OnSpriteAnimFrameDelegate(SpriteBase sprite, int frame)
	{
		if (_m_animFrameDel != null)
		{
            _m_animFrameDel((Anim)sprite.CurAnimIndex, frame);
		}
	}
}
