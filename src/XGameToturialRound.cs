/*
 * Runs the scripted tutorial round as a chain of coroutines, Step0 to Step4, with _m_toturialStep
 * naming the one that is running. Each step spawns enemies or waits, advances the tutorial text
 * and registers player, weapon or GUI callbacks. Those callbacks, together with enemy deaths
 * counted in _m_numOfkilledEnemy, stop the current step, bump the counter and start the next step
 * by name. Play locks most controls, the end of the ReadyGo transition starts Step0, and Step4
 * unlocks everything and fires the finished delegate. ManualClear, which OnDestroy also runs,
 * detaches every callback and restores the locks.
 */
using UnityEngine;
using System.Collections;

public class XGameToturialRound : XGameRound
{
	[System.Serializable]
	public class XToturialData
	{
		public XUnit	m_unit = null;
	}

	/// <summary>
	/// Index of the running step coroutine. Steps are started and stopped by the string "Step" +
	/// this value, so it must match an existing method name.
	/// </summary>
	private int	_m_toturialStep;
	/// <summary>
	/// Counts kills since the current step began and is reset to zero at each step change. Only
	/// steps 0 and 1 act on it.
	/// </summary>
	private int	_m_numOfkilledEnemy;
	/// <summary>
	/// Position in the key prompt: 0 waits for A, 1 for B/V/N, 2 for C/Z/X, and 3 means the
	/// sequence is done.
	/// </summary>
	private int	_m_keyDownIndex = 0;

	/// <summary>
	/// m_unit is the unit that every tutorial step spawns as its enemy.
	/// </summary>
	public	XToturialData	m_toturialData	= new XToturialData();

	public XGameToturialRound()
	{
	}

	#region override XGameRound

	public override void Play()
	{
		// Only the first Play shows ReadyGo and applies the locks; later calls just set the
		// playing flag.
		if (!_m_isReadyGo)
		{
			XGameRuleManager.instance.gui.aside.Play(XAside.Mode.ReadyGo, (float)2.0);

			_m_isReadyGo = true;


			XGameRuleManager.instance.player.isLockEagleEye = true;
			XGameRuleManager.instance.player.isLockGrenade = true;
			XGameRuleManager.instance.player.isLockSprint = true;
			// Eagle eye, grenade, sprint and every gun except the revolver stay locked until later
			// steps or Step4 free them.
			XGameRuleManager.instance.gui.keyboard.gunGroup.LockAllButRevolver();

		}
		_m_isPlaying = true;
	}

	public override void ManualClear()
	{
		// _m_isShotgunUsed is false only between OnFreeReloadCallback and the last key of the
		// Step1 prompt, so the shotgun is equipped here only if the round is cleared inside that
		// window.
		if (!_m_isShotgunUsed)
			XGameRuleManager.instance.player.EquipWeapon(XGun.Type.Shotgun, -1);

		// Restores gun selection if the Step1 prompt never re-enabled it.
		if (!XGameRuleManager.instance.gui.keyboard.gunGroup.unLockSelectedEnable)
		{
			XGameRuleManager.instance.gui.keyboard.gunGroup.unLockSelectedEnable = true;
			XGameRuleManager.instance.gui.keyboard.gunGroup.UnLockSelected();
		}

		// Removes every callback this round may have registered, whichever step it stopped at.
		XGameRuleManager.instance.player.curWeapon.RemoveOnReloadDel(this.OnReloadCallback);
		XGameRuleManager.instance.player.curWeapon.RemoveOnReloadDel(this.OnFreeReloadCallback);
		XGameRuleManager.instance.player.RemoveOnKeyDownDel(this.OnKeyDownCallback);
		XGameRuleManager.instance.player.RemoveOnKeyDownDel(this.OnKeyDownCallbackForStep1);
		XGameRuleManager.instance.player.RemoveOnSkillDel(this.OnSkillCallback);
		XGameRuleManager.instance.player.RemoveOnSwitchWeapon(this.OnSwitchWeaponCallback);

		XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.Non);


		XGameRuleManager.instance.gui.aside.RemoveTransitionReadyGoComplete(TransitionReadyGoComplete);
		XGameRuleManager.instance.gui.aside.RemoveTransitionBonusReadyGoComplete(TransitionBonusReadyGoComplete);
		XGameRuleManager.instance.gui.aside.RemoveTransitionWarningComplete(TransitionWarningCompelet);

		XGameRuleManager.instance.gui.keyboard.gunGroup.RemoveOnGunSelectedDelegate(OnGunSelectedCallback);

		// Undoes every lock set by Play and Step2 so that full controls return.
		XGameRuleManager.instance.player.isLockKeyBoard = false;
		XGameRuleManager.instance.player.isLockEagleEye = false;
		XGameRuleManager.instance.player.isLockGrenade = false;
		XGameRuleManager.instance.player.isLockSprint = false;

		XGameRuleManager.instance.gui.toturialWindow.show = false;
	}

	void	Awake()
	{
		_m_type			= Type.Toturial;
	}

	void OnDestroy()
	{
		// Clearing on destruction keeps player and GUI delegates from calling into a destroyed
		// round.
		this.ManualClear();
	}

	/// <summary>
	/// Step0
	/// </summary>
	IEnumerator Step0()
	{
		// Step0 spawns four enemies half a second apart. It then polls twice a second until any
		// enemy is within attack range, and at that point starts the A/B/C key prompt. The rest of
		// step 0 is driven by OnEnemyDeathDel and the reload callbacks.
		yield return new WaitForSeconds(1.0f);

		XGameRuleManager.instance.gui.toturialWindow.NextWord();

		for (int i = 0; i < 4; i++)
		{
			Vector3 pos = GetBirthedPos(XGameRuleManager.instance.m_entryPointF, true);

			InstantiateEnemy(m_toturialData.m_unit, OnEnemyDeathDel, ref pos);

			yield return new WaitForSeconds(0.5f);	
		}

		bool	isInRange = false;

		while (!isInRange)
		{
			// Each pass scans every object tagged Enemy. While none is in range the loop keeps
			// waiting, so the prompt appears only once an enemy comes close.
			GameObject[] GOs = GameObject.FindGameObjectsWithTag("Enemy");

			foreach (GameObject GO in GOs)
			{
				XBaseAI ai = GO.GetComponent<XBaseAI>();

				if (XGameRuleManager.instance.player.IsInAttackRange(ai.unit))
				{
					XGameRuleManager.instance.gui.toturialWindow.NextWord();

					//Show A
					XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.ABut);

					XGameRuleManager.instance.player.AddOnKeyDownDel(this.OnKeyDownCallback);

					// Restarting at 0 makes OnKeyDownCallback wait for A first.
					_m_keyDownIndex = 0;

					isInRange = true;
					// The break leaves the foreach and isInRange ends the while, so the prompt is
					// set up once.
					break;
				}
			}

			yield return new WaitForSeconds(0.5f);	
		}
	}

	/// <summary>
	/// Step1
	/// </summary>
	IEnumerator Step1()
	{
		// Step1 starts once the shotgun is selected. It spawns two enemies and, like Step0, waits
		// for one to come in range before hooking the Step1 key prompt. Two kills then move the
		// round to Step2.
		XGameRuleManager.instance.gui.toturialWindow.NextWord();

		for (int i = 0; i < 2; i++)
		{
			Vector3 pos = GetBirthedPos(XGameRuleManager.instance.m_entryPointF, true);

			InstantiateEnemy(m_toturialData.m_unit, OnEnemyDeathDel, ref pos);

			yield return new WaitForSeconds(0.5f);	
		}

		// Dropping the selection listener stops a later shotgun selection from starting Step1 a
		// second time.
		XGameRuleManager.instance.gui.keyboard.gunGroup.RemoveOnGunSelectedDelegate(OnGunSelectedCallback);

		bool	isInRange = false;

		while (!isInRange)
		{
			GameObject[] GOs = GameObject.FindGameObjectsWithTag("Enemy");

			foreach (GameObject GO in GOs)
			{
				XBaseAI ai = GO.GetComponent<XBaseAI>();

				if (XGameRuleManager.instance.player.IsInAttackRange(ai.unit))
				{
					//Show A
					XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.ABut);

					XGameRuleManager.instance.player.AddOnKeyDownDel(this.OnKeyDownCallbackForStep1);

					_m_keyDownIndex = 0;

					isInRange = true;
					break;
				}
			}

			yield return new WaitForSeconds(0.5f);	
		}
	}

	/// <summary>
	/// Step2
	/// </summary>
	IEnumerator Step2()
	{
		// Step2 teaches the dash. It spawns three enemies with the keyboard locked, unlocks
		// sprint, and OnSkillCallback then waits for a Dash to start Step3.
		XGameRuleManager.instance.gui.toturialWindow.NextWord();

		yield return new WaitForSeconds(3.0f);	

		// The keyboard stays locked through Step2 and Step3 until a switch to the eagle eye
		// unlocks it.
		XGameRuleManager.instance.player.isLockKeyBoard = true;

		for (int i = 0; i < 3; i++)
		{
			Vector3 pos = GetBirthedPos(XGameRuleManager.instance.m_entryPointF, true);

			InstantiateEnemy(m_toturialData.m_unit, OnEnemyDeathDel, ref pos);

			yield return new WaitForSeconds(1.0f);	
		}

		XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.LeftClt);

		XGameRuleManager.instance.player.isLockSprint = false;

		XGameRuleManager.instance.gui.toturialWindow.NextWord();

		XGameRuleManager.instance.player.AddOnSkillDel(OnSkillCallback);			
	}

	/// <summary>
	/// Step3
	/// </summary>
	IEnumerator Step3()
	{
		// Step3 points at space and unlocks the eagle eye. OnSwitchWeaponCallback then decides
		// whether the round moves on to Step4.
		yield return new WaitForSeconds(2.0f);	

		//Show space
		XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.Space);

		XGameRuleManager.instance.gui.toturialWindow.NextWord();

		XGameRuleManager.instance.player.AddOnSwitchWeapon(this.OnSwitchWeaponCallback);

		XGameRuleManager.instance.player.isLockEagleEye = false;
	}

	/// <summary>
	/// Step4
	/// </summary>
	IEnumerator Step4()
	{
		// Step4 closes the tutorial. After timed text it hides the window, equips the eagle eye,
		// sets up a checkpoint, unlocks all controls and records the tutorial as finished.
		yield return new WaitForSeconds(2.0f);	

		XGameRuleManager.instance.gui.toturialWindow.NextWord();

		yield return new WaitForSeconds(3.0f);	

		XGameRuleManager.instance.gui.toturialWindow.NextWord();

		yield return new WaitForSeconds(2.0f);	

		XGameRuleManager.instance.gui.toturialWindow.show = false;

		XGameRuleManager.instance.player.EquipWeapon(XGun.Type.EagleEye, 1);

		XGameRuleManager.instance.gui.carriage.horsePower = 1.0f;

		GenCheckPoint();

		XGameRuleManager.instance.gui.aside.Play(XAside.Mode.CheckPoint, 0.0f);

		yield return new WaitForSeconds(1.75f);

		// Range(0, 2) on ints returns 0 or 1, so each head is picked with even odds.
		if(UnityEngine.Random.Range(0, 2) == 0)
			XGameRuleManager.instance.gui.brosHead.Play(XBrosHead.AnimCut.Gavin, null);
		else XGameRuleManager.instance.gui.brosHead.Play(XBrosHead.AnimCut.Albert, null);

		XGameRuleManager.instance.player.isLockKeyBoard = false;
		XGameRuleManager.instance.player.isLockEagleEye = false;
		XGameRuleManager.instance.player.isLockGrenade = false;
		XGameRuleManager.instance.player.isLockSprint = false;

		XMain.instance.commonData.isTutorial = true;
		XMain.instance.commonData.achievementSystem.TutorialFinished();

		// The delegate is cleared after the call so that it fires once.
		if (_m_onFinfishedDel != null)
		{
			_m_onFinfishedDel(this);
		}

		_m_onFinfishedDel = null;
	}

	#endregion

	protected override void	OnEnemyDeathDel(XUnit unit)
	{
		// In step 0 the kill count runs from 1 to 4, and in step 1 from 1 to 2, matching the spawn
		// counts in Step0 and Step1.
		_m_numOfkilledEnemy++;

		if (_m_toturialStep == 0)
		{
			// The first two kills re-show the A arrow and restart the prompt. The third asks for a
			// reload through OnReloadCallback. The fourth asks for a free reload, whose callback
			// ends step 0.
			if (_m_numOfkilledEnemy == 1)
			{
				XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.ABut);

				_m_keyDownIndex = 0;
			}
			else if (_m_numOfkilledEnemy == 2)
			{
				XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.ABut);

				_m_keyDownIndex = 0;
			}
			else if (_m_numOfkilledEnemy == 3)
			{
				XGameRuleManager.instance.gui.toturialWindow.NextWord();

				//detect reload
				XGameRuleManager.instance.player.curWeapon.AddOnReloadDel(this.OnReloadCallback);
			}
			else if (_m_numOfkilledEnemy == 4)
			{
				XGameRuleManager.instance.gui.toturialWindow.NextWord();

				XGameRuleManager.instance.gui.toturialWindow.ShowReloadHand(true);

				//detect reload
				XGameRuleManager.instance.player.curWeapon.AddOnReloadDel(this.OnFreeReloadCallback);
			}
		}
		else if (_m_toturialStep == 1)
		{
			// Killing both Step1 enemies ends step 1; the Step1 key listener is removed before
			// Step2 starts.
			if (_m_numOfkilledEnemy == 2)
			{
				//Next StepN
				this.StopCoroutine("Step" + _m_toturialStep);

				_m_toturialStep++;
				_m_numOfkilledEnemy = 0;

				XGameRuleManager.instance.player.RemoveOnKeyDownDel(this.OnKeyDownCallbackForStep1);
				this.StartCoroutine("Step" + _m_toturialStep);
			}
		}

	}

	/// <summary>
	/// Runs when the ReadyGo transition ends and starts the step named by _m_toturialStep, which is
	/// 0 on a fresh round.
	/// </summary>
	protected override void TransitionReadyGoComplete()
	{
		//Next Step0
		this.StartCoroutine("Step" + _m_toturialStep);
	}

	protected void OnGunSelectedCallback(XGun.Type type)
	{
		// Only a shotgun selection reacts. OnFreeReloadCallback has already moved the step to 1,
		// so this starts Step1.
		if (type == XGun.Type.Shotgun)
		{
			XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.Non);
			this.StartCoroutine("Step" + _m_toturialStep);
		}
	}

	/// <summary>
	/// Starts true, so ManualClear skips the shotgun equip unless the shotgun phase was entered and
	/// not finished.
	/// </summary>
	private System.Boolean _m_isShotgunUsed = true;

	void OnSkillCallback(XPlayer.Skill skill)
	{
		// Only a Dash ends Step2. The listener is removed so that a later dash cannot advance the
		// round again.
		if (skill == XPlayer.Skill.Dash)
		{
			//Next StepN
			this.StopCoroutine("Step" + _m_toturialStep);

			_m_toturialStep++;
			_m_numOfkilledEnemy = 0;

			XGameRuleManager.instance.player.RemoveOnSkillDel(this.OnSkillCallback);
			this.StartCoroutine("Step" + _m_toturialStep);
		}
	}

	public void OnSwitchWeaponCallback(XGun old, XGun cur)
	{
		// Switching to the eagle eye frees the keyboard and prompts A. The step is judged when the
		// player switches away from the eagle eye.
		if (cur.type == XGun.Type.EagleEye)
		{
			XGameRuleManager.instance.player.isLockKeyBoard = false;

			XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.ABut);
		}
		else if (old.type == XGun.Type.EagleEye)
		{
			// If any tagged enemy is still alive, StepExcection makes the player retry. If all are
			// dead, or none are found, the round moves to Step4.
			System.Boolean all_dead = true;

			GameObject[] GOs = GameObject.FindGameObjectsWithTag("Enemy");

			foreach (GameObject GO in GOs)
			{
				XBaseAI ai = GO.GetComponent<XBaseAI>();

				if (ai.unit.deathType == XUnit.DeathType.Alife)
				{
					all_dead = false;
				}
			}

			if (!all_dead)
				this.StartCoroutine("StepExcection");
			else
			{
				//Next StepN
				this.StopCoroutine("Step" + _m_toturialStep);

				_m_toturialStep++;
				_m_numOfkilledEnemy = 0;

				XGameRuleManager.instance.player.RemoveOnSwitchWeapon(this.OnSwitchWeaponCallback);

				XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.Non);

				this.StartCoroutine("Step" + _m_toturialStep);
			}
		}
	}

	/// <summary>
	/// This retry runs after the player leaves the eagle eye with enemies still alive. It locks the
	/// keyboard, shows the retry text for 1.75 seconds, re-equips the eagle eye, and then shows the
	/// word at the index that ShowCustomWord returned.
	/// </summary>
	IEnumerator StepExcection()
	{	
		XGameRuleManager.instance.player.isLockKeyBoard = true;

		int index = XGameRuleManager.instance.gui.toturialWindow.ShowCustomWord("Kill them all, try again!");

		XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.Non);

		yield return new WaitForSeconds(1.75f);	

		XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.Space);

		XGameRuleManager.instance.player.EquipWeapon(XGun.Type.EagleEye, 1);

		XGameRuleManager.instance.gui.toturialWindow.ShowWord(index);
	}

	void OnKeyDownCallback(string key)
	{
		// Keys advance the prompt only in order: A at 0, then B, V or N at 1, then C, Z or X at 2.
		// A key pressed out of order is ignored, and at 3 nothing changes until the index is
		// reset.
		if (key == "A")
		{
			if (_m_keyDownIndex == 0)
			{
				XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.BBut);
				_m_keyDownIndex++;
			}
		}
		else if (key == "B" || key == "V" || key == "N")
		{
			if (_m_keyDownIndex == 1)
			{
				XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.CBut);
				_m_keyDownIndex++;
			}
		}
		else if (key == "C" || key == "Z" || key == "X")
		{
			if (_m_keyDownIndex == 2)
			{
				XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.Non);
				_m_keyDownIndex++;
			}
		}
	}

	/// <summary>
	/// Same prompt as OnKeyDownCallback, except that A also re-enables gun selection and the last
	/// key marks the shotgun as used for ManualClear.
	/// </summary>
	void OnKeyDownCallbackForStep1(string key)
	{
		if (key == "A")
		{
			if (_m_keyDownIndex == 0)
			{
				if (!XGameRuleManager.instance.gui.keyboard.gunGroup.unLockSelectedEnable)
				{		
					XGameRuleManager.instance.gui.keyboard.gunGroup.unLockSelectedEnable = true;
				}

				XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.BBut);
				_m_keyDownIndex++;
			}
		}
		else if (key == "B" || key == "V" || key == "N")
		{
			if (_m_keyDownIndex == 1)
			{
				XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.CBut);
				_m_keyDownIndex++;
			}
		}
		else if (key == "X" || key == "Z" || key == "C")
		{
			if (_m_keyDownIndex == 2)
			{
				XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.Non);
				_m_keyDownIndex++;
				_m_isShotgunUsed = true;
			}
		}
	}

	private void	OnReloadCallback()
	{
		// A reload in step 0 re-shows the A prompt from its start. The callback removes itself, so
		// it handles only one reload.
		XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.ABut);

		_m_keyDownIndex = 0;

		//detect reload
		XGameRuleManager.instance.player.curWeapon.RemoveOnReloadDel(this.OnReloadCallback);

		XGameRuleManager.instance.gui.toturialWindow.NextWord();	
	}

	private void	OnFreeReloadCallback()
	{
		// The free reload closes step 0. Both step-0 listeners are removed, Step0 is stopped and
		// the step becomes 1, but Step1 starts only when OnGunSelectedCallback sees the shotgun.
		XGameRuleManager.instance.player.curWeapon.RemoveOnReloadDel(this.OnFreeReloadCallback);
		XGameRuleManager.instance.player.RemoveOnKeyDownDel(this.OnKeyDownCallback);

		XGameRuleManager.instance.gui.toturialWindow.ShowReloadHand(false);

		XGameRuleManager.instance.gui.toturialWindow.NextWord();

		//Next StepN
		this.StopCoroutine("Step" + _m_toturialStep);

		_m_toturialStep++;
		_m_numOfkilledEnemy = 0;

		_m_isShotgunUsed = false;
		// Only the revolver and shotgun stay selectable while the shotgun arrow points the player
		// to the shotgun.
		XGameRuleManager.instance.gui.keyboard.gunGroup.LockAllButRevolverAndShotgun();
		XGameRuleManager.instance.player.EquipWeapon(XGun.Type.Shotgun, 1);
		XGameRuleManager.instance.gui.keyboard.gunGroup.AddOnGunSelectedDelegate(OnGunSelectedCallback);
		XGameRuleManager.instance.gui.toturialWindow.ShowArrow(XToturialWindow.Arrow.Shotgun);
	}
}
