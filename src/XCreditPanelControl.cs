using UnityEngine;

/// <summary>
/// Lobby panel with no behaviour of its own beyond its base class.
/// </summary>
public class XCreditPanelControl : XLobbyPanelControlBase 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
