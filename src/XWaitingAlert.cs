/*
 * A waiting overlay that Show and Close toggle, spinning an optional sprite while active.
 */
using UnityEngine;

public class XWaitingAlert : MonoBehaviour {

    public PackedSprite _m_loading;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    protected void Start()
    {
        Close();
    }

    protected void OnEnable()
    {
        if (_m_loading != null)
        {
            _m_loading.transform.localRotation = Quaternion.identity;
        }
    }

    protected void Update()
    {
        if (_m_loading != null)
        {
            // Spins the sprite in about 200 degrees per second about its z axis; scaling by
            // deltaTime keeps speed independent of frame rate.
            _m_loading.transform.Rotate(new Vector3(0f, 0f, Time.deltaTime * -200f));
        }
    }
}
