/*
 * Makes this object share a camera's rotation every LateUpdate, in edit mode too; when no camera
 * is assigned, Awake takes the transform of the object tagged GameCamera, if one exists.
 */
using UnityEngine;
[ExecuteInEditMode]
public class XFaceToCamera : MonoBehaviour
{
    public Transform m_cameraTrans;
    protected void Awake()
    {
        if (m_cameraTrans == null)
        {
            GameObject go = GameObject.FindGameObjectWithTag("GameCamera");
            if (go != null)
            {
                Camera c = go.GetComponent<Camera>();
                m_cameraTrans = c.transform;
            }
        }
    }

    protected void LateUpdate()
    {
        if (m_cameraTrans != null)
        {
            transform.rotation = m_cameraTrans.rotation;
        }
    }
}
