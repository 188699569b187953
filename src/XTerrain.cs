using UnityEngine;

/// <summary>
/// Marker component on each ground piece placed by XTerrainGenerate.
/// </summary>
public class XTerrain : MonoBehaviour {	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
