/*
 * Tracks typing experience for one puzzle, split into six letter groups that each have a cap, and
 * marks the puzzle accomplished once the groups are full. PushData binds a data object by
 * reference and takes a snapshot of it. PushExp then adds experience to the bound object according
 * to the typed letter, with a bonus on that group's weekday, and checks the total after each
 * letter. GetUI builds a copy of the UI prefab whose bars show the snapshot and the gain made
 * since it, and SyncOrgDataToData moves the snapshot up to the current values. PushExp does
 * nothing until PushData has bound data.
 */
using UnityEngine;
using System;

public class XPuzzleAchievement : MonoBehaviour
{
	public delegate void OnExpValChangeDelegate(ExpType tyoe, float val);
	public delegate void OnAccomplishedDelegate();
	
	public XPuzzleAchievementUI m_ui;
	public PackedSprite m_icon;
	public string m_desc;
	
	public PuzzleType m_type = PuzzleType.OilPuzzle;
	
    /// <summary>
    /// Per-group caps: PushExp clamps each group to its cap, and CheckAccomplish compares the sum
    /// of experience with the sum of the caps.
    /// </summary>
    public float m_AtoDExpUpbound = 1;
    public float m_EtoHExpUpbound = 1;
    public float m_ItoLExpUpbound = 1;
    public float m_MtoPExpUpbound = 1;
    public float m_QtoTExpUpbound = 1;
    public float m_UtoZExpUpbound = 1;

    /// <summary>
    /// Each multiplier applies to the group whose day matches, from Monday for A to D through
    /// Saturday for U to Z. Sunday has no bonus, so every group adds plain experience that day.
    /// </summary>
    public float m_MonBonus = 1f;
    public float m_TueBonus = 1f;
    public float m_WedBonus = 1f;
    public float m_ThuBonus = 1f;
    public float m_FriBonus = 1f;
    public float m_SatBonus = 1f;
	
	//-------------------------------------------------------------
	public enum ExpType
	{
		AtoD = 0,
		EtoH,
		ItoL,
		MtoP,
		QtoT,
		UtoZ
	}

	public enum PuzzleType
	{
		ZombieBoyPuzzle,
		OilPuzzle,
		ZombieGirlPuzzle,
		SantaPuzzle,
		
		ZombirChickenPuzlle
	}
	
	//-------------------------------------------------------------
	public class XPuzzleAchievementData
	{
		/// <summary>
		/// Holds one flag per PuzzleType, sized from the enum's count, and is static so that all
		/// data objects share it. Nothing in this class reads or writes it.
		/// </summary>
		public static bool[] m_AchieveCompleted = new bool[Enum.GetValues(typeof(PuzzleType)).Length];
		
	    public int   m_id;

        public float m_AtoDExp = 0;
        public float m_EtoHExp = 0;
        public float m_ItoLExp = 0;
        public float m_MtoPExp = 0;
        public float m_QtoTExp = 0;
        public float m_UtoZExp = 0;
		
        /// <summary>
        /// Copies the id and the six experience values into this object, which keeps the snapshot
        /// separate from the bound object that GetUI compares it with.
        /// </summary>
        public void Copy(XPuzzleAchievementData other)
        {
            m_id      = other.m_id;

            m_AtoDExp = other.m_AtoDExp;
            m_EtoHExp = other.m_EtoHExp;
            m_ItoLExp = other.m_ItoLExp;
            m_MtoPExp = other.m_MtoPExp;
            m_QtoTExp = other.m_QtoTExp;
            m_UtoZExp = other.m_UtoZExp;
        }
		
		/// <summary>
		/// Zeroes the six experience values and leaves m_id unchanged.
		/// </summary>
		public void ClearExp()
		{
            m_AtoDExp = m_EtoHExp = m_ItoLExp = m_MtoPExp = m_QtoTExp = m_UtoZExp = 0f;
		}
		
	}

	/// <summary>
	/// Held by reference, so PushExp changes the caller's object; _m_dataOrg is this component's
	/// own snapshot.
	/// </summary>
	private XPuzzleAchievementData _m_data = null;
	private XPuzzleAchievementData _m_dataOrg = new XPuzzleAchievementData();
	/// <summary>
	/// Set by CheckAccomplish and never reset in this class.
	/// </summary>
	private bool _m_isAccomplished = false;
	private DateTime _m_dataTime;
	
    //-------------------------------------------------------------
    public bool isAccomplished
    {
        get { return _m_isAccomplished; }
    }
	
	//-------------------------------------------------------------
	public void PushData(XPuzzleAchievementData data)
	{
		_m_data = data;
		if (_m_data != null)
			_m_dataOrg.Copy(_m_data);
	}
	
	//-------------------------------------------------------------
	public void SyncOrgDataToData()
	{
		if (_m_data != null)
			_m_dataOrg.Copy(_m_data);
	}
	
	//-------------------------------------------------------------
	public XPuzzleAchievementUI GetUI()
	{
		if (m_ui != null)
		{
            XPuzzleAchievementUI ui = (XPuzzleAchievementUI)Instantiate(m_ui);
            if (ui != null)
            {
                // Each bar gets the snapshot as a fraction of the cap plus the gain since the
                // snapshot. For example, a cap of 200, a snapshot of 50 and a current value of 120
                // give 0.25 and 0.35.
                ui.SetExpVale(XPuzzleAchievementUI.ExpValBar.AtoD, _m_dataOrg.m_AtoDExp / m_AtoDExpUpbound, (_m_data.m_AtoDExp - _m_dataOrg.m_AtoDExp) / m_AtoDExpUpbound);
                ui.SetExpVale(XPuzzleAchievementUI.ExpValBar.EtoH, _m_dataOrg.m_EtoHExp / m_EtoHExpUpbound, (_m_data.m_EtoHExp - _m_dataOrg.m_EtoHExp) / m_EtoHExpUpbound);
                ui.SetExpVale(XPuzzleAchievementUI.ExpValBar.ItoL, _m_dataOrg.m_ItoLExp / m_ItoLExpUpbound, (_m_data.m_ItoLExp - _m_dataOrg.m_ItoLExp) / m_ItoLExpUpbound);
                ui.SetExpVale(XPuzzleAchievementUI.ExpValBar.MtoP, _m_dataOrg.m_MtoPExp / m_MtoPExpUpbound, (_m_data.m_MtoPExp - _m_dataOrg.m_MtoPExp) / m_MtoPExpUpbound);
                ui.SetExpVale(XPuzzleAchievementUI.ExpValBar.QtoT, _m_dataOrg.m_QtoTExp / m_QtoTExpUpbound, (_m_data.m_QtoTExp - _m_dataOrg.m_QtoTExp) / m_QtoTExpUpbound);
                ui.SetExpVale(XPuzzleAchievementUI.ExpValBar.UtoZ, _m_dataOrg.m_UtoZExp / m_UtoZExpUpbound, (_m_data.m_UtoZExp - _m_dataOrg.m_UtoZExp) / m_UtoZExpUpbound);

				if (m_icon != null)
				{
					PackedSprite icon = (PackedSprite)Instantiate(m_icon);
					if (icon != null)
					{
						// The icon copy becomes a child of the UI's icon transform, so it moves
						// with the UI copy.
						icon.transform.parent = ui.m_icon;
						icon.transform.localPosition = new Vector3(0, 0, -2.5f);
					}
				}

				// Description.
				if (m_desc != null)
					ui.desc = m_desc;
					
                return ui;
            }
		}
		
		return null;
	}
	
	//-------------------------------------------------------------

    public void PushExp(char c, float exp)
    {
        // Spaces are skipped, and letters are upper-cased so that 'b' and 'B' feed the same group.
        // Other characters match no case but still run CheckAccomplish.
        if (_m_data != null && c != ' ')
        {
            switch (c.ToString().ToUpper()[0])
            {
	            case 'A':
	            case 'B':
	            case 'C':
	            case 'D':
					{
                        // The weekday comes from the time captured in Awake, not the time of each
                        // keystroke.
                        if (_m_dataTime.DayOfWeek == DayOfWeek.Monday)
                        {
                            // Example: on a Monday with m_MonBonus set to 2, typing 'c' with exp 3
                            // adds 6, and the cap then clamps the result.
                            _m_data.m_AtoDExp += (exp * m_MonBonus);
                        }
                        else
                            _m_data.m_AtoDExp += exp;

					    _m_data.m_AtoDExp = Mathf.Min(m_AtoDExpUpbound, _m_data.m_AtoDExp);
                    break;
                }
	            case 'E':
	            case 'F':
	            case 'G':
	            case 'H':
                {
                    if (_m_dataTime.DayOfWeek == DayOfWeek.Tuesday)
                    {
                        _m_data.m_EtoHExp += (exp * m_TueBonus);
                    }
                    else
                        _m_data.m_EtoHExp += exp;

                    _m_data.m_EtoHExp = Mathf.Min(m_EtoHExpUpbound, _m_data.m_EtoHExp);
                    break;
                }
	            case 'I':
	            case 'J':
	            case 'K':
	            case 'L':
                {
                    if (_m_dataTime.DayOfWeek == DayOfWeek.Wednesday)
                    {
                        _m_data.m_ItoLExp += (exp * m_WedBonus);
                    }
                    else
                        _m_data.m_ItoLExp += exp;

                    _m_data.m_ItoLExp = Mathf.Min(m_ItoLExpUpbound, _m_data.m_ItoLExp);
                    break;
                }
	            case 'M':
	            case 'N':
	            case 'O':
	            case 'P':
                {
                    if (_m_dataTime.DayOfWeek == DayOfWeek.Thursday)
                    {
                        _m_data.m_MtoPExp += (exp * m_ThuBonus);
                    }
                    else
                        _m_data.m_MtoPExp += exp;
                    
                    _m_data.m_MtoPExp = Mathf.Min(m_MtoPExpUpbound, _m_data.m_MtoPExp);
                    break;
                }
	            case 'Q':
	            case 'R':
	            case 'S':
	            case 'T':
                {
                    if (_m_dataTime.DayOfWeek == DayOfWeek.Friday)
                    {
                        _m_data.m_QtoTExp += (exp * m_FriBonus);
                    }
                    else
                        _m_data.m_QtoTExp += exp;
                    
                    _m_data.m_QtoTExp = Mathf.Min(m_QtoTExpUpbound, _m_data.m_QtoTExp);
                    break;
                }
	            // This group covers six letters, while each of the others covers four.
	            case 'U':
	            case 'V':
	            case 'W':
	            case 'X':
	            case 'Y':
	            case 'Z':
                {
                    if (_m_dataTime.DayOfWeek == DayOfWeek.Saturday)
                    {
                        _m_data.m_UtoZExp += (exp * m_SatBonus);
                    }
                    else
                        _m_data.m_UtoZExp += exp;
                    
                    _m_data.m_UtoZExp = Mathf.Min(m_UtoZExpUpbound, _m_data.m_UtoZExp);
                    break;
                }
            }

	        CheckAccomplish();
        }
    }
	
	//-------------------------------------------------------------
    protected void Awake()
    {
        // Captured once, on creation (before the first PushExp, which can come in the same frame),
        // so a session that crosses midnight keeps the starting day's bonus.
        _m_dataTime = DateTime.Now;
    }

	//-------------------------------------------------------------
	private void CheckAccomplish()
	{
		// As long as every group is at or under its cap, as PushExp keeps them, the two sums meet
		// only when all six groups are full. With the default caps of 1, that means a total of 6.
		float totalExp = _m_data.m_AtoDExp + _m_data.m_EtoHExp + _m_data.m_ItoLExp + _m_data.m_MtoPExp + _m_data.m_QtoTExp + _m_data.m_UtoZExp;
		float totalUpbound = m_AtoDExpUpbound + m_EtoHExpUpbound + m_ItoLExpUpbound + m_MtoPExpUpbound + m_QtoTExpUpbound + m_UtoZExpUpbound;
		
		if (totalExp >= totalUpbound)
		{
            _m_isAccomplished = true;
		}
	}
}
