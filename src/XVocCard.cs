using UnityEngine;

/// <summary>
/// A vocabulary card: the component on the prefabs "VocCard/&lt;Type&gt;". The level picker and the
/// lobby read its data, and XMain.selectedLevel keeps that data into the game scene.
/// </summary>
public class XVocCard : MonoBehaviour
{
    /// <summary>
    /// What a card stands for: its type, its word table and its letter bonuses. A plain class, so
    /// it outlives the card object when the game scene is loaded.
    /// </summary>
    [System.Serializable]
    public class XVocCardData
    {
        /// <summary>
        /// One value per card, counted from 0 without gaps; the enum name is the prefab name under
        /// "VocCard/" and the prefix of the saved totals. The first three are playable, LevelNon
        /// is the card that cannot be started.
        /// </summary>
        public enum Type
        {
            Level1,
            Level2,
            Level3,
            LevelNon,
        }

        /// <summary>
        /// What a card has gathered over all its runs: saved by XPlayerData as
        /// "&lt;Type&gt;CPlay" and "&lt;Type&gt;CScore".
        /// </summary>
        [System.Serializable]
        public class XCumulativeData
        {
            public int m_cumulativePlay;
            public float m_cumulativeScore;
        }

        public Type m_type = Type.LevelNon;

        /// <summary>
        /// Word table loaded from "Table/&lt;m_tableName&gt;".
        /// </summary>
        public string m_tableName = "Default";

        /// <summary>
        /// Experience multipliers for a kill by the first letter of its word, in letter groups.
        /// </summary>
        public float m_AtoDBonusVal = 1f;
        public float m_EtoHBonusVal = 1f;
        public float m_ItoLBonusVal = 1f;
        public float m_MtoPBonusVal = 1f;
        public float m_QtoTBonusVal = 1f;
        public float m_UtoZBonusVal = 1f;

        private float _m_runScore = 0f;

        /// <summary>
        /// Adds to the proficiency earned in the current run (the rule manager calls it for each
        /// ranked kill).
        /// </summary>
        public void AddProficiencyScore(float score)
        {
            _m_runScore += score;
        }

        /// <summary>
        /// Ends the run for this card: one more play and the run's score go into the card's saved
        /// totals, and the run's score starts again from 0. Returns the average score per play.
        /// </summary>
        public float GetProficiency()
        {
            XCumulativeData data = XMain.instance.commonData.GetLevelCumulativeData(m_type);
            if (data == null)
            {
                data = new XCumulativeData();
            }

            data.m_cumulativePlay++;
            data.m_cumulativeScore += _m_runScore;
            _m_runScore = 0f;

            XMain.instance.commonData.SetVocCumulativeData(m_type, data);

            return data.m_cumulativeScore / data.m_cumulativePlay;
        }
    }

    public XVocCardData m_data = new XVocCardData();
}
