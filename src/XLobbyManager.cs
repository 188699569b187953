/*
 * Pressing Escape opens a quit confirmation. A yes hides the GUI camera and sets a flag, and the
 * next Update then calls Application.Quit.
 */
using UnityEngine;

public class XLobbyManager: MonoBehaviour
{
	private System.Boolean	_m_appQuit = false;

	void	Update()
	{
		if (_m_appQuit)
		{
			Application.Quit();

			return;
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			XMain.instance.m_quitWindow.Show("Are you sure you want to quit the game?", IsApplicationQuitCallback);
		}
	}

	private void	IsApplicationQuitCallback(System.Boolean YesOrNo)
	{
		if (YesOrNo)
		{
			GameObject guiCameraObj = GameObject.FindGameObjectWithTag("GameGUI1Camera");
			
			// The camera is hidden only if an object tagged GameGUI1Camera is found.
			if (guiCameraObj != null)
			{
				guiCameraObj.SetActive(false);
			}

			_m_appQuit = true;
		}
	}
}
