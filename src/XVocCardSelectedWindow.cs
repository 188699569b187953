/*
 * A level-selection window that lists one card per value of XVocCard.XVocCardData.Type in a scroll
 * list and lets the player step through them with left and right buttons. Showing it brings the
 * panel in and registers a transition callback, and the cards are created only when the bring-in
 * transition finishes. Each step updates the current card and enables the start button unless that
 * card is LevelNon. OnSelected stores the card's data on XMain and switches to the game scene.
 * Hiding clears the list and returns to the first card.
 */
using UnityEngine;

public class XVocCardSelectedWindow : MonoBehaviour 
{
	public UIScrollList m_levelScrollList;
	public UIPanel m_panel;
	public UIButton m_startBut;
	public AudioClip m_popSound;
	public AudioClip m_StartButClick;
	public AudioClip m_closeSound;
	public AudioClip m_clickButSound;

	public bool show{
		get{return _m_isShow;}
		set
		{
			_m_isShow = value;
			if(_m_isShow){
				gameObject.SetActiveRecursively(true);
				m_panel.BringIn();
				// The list is filled only after the bring-in transition completes, inside
				// TransitionCompleteDelegate.
				m_panel.AddTempTransitionDelegate(TransitionCompleteDelegate);
				m_startBut.controlIsEnabled = true;
				if(m_popSound != null){
					XMain.instance.soundEffect.PlayWithClip(m_popSound);
				}
			}else{
				_m_curItemIndex = 0;
				// Clearing is needed here because each show adds a fresh full set of cards.
				m_levelScrollList.ClearList(true);
				gameObject.SetActiveRecursively(false);
			}
		}
	}

	private XVocCard _m_curCard;
	private bool _m_isShow;
	private int _m_curItemIndex;

	public void OnClose(){
		if(m_closeSound != null){
			XMain.instance.soundEffect.PlayWithClip(m_closeSound);
		}
		show = false;
	}

	public void OnSelected(){
		if(m_StartButClick != null){
			XMain.instance.soundEffect.PlayWithClip(m_StartButClick);
		}
		// If no card was set, the previously stored selectedLevel is kept and the scene still
		// changes.
		if(_m_curCard != null){
			XMain.instance.selectedLevel = _m_curCard.m_data;
		}
		XMain.instance.ChangeToGameScene();
	}

	public void OnRightClick(){
		_m_curItemIndex ++;
		// The upper bound is the enum's value count, the same count used to fill the list.
		// Example: with four types at index 3, the increment gives 4, the check fails, and the
		// else branch restores 3.
		if(_m_curItemIndex < System.Enum.GetValues(typeof(XVocCard.XVocCardData.Type)).Length){
			m_levelScrollList.ScrollToItem(_m_curItemIndex,.5f);
			XVocCard levelCard = m_levelScrollList.GetItem(_m_curItemIndex).gameObject.GetComponent<XVocCard>();
			if(m_startBut != null){
				if(levelCard.m_data.m_type == XVocCard.XVocCardData.Type.LevelNon){
					m_startBut.controlIsEnabled = false;
				}else{
					m_startBut.controlIsEnabled = true;
				}
			}
			_m_curCard = levelCard;
			if(m_clickButSound != null){
				XMain.instance.soundEffect.PlayWithClip(m_clickButSound);
			}
		}else{
			_m_curItemIndex --;
		}
	}

	public void OnLeftClick(){
		// This mirrors OnRightClick: a step below 0 is undone, so the index stays at 0.
		_m_curItemIndex --;
		if(_m_curItemIndex >= 0){
			m_levelScrollList.ScrollToItem(_m_curItemIndex,.5f);
			XVocCard levelCard = m_levelScrollList.GetItem(_m_curItemIndex).gameObject.GetComponent<XVocCard>();
			if(m_startBut != null){
				if(levelCard.m_data.m_type == XVocCard.XVocCardData.Type.LevelNon){
					m_startBut.controlIsEnabled = false;
				}else{
					m_startBut.controlIsEnabled = true;
				}
			}
			_m_curCard = levelCard;
			if(m_clickButSound != null){
				XMain.instance.soundEffect.PlayWithClip(m_clickButSound);
			}
		}else{
			_m_curItemIndex ++;
		}
	}

	protected void Start () 
	{
		show = false;
	}

	private void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition){
		if(transition.name == "Bring In Forward"){
			int typeCount = System.Enum.GetValues(typeof(XVocCard.XVocCardData.Type)).Length;
			for(int i=0; i<typeCount; i++){
				// Each prefab is loaded from the resource path prefix plus the enum name for index
				// i. If the instantiate fails, that card is skipped.
				GameObject go = Instantiate(Resources.Load(XResourcePaths.m_VocCard+((XVocCard.XVocCardData.Type)i).ToString())) as GameObject;
				if(go != null){
					XVocCard card = go.GetComponent<XVocCard>();
					m_levelScrollList.AddItem(card.gameObject);
				}
			}
			// A zero duration jumps straight to the remembered index, which is 0 after a hide.
			m_levelScrollList.ScrollToItem(_m_curItemIndex,0);
			_m_curCard = m_levelScrollList.GetItem(_m_curItemIndex).gameObject.GetComponent<XVocCard>();
		}else if(transition.name == "Dismiss Forward"){
		}
	}
}
