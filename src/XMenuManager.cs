/*
 * Drives the lobby's paged menu: each BringIn method picks a page index (0 menu, 1 score, 2 store,
 * 3 credit), and BringInPage exits the previous panel, switches the page manager and enters the
 * new panel, so PanelControls must follow the manager's page order. Start points coin labels at
 * money changes, which OnDestroy undoes, and GoToLoading leaves for the game scene.
 */
using UnityEngine;

public class XMenuManager : MonoBehaviour
{
	public SpriteText[]						money;
	public XLobbyPanelControlBase[] 		PanelControls;
	public UIPanelManager 					PageManager;
	public UIRadioBtn[]						pageBtn;
	public XVocCardSelectedWindow			m_levelWindow = null;
	public AudioClip						m_StartButClick = null;
	public AudioClip						m_butClick = null;

	/// <summary>
	/// Index of the page whose panel last got OnSlideEnter; it starts at 0, so the first switch
	/// away from page 0 calls OnSlideExit on panel 0.
	/// </summary>
	private int 							m_pageItemIndex;
	private bool							m_isCreateAd = false;
	public void BringInMenu()
	{
		BringInPage(0);	
	}

	public void BringInScore()
	{
		BringInPage(1);	
	}

	public void BringInToShowEggCollection()
	{
		BringInPage(1);
		// Marks the score page's radio button as selected, since BringInPage does not touch
		// pageBtn.
		pageBtn[1].Value = true;

		XScorePanelControl sp = FindObjectOfType(typeof(XScorePanelControl)) as XScorePanelControl;
		if(sp != null)
		{
			sp.OnTab2();
			// Only the tab named TabEggBut ends selected; every other tab is cleared.
			foreach(UIPanelTab tab in sp.Tabs)
			{
				if(tab.name == "TabEggBut")
				{
					tab.Value = true;
				}
				else
				{
					tab.Value = false;
				}
			}
		}
	}
				
	public void BringInStore()
	{		
		BringInPage(2);	
		XMain.instance.statistics.StatEntryStore(XStatistics.EntryStoreItem.Lobby);
	}

	public void BringInCredit()
	{	
		BringInPage(3);	
	}

	public void OnPurchase()
	{
		XMain.instance.m_purchaseWindow.ShowDir("Purchase COINS", 32, null);
		XMain.instance.statistics.StatIAP(XStatistics.IAPItem.ShowFromEarnCoinBut);
	}

    
	void Start()
	{
		GameObject GUI1CameraObj = GameObject.FindGameObjectWithTag("GameGUI1Camera");
		if(GUI1CameraObj != null)
		{
			Camera GUI1Camera = GUI1CameraObj.GetComponent<Camera>();
			XMain.instance.SwitchMainGUICamera(GUI1Camera, XCommonData.GUI1);  
		}

		XMain.instance.commonData.OnMoneyChangeEvent += OnMoneyChange;
		foreach(SpriteText s in money)
		{
		    // Labels start from the current balance, because OnMoneyChange only handles later
		    // changes.
		    s.Text = XMain.instance.commonData.coin.ToString();
		}


		int page = XMain.instance.m_startPage;

		pageBtn[page].Value = true;
		// Opens the start page without the click sound that BringInPage plays.
		BringInPageImmidiate(page);
	}


	void OnDestroy()
	{
		if(XMain.instanceRef != null)
		{
			// Removes the handler added in Start so money changes stop reaching this menu; skipped
			// when XMain.instanceRef is null.
			XMain.instance.commonData.OnMoneyChangeEvent -= OnMoneyChange;
		}
	}

	static void SetLayerRecursively(GameObject obj, LayerMask layer) {
		obj.layer = (int)layer;
     	
		foreach (Transform child in obj.transform)
			SetLayerRecursively(child.gameObject, layer);
	}

	public void GoToLoading()
	{
		if(m_levelWindow != null)
		{
			// With a level window assigned, the game scene loads only from the egg machine
			// window's callback, which picks a random card first.
			XMain.instance.m_eggMachineWindow.Show(OnGOEggMachineDelegate, false, true);
		}else
		{
			XMain.instance.soundEffect.PlayWithClip(m_StartButClick);
			XMain.instance.ChangeToGameScene();
		}
	}	

	void OnGOEggMachineDelegate()
	{
		// Random.Range with ints excludes the upper bound, so type is 0, 1 or 2, and its enum name
		// is appended to the card resource path.
		int type = Random.Range(0, 3);
		
		GameObject vocCardObj = Instantiate(Resources.Load(XResourcePaths.m_VocCard + ((XVocCard.XVocCardData.Type)type).ToString())) as GameObject;
		if(vocCardObj != null)
		{
			XVocCard vc = vocCardObj.GetComponent<XVocCard>();
			
			XMain.instance.selectedLevel = vc.m_data;

			XMain.instance.ChangeToGameScene();
		}
	}

	void OnMoneyChange(int val)
	{		
		foreach(SpriteText s in money)
		{
		    s.Text = val.ToString();
		}
	}


	void BringInPage(int index)
	{
		
		XMain.instance.soundEffect.PlayWithClip(m_butClick);

		if(m_pageItemIndex != index)
		{
			PanelControls[m_pageItemIndex].OnSlideExit();
		}
		
		PageManager.BringIn(index);
		m_pageItemIndex = index;
		PanelControls[m_pageItemIndex].OnSlideEnter();
	}

	void BringInPageImmidiate(int index)
	{
		if(m_pageItemIndex != index)
		{
			PanelControls[m_pageItemIndex].OnSlideExit();
		}

		PageManager.BringInImmediate(index);
		m_pageItemIndex = index;
		PanelControls[m_pageItemIndex].OnSlideEnter();
	}
}
