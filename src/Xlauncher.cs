using UnityEngine;
using System.Collections;

/// <summary>
/// Splash screen that waits two seconds and then loads scene S100 asynchronously.
/// </summary>
public class Xlauncher : MonoBehaviour {

	public IEnumerator GoToMenu()
	{
		yield return new WaitForSeconds(2);
		Application.LoadLevelAsync("S100");
	}

	void Start () {
		StartCoroutine(GoToMenu ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
