/*
 * Keeps a set of integer settings for achievements that can be edited in the Inspector: four
 * customer payment amounts, eleven gameplay counts and a total-kill count. A read-only indexer
 * returns the setting for a given XAchievementSystem.Achievement value, so callers look it up by
 * enum value rather than by field name.
 */
using UnityEngine;

public class XAchievement : MonoBehaviour
{
	/// <summary>
	/// The payment amounts are returned for Customer_Level1 to Customer_Level4. They rise with the
	/// level by default, but nothing in this class checks that order if the values are edited.
	/// </summary>
	public int CustomerLv1_Payment = 5000;
	public int CustomerLv2_Payment = 15000;
	public int CustomerLv3_Payment = 30000;
	public int CustomerLv4_Payment = 60000;

    /// <summary>
    /// Each count below is returned for exactly one GamePlayEvent achievement value by the
    /// indexer's switch.
    /// </summary>
    public int AnyRank_WithSameWeapon_Continue = 10;
    public int Rank3_Continue_Lv1 = 10;
    public int Rank3_Continue_Lv2 = 20;
    public int Revolver_Accumulate = 100;
    public int RevolverX2_Continue = 20;
    public int Shotgun_Continue = 20;
    public int Rifle_Continue = 20;
    public int SniperRifle_Continue = 20;
    public int MachineGun_Continue = 20;
	public int EagleEye_Continue = 7;

    public int TotalKilled = 1000;
	
	/// <summary>
	/// The switch maps each listed enum value to its field. Any value without a case leaves value
	/// at 0, so the caller gets 0 rather than an exception. For example, Customer_Level3 with the
	/// default values returns 30000.
	/// </summary>
	public int this[XAchievementSystem.Achievement EnumValue]
	{
		get
		{
			int value = 0;
			switch (EnumValue)
			{
				case XAchievementSystem.Achievement.Customer_Level1:
					value = CustomerLv1_Payment;
					break;
				case XAchievementSystem.Achievement.Customer_Level2:
					value = CustomerLv2_Payment;
					break;
				case XAchievementSystem.Achievement.Customer_Level3:
					value = CustomerLv3_Payment;
					break;
				case XAchievementSystem.Achievement.Customer_Level4:
					value = CustomerLv4_Payment;
					break;
                case XAchievementSystem.Achievement.GamePlayEvent_AnyRank_WithSameWeapon_Continue:
                   value = AnyRank_WithSameWeapon_Continue;
                   break;
                case XAchievementSystem.Achievement.GamePlayEvent_Rank3_Lv1_Continue:
                   value = Rank3_Continue_Lv1;
                   break;
                case XAchievementSystem.Achievement.GamePlayEvent_Rank3_Lv2_Continue:
                   value = Rank3_Continue_Lv2;
                   break;
                case XAchievementSystem.Achievement.GamePlayEvent_Revolver_Accumulate:
                   value = Revolver_Accumulate;
                   break;
                case XAchievementSystem.Achievement.GamePlayEvent_RevolverX2_Continue:
                   value = RevolverX2_Continue;
                   break;
                case XAchievementSystem.Achievement.GamePlayEvent_Shotgun_Continue:
                   value = Shotgun_Continue;
                   break;
                case XAchievementSystem.Achievement.GamePlayEvent_Rifle_Continue:
                   value = Rifle_Continue;
                   break;
                case XAchievementSystem.Achievement.GamePlayEvent_SniperRifle_Continue:
                   value = SniperRifle_Continue;
                   break;
                case XAchievementSystem.Achievement.GamePlayEvent_MachineGun_Continue:
                   value = MachineGun_Continue;
                   break;
				case XAchievementSystem.Achievement.GamePlayEvent_EagleEye_Continue:
                   value = EagleEye_Continue;
                   break;
                case XAchievementSystem.Achievement.GamePlayEvent_TotalKilled:
                   value = TotalKilled;
                   break;
			}
			return value;
		}
	}
}
