using UnityEngine;

/// <summary>
/// Which animation an XAnimMark sprite belongs to; NON marks none.
/// </summary>
public enum AnimEnum
{
    NON
}
