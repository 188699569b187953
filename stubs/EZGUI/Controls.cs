// Stand-in for EZ GUI's controls (UIButton, UIRadioBtn, UIStateToggleBtn, UIPanelTab,
// UIProgressBar, UISlider, UIScrollList, UIListItem): the asset can't be had here. A pointer
// event reaches a control through OnInput, as EZ GUI's UIManager delivers it: the input
// delegates hear it, and a tap changes the control's value and calls methodToInvoke on
// scriptWithMethodToInvoke, as set in the Inspector.
using System;
using System.Collections.Generic;
using UnityEngine;

public struct POINTER_INFO
{
    public enum INPUT_EVENT { NO_CHANGE, PRESS, RELEASE, TAP, MOVE, MOVE_OFF, RELEASE_OFF, DRAG }

    public INPUT_EVENT evt;
    public int id;
    public Vector3 devicePos;
    public IUIObject targetObj;
    public bool isTap;
    public bool active;
}

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public delegate void EZValueChangedDelegate(IUIObject obj);

public interface IUIObject
{
    bool controlIsEnabled { get; set; }
    GameObject gameObject { get; }
    Transform transform { get; }
    string name { get; set; }
    object Data { get; set; }
    void OnInput(ref POINTER_INFO ptr);
    void AddInputDelegate(EZInputDelegate del);
    void RemoveInputDelegate(EZInputDelegate del);
    void AddValueChangedDelegate(EZValueChangedDelegate del);
    void RemoveValueChangedDelegate(EZValueChangedDelegate del);
}

public interface IUIListObject : IUIObject { }

/// <summary>What every control shares: enabled state, text, input and value-changed delegates,
/// and the method it invokes.</summary>
public class AutoSpriteControlBase : AutoSpriteBase, IUIObject
{
    public bool m_controlIsEnabled = true;
    public string text = "";
    public SpriteText spriteText;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
    public float delay;
    public AudioSource soundOnClick;

    [NonSerialized] private EZInputDelegate m_inputDelegate;
    [NonSerialized] private EZValueChangedDelegate m_changeDelegate;

    public object Data { get; set; }

    public virtual bool controlIsEnabled { get { return m_controlIsEnabled; } set { m_controlIsEnabled = value; } }

    /// <summary>The control's label: its SpriteText child when it has one.</summary>
    public virtual string Text
    {
        get { return spriteText != null ? spriteText.Text : text; }
        set
        {
            text = value ?? "";
            if (spriteText != null) spriteText.Text = text;
        }
    }

    public override void Hide(bool tf)
    {
        base.Hide(tf);
        if (spriteText != null) spriteText.Hide(tf);
    }

    public void AddInputDelegate(EZInputDelegate del) { m_inputDelegate += del; }
    public void RemoveInputDelegate(EZInputDelegate del) { m_inputDelegate -= del; }
    public void AddValueChangedDelegate(EZValueChangedDelegate del) { m_changeDelegate += del; }
    public void RemoveValueChangedDelegate(EZValueChangedDelegate del) { m_changeDelegate -= del; }

    /// <summary>A pointer event on this control; ignored while the control is disabled.</summary>
    public virtual void OnInput(ref POINTER_INFO ptr)
    {
        if (!controlIsEnabled || !gameObject.activeInHierarchy) return;
        ptr.targetObj = this;
        if (m_inputDelegate != null) m_inputDelegate(ref ptr);
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) OnTap();
        if (ptr.evt == whenToInvoke) InvokeMethod();
    }

    protected virtual void OnTap() { }

    protected void InvokeMethod()
    {
        if (soundOnClick != null) soundOnClick.Play();
        if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke)) scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
    }

    protected void ValueChanged()
    {
        if (m_changeDelegate != null) m_changeDelegate(this);
    }
}

public class UIButton : AutoSpriteControlBase
{
    protected override void OnTap() { ValueChanged(); }
}

public class UIListItem : UIButton, IUIListObject { }

/// <summary>One of a group of buttons of which one is on.</summary>
public class UIRadioBtn : AutoSpriteControlBase
{
    public int radioGroup;
    public bool defaultValue;
    [NonSerialized] private bool m_valueSet;
    [NonSerialized] private bool m_value;

    public bool Value
    {
        get { return m_valueSet ? m_value : defaultValue; }
        set
        {
            bool was = Value;
            m_valueSet = true;
            m_value = value;
            if (value)
            {
                foreach (UIRadioBtn other in Group())
                {
                    if (other != this && other.Value) other.Value = false;
                }
            }
            if (was != value) ValueChanged();
        }
    }

    /// <summary>The buttons of the same group under the same parent.</summary>
    private List<UIRadioBtn> Group()
    {
        List<UIRadioBtn> group = new List<UIRadioBtn>();
        Transform p = transform.parent;
        if (p == null) return group;
        foreach (UIRadioBtn b in p.GetComponentsInChildren<UIRadioBtn>(true))
        {
            if (b.radioGroup == radioGroup && b.GetType() == GetType()) group.Add(b);
        }
        return group;
    }

    protected override void OnTap() { Value = true; }
}

/// <summary>Finds the radio button that is on among those under an object.</summary>
public static class RadioBtnGroup
{
    public static UIRadioBtn GetSelected(GameObject parent)
    {
        foreach (UIRadioBtn b in parent.GetComponentsInChildren<UIRadioBtn>(true))
        {
            if (b.Value) return b;
        }
        return null;
    }
}

/// <summary>A button that steps through its states on each tap.</summary>
public class UIStateToggleBtn : AutoSpriteControlBase
{
    public string[] states = { "On", "Off" };
    public int defaultState;
    [NonSerialized] private int m_state = -1;

    public int StateNum { get { return m_state < 0 ? defaultState : m_state; } }

    public void SetToggleState(int s)
    {
        m_state = Math.Max(0, Math.Min(s, states.Length - 1));
        ValueChanged();
    }

    public void SetToggleState(string name) { SetToggleState(Array.IndexOf(states, name)); }

    public void ToggleState() { SetToggleState((StateNum + 1) % states.Length); }

    protected override void OnTap() { ToggleState(); }
}

/// <summary>A tab: a tap brings its panel in through its panel manager.</summary>
public class UIPanelTab : UIRadioBtn
{
    public UIPanelManager panelManager;
    public UIPanelBase panel;

    protected override void OnTap()
    {
        base.OnTap();
        if (panelManager != null && panel != null) panelManager.BringIn(panel);
        else if (panel != null) panel.BringIn();
    }
}

public class UIProgressBar : AutoSpriteControlBase
{
    public float m_value;

    public float Value { get { return m_value; } set { m_value = Mathf.Clamp01(value); } }
}

public class UISlider : AutoSpriteControlBase
{
    public float defaultValue;
    [NonSerialized] private float m_value = -1f;

    public float Value
    {
        get { return m_value < 0f ? defaultValue : m_value; }
        set
        {
            m_value = Mathf.Clamp01(value);
            ValueChanged();
        }
    }
}

/// <summary>A list of items, each an object parented under the list.</summary>
public class UIScrollList : AutoSpriteControlBase
{
    [NonSerialized] private readonly List<IUIListObject> m_items = new List<IUIListObject>();
    [NonSerialized] private float m_scroll;

    public int Count { get { return m_items.Count; } }

    public float ScrollPosition { get { return m_scroll; } set { m_scroll = Mathf.Clamp01(value); } }

    public IUIListObject GetItem(int index) { return index >= 0 && index < m_items.Count ? m_items[index] : null; }

    public void AddItem(GameObject item)
    {
        IUIListObject li = item.GetComponent<IUIListObject>();
        if (li == null) li = item.AddComponent<UIListItem>();
        AddItem(li);
    }

    public void AddItem(IUIListObject item) { InsertItem(item, m_items.Count); }

    public void InsertItem(IUIListObject item, int index)
    {
        item.transform.parent = transform;
        m_items.Insert(index, item);
    }

    public void RemoveItem(int index, bool destroy)
    {
        IUIListObject item = m_items[index];
        m_items.RemoveAt(index);
        if (destroy) Destroy(item.gameObject);
        else item.transform.parent = null;
    }

    public void ClearList(bool destroy)
    {
        while (m_items.Count > 0) RemoveItem(0, destroy);
    }

    public void ScrollToItem(int index, float scrollTime) { m_scroll = m_items.Count > 1 ? index / (float)(m_items.Count - 1) : 0f; }

}
