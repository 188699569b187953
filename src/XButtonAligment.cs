using UnityEngine;

/// <summary>
/// Where a key sits on the keyboard: the key and its aligned id, the index that
/// XKeyboard.GetAlignedButtonID gives its letter (QWERTY rows of ten, row by row).
/// </summary>
[System.Serializable]
public class XButtonAligment
{
    public XButtonEnum m_butEnum;
    public int m_id;
}
