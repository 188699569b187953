/*
 * Shows a yes/no message popup: Show activates the object, adds the caller's answer callback, sets
 * the text and brings in the panel, and either button passes its answer to the callback, clears it
 * and hides the object again.
 */
using UnityEngine;

public class XPopUpWindow : MonoBehaviour 
{
	public SpriteText	m_message;
	public UIPanel		m_panel;
	public AudioClip	m_popSound;
	public AudioClip	m_butClickSound;
	
	
	private OnAnsDelegate	_m_onAnsDelegate;
	
	public void OnYesClick()
	{
		if(_m_onAnsDelegate != null)
		{	
			_m_onAnsDelegate(true);
		}
		_m_onAnsDelegate = null;
		gameObject.SetActiveRecursively(false);
	}
	
	public void OnNoClick()
	{
		if(m_butClickSound != null)
		{
			XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
		}
		if(_m_onAnsDelegate != null)
		{	
			_m_onAnsDelegate(false);
		}
		_m_onAnsDelegate = null;
		gameObject.SetActiveRecursively(false);
	}
	
	public void Show(string message, OnAnsDelegate del)
	{
		gameObject.SetActiveRecursively(true);
		if(del != null)
		{
			_m_onAnsDelegate += del;
		}
		// Set after activation, because activating runs OnEnable, which blanks the text.
		m_message.Text = message;
		m_panel.BringIn();
		if(m_popSound != null)
		{
			XMain.instance.soundEffect.PlayWithClip(m_popSound);
		}
	}
	
	protected void OnEnable()
	{
		m_message.Text = string.Empty;
	}
	
	protected void Start()
	{
		gameObject.SetActiveRecursively(false);
	}
	
	public delegate void OnAnsDelegate(bool YesOrNo);
}
