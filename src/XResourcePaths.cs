/*
 * Folder prefixes for resource paths, one per asset kind, each ending in a slash so that a file
 * name can be appended. They are static and can be changed at run time.
 */
using UnityEngine;

public class XResourcePaths
{
	public static string m_SFX					= "Sfx/";
	public static string m_Gun					= "Gun/";
	public static string m_Table				= "Table/";
	public static string m_CarriageSkin			= "CarriageSkin/";
	public static string m_UI					= "UI/";
	public static string m_AchievementIcon		= "AchievementIcon/";
	public static string m_StoreIcon			= "StoreIcon/";
	public static string m_ScoreIcon			= "ScoreIcon/";
	public static string m_EggIcon				= "EggIcon/";
	public static string m_VocCard				= "VocCard/";
	public static string m_puzzlaAchievement	= "PuzzleAchievement/";
	public static string m_Buff					= "Buff/";
}
