/*
 * Runs the capsule machine screen on top of the shared energy count. Show records the gacha entry,
 * refreshes energy and opens the panel. Turning the machine spends one energy and locks the close
 * and collection buttons. When the egg show ends, the egg window opens. With no energy left, the
 * machine is hidden behind the closed sign, and Update counts down to the next charge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XEggMachineWindow : MonoBehaviour
{
	public XEggMachine m_eggMachine;
	public XEggWindow m_eggWindow;
	
	public PackedSprite m_weAreClosed;
	
	public Transform m_energyPosRef1;
	public Transform m_energyPosRef2;
	public PackedSprite m_energyIconPrefab;
	public PackedSprite m_energyIconEmptyPrefab;
	public PackedSprite m_energyIconShadowPrefab;
	
	public UIPanel m_panel;
	public SpriteText m_leftTime1;
	public SpriteText m_leftTime2;
	
	public UIButton m_closeBut;
	public UIButton m_collectionBut;
	
	public AudioClip m_popSound;
	public AudioClip m_butClickSound;
	public AudioClip m_butGoClick;
	public AudioClip[] m_opeingSound;
	public AudioClip m_closeSound;
	
	public float m_energySectionWidth = 50;
	
	public delegate void OnGODelegate();
	
	/// <summary>
	/// Reads and writes the common data's total, so every change redraws the icons.
	/// </summary>
	int energy{
		get{
			return XMain.instance.commonData.totalEnergy;
		}
		
		set{
			XMain.instance.commonData.totalEnergy = value;
			ShowEnergy(XMain.instance.commonData.totalEnergy);
		}
	}
	
	Queue<PackedSprite> _m_energyQueue = new Queue<PackedSprite>();
	Queue<PackedSprite> _m_energyShadowQueue = new Queue<PackedSprite>();
	
	OnGODelegate _m_onGoDelegate = null;
	
	bool _m_selfTurnAdOff = false;
	
	public void Show(OnGODelegate del, bool disableCloseBut, bool showAd)
	{
		XMain.instance.statistics.StatGacha(XStatistics.GachaState.EntryGachaStore, string.Empty);
		
		gameObject.SetActive(true);
		Reflash();
		
		m_panel.BringIn();
		m_eggWindow.Close();
		m_closeBut.controlIsEnabled = true;
		
		// Show always enables the close button; the flag affects only the collection button.
		if (disableCloseBut == true)
		{
			m_collectionBut.controlIsEnabled = false;
		}
		else
		{
			m_collectionBut.controlIsEnabled = true;
		}
		
		if (del != null)
		{
			_m_onGoDelegate = del;
		}
		
		if (m_popSound != null)
		{
			XMain.instance.soundEffect.PlayWithClip(m_popSound);
		}
	}
	
	/// <summary>
	/// Without a stored delegate nothing happens. The delegate is cleared either way, so each Show
	/// allows one go.
	/// </summary>
	public void OnGoClick()
	{
		if (_m_onGoDelegate != null)
		{
			_m_onGoDelegate();
			
			if (m_butGoClick != null)
			{
				XMain.instance.soundEffect.PlayWithClip(m_butGoClick);
			}
			
			m_eggMachine.Reset();
				
			gameObject.SetActive(false);
		}
		
		_m_onGoDelegate = null;
	}
	
	public void OnPurchaseEnery()
	{
		XMain.instance.m_purchaseEnergyWindow.Show(OnBuyEnergyCallback,
			OnClosePurchaseEnergyCallback);
	}
	
	public void OnClose()
	{
		if (m_butClickSound != null)
		{
			XMain.instance.soundEffect.PlayWithClip(m_butClickSound);
		}
		
		m_eggMachine.Reset();
		
		gameObject.SetActive(false);
	}
	
	public void OnShowCollection()
	{
		OnClose();
		
		XMenuManager menu = GameObject.FindObjectOfType(typeof(XMenuManager)) as XMenuManager;
		
		if (menu != null)
		{
			menu.BringInToShowEggCollection();
		}
	}
	
	// Use this for initialization
	protected void Start () 
	{
		m_eggMachine.AddOnRotateBut(OnRotateButCallback);
		m_eggMachine.AddOnEndOfShowEggAnim(OnEndOfShowEggAnimCallback);
		
		
		// Builds the empty-slot row once: m_energyMax icons spaced m_energySectionWidth apart at z
		// 10. For example, 5 slots at width 50 sit at x 0, 50, 100, 150 and 200.
		for(int i = 0; i < XMain.instance.m_globalSetting.m_energyMax; i++)
		{
			PackedSprite icon = GameObject.Instantiate(m_energyIconEmptyPrefab) as PackedSprite;
			icon.transform.parent = m_energyPosRef1;			
			icon.transform.localPosition = Vector3.zero;
			
			Vector3 pos = icon.transform.localPosition;
			pos.x = m_energySectionWidth * i;
			pos.z = 10;
			icon.transform.localPosition = pos;
		}
		
		gameObject.SetActive(false);
	}
	
	protected void Update()
	{
		// At or above the current maximum there is nothing to count down, so the timers are
		// blanked.
		if (energy >= XMain.instance.commonData.curMaxEnergy)
		{
			if (m_leftTime1.gameObject.activeSelf == true)
			{
				m_leftTime1.Text = string.Empty;
			}
			
			if (m_leftTime2.gameObject.activeSelf == true)
			{
				m_leftTime2.Text = string.Empty;
			}
		}
		else
		{
			int remainTime = XMain.instance.commonData.GetLeftTimeForChargingEnergy();
			
			// When the countdown reaches zero, energy is refreshed without sound.
			if (remainTime == 0)
			{
				Reflash(true);
			}
			
			// Splits the seconds into minutes and seconds. For example, 125 gives "Left Time:
			// 02:05".
			int min = remainTime/60;
			remainTime -= (min * 60);
			
			if (m_leftTime1.gameObject.activeSelf == true)
			{
				m_leftTime1.Text = "Left Time: "
					+min.ToString("D2")+":"+remainTime.ToString("D2");
			}
			
			if (m_leftTime2.gameObject.activeSelf == true)
			{
				m_leftTime2.Text = "Left Time: "
					+min.ToString("D2")+":"+remainTime.ToString("D2");
			}
		}
	}
	
	protected void OnApplicationFocus(bool focus)
	{
		if (focus)
		{
			Reflash(true);
		}
	}
	
	void Reflash()
	{
		Reflash(false);
	}
	
	/// <summary>
	/// ReflashEnergy updates the common data first. Then the machine or the closed sign is shown
	/// depending on whether any energy is left. mute skips the opening or closing sound; the
	/// opening clip is picked at random.
	/// </summary>
	void Reflash(bool mute)
	{
		XMain.instance.commonData.ReflashEnergy();
		
		if (energy > 0)
		{
			m_eggMachine.gameObject.SetActive(true);
			m_weAreClosed.gameObject.SetActive(false);
			
			if (mute == false)
			{
				if (m_opeingSound != null && m_opeingSound.Length > 0)
				{
					int index = UnityEngine.Random.Range(0, m_opeingSound.Length);
					
					XMain.instance.soundEffect.PlayWithClip(m_opeingSound[index]);
				}
			}
		}
		else
		{
			m_eggMachine.gameObject.SetActive(false);
			m_weAreClosed.gameObject.SetActive(true);
			
			if (mute == false)
			{
				if (m_closeSound != null)
				{
					XMain.instance.soundEffect.PlayWithClip(m_closeSound);
				}
			}
		}
		
		// Assigning energy to itself runs the setter, which redraws the icons.
		energy = energy;
	}
	
	/// <summary>
	/// Spends one energy through the setter and locks both buttons while the egg show runs.
	/// </summary>
	void OnRotateButCallback()
	{
		--energy;
		
		m_closeBut.controlIsEnabled = false;
		m_collectionBut.controlIsEnabled = false;
	}
	
	void OnEndOfShowEggAnimCallback()
	{
		m_eggWindow.Show();
	}

	/// <summary>
	/// Destroys the previous icons first, so repeated calls don't stack them. Filled icons go under
	/// whichever position reference is active, with the first one preferred. Shadows for the
	/// current maximum always go under the first reference, at z 5.
	/// </summary>
	void ShowEnergy(int energys)
	{	
		while(_m_energyQueue.Count >0)
		{
			PackedSprite icon = _m_energyQueue.Dequeue();
			GameObject.Destroy(icon.gameObject);
		}
		
		while(_m_energyShadowQueue.Count >0)
		{
			PackedSprite icon = _m_energyShadowQueue.Dequeue();
			GameObject.Destroy(icon.gameObject);
		}
		
		for(int i = 0; i < energys; i++)
		{
			PackedSprite icon = GameObject.Instantiate(m_energyIconPrefab) as PackedSprite;
			Transform choose = null;
			
			if (m_energyPosRef1.gameObject.activeSelf)
			{
				choose = m_energyPosRef1;
			}
			else
			{
				choose = m_energyPosRef2;
			}
			
			icon.transform.parent = choose;
			icon.transform.localPosition = Vector3.zero;
			Vector3 pos = icon.transform.localPosition;
			pos.x = m_energySectionWidth * i;
			icon.transform.localPosition = pos;
			
			_m_energyQueue.Enqueue(icon);
		}
		
		
		for(int i = 0; i < XMain.instance.commonData.curMaxEnergy; i++)
		{
			PackedSprite icon = GameObject.Instantiate(m_energyIconShadowPrefab) as PackedSprite;
			
			Transform choose = m_energyPosRef1;
			
			icon.transform.parent = choose;
			icon.transform.localPosition = Vector3.zero;
			Vector3 pos = icon.transform.localPosition;
			pos.x = m_energySectionWidth * i;
			pos.z = 5;
			icon.transform.localPosition = pos;
			
			_m_energyShadowQueue.Enqueue(icon);
		}
	}
	
	/// <summary>
	/// A purchase refreshes with sound, while closing the purchase window refreshes silently.
	/// </summary>
	void OnBuyEnergyCallback()
	{
		Reflash();
	}
	
	void OnClosePurchaseEnergyCallback()
	{
		Reflash(true);
	}
}
