/*
 * Base for lobby panels: subclasses override the slide enter and exit hooks, which are empty here.
 */
using UnityEngine;

public class XLobbyPanelControlBase : MonoBehaviour {
    public virtual void OnSlideEnter() { }
    public virtual void OnSlideExit() { }
}
