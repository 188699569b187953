/*
 * A treasure target that, when killed, forces a ranking result and applies a reward chosen by
 * m_type: money, an ammo gift, 20 HP, or a bomb that kills nearby live enemies. OnDeath then does
 * the shared death work: reparenting, adding score and eagle-eye energy, and clearing the weapon's
 * focus. PlayTreasureSFX and IsOthersInRange are called only from the reward branches.
 */
using UnityEngine;

public class XTreasureUnit : XUnit 
{
	public enum TreasureType
	{
		Money,
		Health,
		Ammon,
		Bomb
	}
	private enum TreasureSFXPos
	{
		Top,
		Down
	}
	
	public TreasureType m_type;
	public XSFX m_treasureSFX;
	public bool m_hitByBomb;
	public float m_rangeForBomb = 10;

	public override void OnDeath ()
	{
		if(_m_onDeathDel != null){
			_m_onDeathDel(this);
		}
		// The death delegate is cleared after its single call, so a repeated OnDeath does not
		// notify listeners twice.
		_m_onDeathDel = null;
		// Money forces RankC, and each other type forces RankD.
		switch(m_type){
		case TreasureType.Money:
			//Gold
			XGameRuleManager.instance.ForceRanking(XQuestion.Rank.RankC, this);
			break;
		case TreasureType.Ammon:
			//AddAmmon
			XGameRuleManager.instance.ForceRanking(XQuestion.Rank.RankD, this);
			XGameRuleManager.instance.GenGift();
			PlayTreasureSFX(TreasureSFXPos.Top);
			break;
		case TreasureType.Health:
			//AddHP
			XGameRuleManager.instance.ForceRanking(XQuestion.Rank.RankD, this);
		 	XGameRuleManager.instance.player.hp += 20;
			XGameRuleManager.instance.gui.hpboard.ShowSFX();
			PlayTreasureSFX(TreasureSFXPos.Top);
			break;
		case TreasureType.Bomb:
			//Kill else
			XGameRuleManager.instance.ForceRanking(XQuestion.Rank.RankD, this);
			GameObject[] objs = GameObject.FindGameObjectsWithTag("Enemy");
			foreach(GameObject go in objs){
				XTreasureUnit otherTreasure = go.GetComponent<XTreasureUnit>();
				// Other treasures are skipped unless their m_hitByBomb is set, while plain enemies
				// are always checked. A unit dies only if it is within range and still alive.
				if(otherTreasure == null || otherTreasure.m_hitByBomb){
					XUnit otherUnit = go.GetComponent<XUnit>();
					if(IsOthersInRange(otherUnit) && otherUnit.deathType == DeathType.Alife){
						otherUnit.OnBombDeath();
					}
				}
			}
			PlayTreasureSFX(TreasureSFXPos.Down);
			break;
		}
		// The dead unit is moved under the terrain generator's transform, which takes it away from
		// its previous parent.
		_m_trans.parent = XGameRuleManager.instance.terrainGenerate.transform;
		StartCoroutine("TurnOffQuestion");
		XGameRuleManager.instance.result.score += score;
		XGameRuleManager.instance.player.AddEgaleEyeEnargy(m_eagleEyeEnergy);
		XGameRuleManager.instance.player.curWeapon.ClearFocusEnemy(this);
	}

	private void PlayTreasureSFX(TreasureSFXPos pos){
		if(m_treasureSFX != null){
			XSFX sfx = Instantiate(m_treasureSFX) as XSFX;
			if(sfx != null){
				// Down places the effect at the unit's reference point and Top places it at its
				// question object. In both cases it starts at local zero.
				if(pos == TreasureSFXPos.Down){
					sfx.transform.parent = this.refPos;
				}else{
					sfx.transform.parent = _m_question.transform;
				}
				sfx.transform.localPosition = Vector3.zero;
				sfx.Play(null);
			}
		}
	}

	private bool IsOthersInRange(XUnit unit){
		// The test is strictly less than. With a range of 10, a unit 9.9 away is hit and one
		// exactly 10 away is not.
		if(Vector3.Distance(refPos.position,unit.refPos.position) < m_rangeForBomb){
			return true;
		}
		return false;
	}
}
