/*
 * One progress bar on the achievement card, tied to a day of the week. expVal holds progress as a
 * fraction and shows it as a percentage, and it shows the m_make sprite when the text reads
 * 100.00%. PrepareForShowUp highlights today's unfinished bar with a spinning light, an enlarged
 * icon and that day's bonus from the shared achievement data. Update spins the light while it is
 * visible.
 */
using System;
using UnityEngine;

public class XPuzzleElement : MonoBehaviour
{
	public PackedSprite m_make;
	public PackedSprite m_flashingLight;
	public PackedSprite m_dayOfWeekIcon;
	public SpriteText m_expVal;
	public SpriteText m_bonusVal;
	public DayOfWeek m_dayOfWeek = DayOfWeek.Monday;
	
	// 当前进度
	private float _m_progress = 0.0f;
	// 奖励值
	private float _m_bonus = 0;
	
	public float expVal
	{
		get { return _m_progress; }
		set
		{
			_m_progress = value;
			// Three decimals with the last one cut off, so the value is cut rather than rounded to
			// two: 0.456789 gives "45.679" and then "45.67%".
			string str = (_m_progress * 100.0f).ToString("F3");
			str = str.Substring(0, str.Length - 1);
			m_expVal.Text = str + "%";
			// show Mask
			if (m_expVal.Text == "100.00%")
				showMask = true;
			else
				showMask = false;
		}
	}
    private float bonusVal
    { set {
          // Zero or negative values clear the label; positive values show the multiplier.
          if (value > 0)
          {
              m_bonusVal.Text = "[#3799FF]BONUS x " + value.ToString();
          }
          else
          {
              m_bonusVal.Text = string.Empty;
          }
      } }
    private bool showMask
    { set {
          m_make.Hide(!value);
      } }
    private bool showFlashingLight
    { set {
          m_flashingLight.Hide(!value);
          // The highlighted day's icon grows by 25% and returns to normal size when the highlight
          // is removed.
          if(value)
              m_dayOfWeekIcon.transform.localScale = new Vector3(1.25f, 1.25f, 1.00f);
          else
              m_dayOfWeekIcon.transform.localScale = new Vector3(1.00f, 1.00f, 1.00f);
      } }

    public void PrepareForShowUp()
    {
        // MOU Display
        if (this.m_dayOfWeek == DateTime.Now.DayOfWeek && expVal < 1.0f)
        {
            this.showFlashingLight = true;
            switch (m_dayOfWeek)
            {
                case DayOfWeek.Monday:
                    this.bonusVal = XMain.instance.commonData.puzzleAchieve.m_MonBonus;
                    break;
                case DayOfWeek.Tuesday:
                    this.bonusVal = XMain.instance.commonData.puzzleAchieve.m_TueBonus;
                    break;
                case DayOfWeek.Wednesday:
                    this.bonusVal = XMain.instance.commonData.puzzleAchieve.m_WedBonus;
                    break;
                case DayOfWeek.Thursday:
                    this.bonusVal = XMain.instance.commonData.puzzleAchieve.m_ThuBonus;
                    break;
                case DayOfWeek.Friday:
                    this.bonusVal = XMain.instance.commonData.puzzleAchieve.m_FriBonus;
                    break;
                case DayOfWeek.Saturday:
                    this.bonusVal = XMain.instance.commonData.puzzleAchieve.m_SatBonus;
                    break;
            }
        }
        else
        {
            this.showFlashingLight = false;
            this.bonusVal = 0;
        }

        // Set mask
        if (_m_progress >= 1.0f)
            this.showMask = true;
        else
            this.showMask = false;
    }

	// Use this for initialization
	void Start ()
	{
        // Both sprites start hidden until expVal or PrepareForShowUp decides to show them.
        m_make.Hide(true);
        m_flashingLight.Hide(true);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (m_flashingLight.IsHidden() == false)
        {
            // Turns 10 degrees per second around z; scaling by deltaTime keeps the speed
            // independent of frame rate.
            m_flashingLight.transform.Rotate(new Vector3(0.0f, 0.0f, 10.0f * Time.deltaTime));
        }
	}
}
