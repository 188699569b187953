using System.Collections;
using UnityEngine;

[RequireComponent(typeof(PackedSprite))]
public class XAnimMark : MonoBehaviour
{
	public AnimEnum m_animEnum = AnimEnum.NON;

	public AnimationClip m_animClip;

	public PackedSprite packedSprite { get { return _m_packedSprite; } }

	public void EnableFlashingColor(Color c, float time)
	{
		_m_flashingTime = time;
		_m_flashingColor = c;
		StartCoroutine("FlashingColor");
	}

	protected void Awake()
	{
		_m_packedSprite = GetComponent<PackedSprite>();
	}
		
	/// <summary>
	/// Restores the mid grey 128 of 255 on each channel, as Unity Color channels are in the 0 to 1
	/// range.
	/// </summary>
	IEnumerator FlashingColor()
	{
		_m_packedSprite.Color = _m_flashingColor;
		yield return new WaitForSeconds(_m_flashingTime);
        _m_packedSprite.Color = new Color(128f / 255f, 128f / 255f, 128f / 255f);
		yield return null;
	}
	
	private PackedSprite _m_packedSprite;
	private float _m_flashingTime = 1;
	private Color _m_flashingColor = Color.white;
}
