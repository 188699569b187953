/*
 * Stores the rating prompt state, a rated flag and two counters, in PlayerPrefs.
 */
using UnityEngine;

public class XRateData{
    public bool m_isRate;
    public int m_reAskTimeCount;
    public int m_remindTimeCount;

    public void Save()
    {
        PlayerPrefs.SetInt("IsRate", m_isRate ? 1 : 0);
        PlayerPrefs.SetInt("ReAskTimeCount", m_reAskTimeCount);
        PlayerPrefs.SetInt("RemindTimeCount", m_remindTimeCount);
    }

    public void Load()
    {
        m_isRate = PlayerPrefs.GetInt("IsRate", 0) > 0 ? true:false;
        m_reAskTimeCount = PlayerPrefs.GetInt("ReAskTimeCount", 0);
        m_remindTimeCount = PlayerPrefs.GetInt("RemindTimeCount", 0);

        // After an update, players who have not rated yet get both counters reset to 0, so
        // prompting starts over.
        if (XCommonData.version > XCommonData.readedVersion)
        {
            if(!m_isRate)
            {
                m_reAskTimeCount = 0;
                m_remindTimeCount = 0;
            }
        }
    }
}
