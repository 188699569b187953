using UnityEngine;

/// <summary>
/// Attach as a global componnent at the begining of Game.
/// </summary>
public class XLoadingAlert : MonoBehaviour
{
    public PackedSprite _m_loading;

    protected void OnEnable()
    {
        if (_m_loading != null)
        {
            // Resets the spin angle each time it is shown so every display starts from the same
            // angle.
            _m_loading.transform.localRotation = Quaternion.identity;
        }
    }

    protected void Update()
    {
        if (_m_loading != null)
        {
            // Turns clockwise at 200 degrees per second, about one turn every 1.8 seconds.
            _m_loading.transform.Rotate(new Vector3(0,0,Time.deltaTime * -200f));
        }
    }
}
