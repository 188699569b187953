/*
 * Controls the lobby panel with three tabs: local best scores, collected eggs and puzzle
 * achievements. Awake pairs each tab with its panel and that panel's scroll list. BringInPanel
 * activates one panel and lets only its list take input. Each Show method rebuilds its list from
 * common data. The puzzle achievement UI is created when its tab opens and destroyed when another
 * tab is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class XScorePanelControl : XLobbyPanelControlBase
{
    public UIPanelTab[] Tabs;
    public XMenuManager m_menuManager;
    public AudioClip m_butClick;

    private UIPanel[] _m_panels;
    /// <summary>
    /// Holds three lists, indexed by tab; Awake fills one list for each tab.
    /// </summary>
    private UIScrollList[] _m_scrollLists = new UIScrollList[3];
    private bool _m_checkFacebookContent = false;
    private XPuzzleAchievementUI _m_puzzleui;

    /// <summary>
    /// Maximum number of score rows shown; more scores are cut off.
    /// </summary>
    public int LocalScoreNum = 20;
    public int LocalFBNum = 20;
    public int LocalAchieveNum = 20;


    public override void OnSlideEnter()
    {
        Tabs[0].Value = true;
        ShowStatPanel();
    }

    public void OnTab1()
    {
        XMain.instance.soundEffect.PlayWithClip(m_butClick);
        ShowStatPanel();
    }

    public void OnTab2()
    {
        XMain.instance.statistics.StatGacha(XStatistics.GachaState.EntryCollection, "");

        XMain.instance.soundEffect.PlayWithClip(m_butClick);
        ShowEggPanel();
    }

    public void OnTab3()
    {
        XMain.instance.soundEffect.PlayWithClip(m_butClick);
        ShowAchievePanel();
    }

    protected void Awake()
    {
        _m_panels = new UIPanel[Tabs.GetLength(0)];
        for (int i = 0; i < Tabs.GetLength(0); i++)
        {
            // Panel i belongs to tab i, and the same index picks the scroll list.
            _m_panels[i] = (UIPanel)Tabs[i].panel;
        }

        for (int i = 0; i < _m_panels.GetLength(0); i++ )
        {
            _m_scrollLists[i] = _m_panels[i].gameObject.GetComponentInChildren<UIScrollList>();
        }

        ShowStatPanel();
        Tabs[0].Value = true;
    }

    private void ShowStatPanel()
    {
        if (_m_puzzleui != null)
        {
            Destroy(_m_puzzleui.gameObject);
            _m_puzzleui = null;
        }

        BringInPanel(0);

        float[] scores = XMain.instance.commonData.score.GetAllLocalScore();
        // Sorts in ascending order and then copies the values in reverse to get descending order:
        // {3, 9, 5} becomes {3, 5, 9}, then {9, 5, 3}.
        System.Array.Sort(scores);
        float[] scoreArray = new float[scores.GetLength(0)];
        for (int i = 0; i < scores.GetLength(0); i++ )
        {
            scoreArray[i] = scores[scores.GetLength(0) - i - 1];
        }

        // The smaller of the score count and LocalScoreNum, e.g. 35 scores with a cap of 20 gives
        // 20 rows.
        int itemCount = scoreArray.Length > LocalScoreNum ? LocalScoreNum : scoreArray.Length;

        _m_scrollLists[0].ClearList(true);
        for (int i = 0; i < itemCount; i++ )
        {
            GameObject itemObj = Instantiate(Resources.Load(XResourcePaths.m_UI + "ScoreListItem")) as GameObject;

            if (itemObj != null)
            {
                XScoreListItem item = itemObj.GetComponent<XScoreListItem>();
                // The row index serves as the rank icon number, with 0 for the best score.
                item.icon = i;
                item.score = scoreArray[i];
                _m_scrollLists[0].AddItem(itemObj);
            }
        }
    }

    private void ShowEggPanel()
    {
        if (_m_puzzleui != null)
        {
            Destroy(_m_puzzleui.gameObject);
            _m_puzzleui = null;
        }

        BringInPanel(1);
        _m_scrollLists[1].ClearList(true);

        Dictionary<int, XEggItem> eggInfoTable = XMain.instance.LoadEggInfoTable();

        // Ten rows of three eggs cover IDs 0 to 29, with row r holding IDs 3r to 3r+2. Only eggs
        // already collected are assigned, and id advances either way.
        int id = 0;
        for (int i = 0; i < 10; i++)
        {
            GameObject itemObj = Instantiate(Resources.Load(XResourcePaths.m_UI + "EggListItem")) as GameObject;

            if (itemObj != null)
            {
                XEggListItem item = itemObj.GetComponent<XEggListItem>();

                for (int j = 0; j < 3; j++ )
                {
                    if (XMain.instance.commonData.IsEggGot(id))
                    {
                        item.AssignEgg(eggInfoTable[id]);
                    }

                    id++;
                }

                _m_scrollLists[1].AddItem(itemObj);
            }
        }
    }

    private void ShowAchievePanel()
    {
        BringInPanel(2);
        // The UI is made once and kept while this tab stays open; the other tabs destroy it.
        if (_m_puzzleui == null &&  XMain.instance.commonData.puzzleAchieve != null)
        {
            _m_puzzleui = XMain.instance.commonData.puzzleAchieve.GetUI();
            if (_m_puzzleui != null )
            {
                _m_puzzleui.transform.parent = Tabs[2].panel.transform;
                // Places the puzzle UI inside the achievement tab's panel, slightly below its
                // origin.
                _m_puzzleui.transform.localPosition = new Vector3(0, -65, -3);
                _m_puzzleui.show = true;
            }
        }
    }

    private void BringInPanel(int index)
    {
        for (int i = 0; i < _m_panels.Length; i++ )
        {
            _m_panels[i].gameObject.SetActiveRecursively(i == index);
        }

        AllowControl(index);
    }

    private void AllowControl(int i)
    {
        foreach (UIScrollList list in _m_scrollLists)
        {
            list.controlIsEnabled = false;
        }

        // Only the list on the visible panel can scroll.
        _m_scrollLists[i].controlIsEnabled = true;
    }
}
