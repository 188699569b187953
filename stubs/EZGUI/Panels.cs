// Stand-in for EZ GUI's panels, panel manager and UI manager (UIPanelBase, UIPanel,
// UIPanelManager, UIManager, EZTransition): the asset can't be had here. A panel's bring-in
// and dismiss transitions last their duration, then call the temporary delegates once with the
// transition ("Bring In Forward", "Dismiss Forward"), as the asset does.
using System;
using System.Collections.Generic;
using UnityEngine;

public class EZTransition
{
    public string name;
    public float duration;

    public EZTransition(string name, float duration)
    {
        this.name = name;
        this.duration = duration;
    }
}

public class UIPanelBase : MonoBehaviour, IUIObject
{
    public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

    public float transitionDuration = 0.3f;
    public bool deactivateAllOnDismiss;
    public int index;

    [NonSerialized] private readonly List<TransitionCompleteDelegate> m_tempDelegates = new List<TransitionCompleteDelegate>();
    [NonSerialized] private EZTransition m_running;
    [NonSerialized] private float m_left;
    [NonSerialized] private bool m_controlIsEnabled = true;

    public bool controlIsEnabled { get { return m_controlIsEnabled; } set { m_controlIsEnabled = value; } }
    public object Data { get; set; }

    public virtual void BringIn()
    {
        if (deactivateAllOnDismiss) gameObject.SetActiveRecursively(true);
        StartTransition("Bring In Forward");
    }

    public virtual void BringInImmediate()
    {
        BringIn();
        Finish();
    }

    public virtual void Dismiss() { StartTransition("Dismiss Forward"); }

    public virtual void DismissImmediate()
    {
        Dismiss();
        Finish();
    }

    public void StartTransition(string name)
    {
        m_running = new EZTransition(name, transitionDuration);
        m_left = transitionDuration;
    }

    public void AddTempTransitionDelegate(TransitionCompleteDelegate del) { m_tempDelegates.Add(del); }

    internal override void Tick(float deltaTime)
    {
        if (m_running == null) return;
        m_left -= Engine.FrameTime;
        if (m_left <= 0f) Finish();
    }

    private void Finish()
    {
        EZTransition t = m_running;
        if (t == null) return;
        m_running = null;
        if (t.name.StartsWith("Dismiss") && deactivateAllOnDismiss) gameObject.SetActiveRecursively(false);
        TransitionCompleteDelegate[] temp = m_tempDelegates.ToArray();
        m_tempDelegates.Clear();
        foreach (TransitionCompleteDelegate d in temp) d(this, t);
    }

    /// <summary>
    /// Input and value-changed delegates are dropped in this stub and never called, whereas an EZ
    /// GUI panel keeps them and calls them on input.
    /// </summary>
    public void OnInput(ref POINTER_INFO ptr) { }
    public void AddInputDelegate(EZInputDelegate del) { }
    public void RemoveInputDelegate(EZInputDelegate del) { }
    public void AddValueChangedDelegate(EZValueChangedDelegate del) { }
    public void RemoveValueChangedDelegate(EZValueChangedDelegate del) { }
}

public class UIPanel : UIPanelBase { }

/// <summary>Shows one of its panels at a time.</summary>
public class UIPanelManager : MonoBehaviour
{
    public UIPanelBase initialPanel;
    [NonSerialized] private UIPanelBase m_current;

    private List<UIPanelBase> Panels()
    {
        List<UIPanelBase> panels = new List<UIPanelBase>();
        foreach (Transform t in transform)
        {
            UIPanelBase p = t.GetComponent<UIPanelBase>();
            if (p != null) panels.Add(p);
        }
        return panels;
    }

    public void BringIn(UIPanelBase panel)
    {
        if (panel == m_current) return;
        if (m_current != null) m_current.Dismiss();
        m_current = panel;
        panel.BringIn();
    }

    public void BringIn(int panelIndex)
    {
        foreach (UIPanelBase p in Panels())
        {
            if (p.index == panelIndex)
            {
                BringIn(p);
                return;
            }
        }
    }

    /// <summary>Brings the panel in at once, without waiting for its transition.</summary>
    public void BringInImmediate(int panelIndex)
    {
        foreach (UIPanelBase p in Panels())
        {
            if (p.index != panelIndex || p == m_current) continue;
            if (m_current != null) m_current.DismissImmediate();
            m_current = p;
            p.BringInImmediate();
            return;
        }
    }

    public void BringIn(string panelName)
    {
        foreach (UIPanelBase p in Panels())
        {
            if (p.name == panelName)
            {
                BringIn(p);
                return;
            }
        }
    }

    public void Dismiss()
    {
        if (m_current != null) m_current.Dismiss();
        m_current = null;
    }

    protected void Start()
    {
        if (initialPanel != null && m_current == null) BringIn(initialPanel);
    }
}

/// <summary>EZ GUI's manager of the cameras through which the controls are seen and touched.</summary>
public class UIManager : MonoBehaviour
{
    [Serializable]
    public class EZCameraSettings
    {
        public Camera camera;
        public int mask;
        public float rayDepth;
    }

    public Camera rayCamera;
    public List<EZCameraSettings> uiCameras = new List<EZCameraSettings>();

    [NonSerialized] private static UIManager s_instance;

    public static UIManager instance { get { return s_instance; } }

    protected void Awake() { s_instance = this; }

    public void AddCamera(Camera cam, int mask, float depth, int index)
    {
        EZCameraSettings s = new EZCameraSettings { camera = cam, mask = mask, rayDepth = depth };
        uiCameras.Insert(Math.Min(index, uiCameras.Count), s);
    }

    public void RemoveCamera(int index)
    {
        if (index >= 0 && index < uiCameras.Count) uiCameras.RemoveAt(index);
    }
}
