/*
 * Scripts the tutorial as one promise chain in Run that teaches, in order, selecting, pausing,
 * moving, group selecting and attack-moving, then calls Win once the enemy group's last member is
 * dying. Each Wait…Objective helper shows a dialog and races the player's action against an
 * ObjectiveDialogTimeOut timer. If the timer fires first, the dialog becomes a standing objective
 * that is removed when the action finally happens. Pause and resume clicks arrive through
 * Game.Paused and Game.Resumed, which Awake hooks to resolve whichever deferred is pending.
 */
using System;
using System.Collections.Generic;
using Evtebex.Async;
using Evtebex.Utils;
using UnityEngine;

namespace Mars.Mission
{
	public class Tutorial : Mission
	{
		/// <summary>
		/// How long each objective dialog waits for the player's action before turning into a
		/// standing objective.
		/// </summary>
		const float ObjectiveDialogTimeOut = 4f;
		public DestinationMarker MarinePoint;
		public DestinationMarker MeetingPoint;
		public DestinationMarker MarineDestinationPoint;
		public AttackMarker MoveAggressivePoint;

		/// <summary>
		/// Default handler returns an already resolved promise, so invoking the event with no other
		/// subscribers still yields a resolved promise.
		/// </summary>
		public event Func<IPromise> MissionAccomplished = () => new Deferred().Resolve();

		public UnitGroup2 MarineGroup;
		public UnitGroup2 ReinforcementGroup;
		public UnitGroup2 EnemyForcesGroup;
		public UnitGroup2 CommandCenterGroup;

		Deferred DeferredEnemyDamaged;
		Mars.UI.ITutorialView View;
		/// <summary>
		/// Currently pending pause and resume waits; null when nothing waits, and then the matching
		/// Game event does nothing.
		/// </summary>
		Deferred PauseClickDeferred;
		Deferred ResumeClickDeferred;

		public override Missions MissionType {
			get { return Missions.Tutorial; }
		}

		// Karmium
		protected override int KarmiumIncome {
			get { return 10; }
		}

		protected override int KarmiumMiningTime {
			get { return 1; }
		} // Seconds

		protected override float TimeLimit {
			get { return 1800; }
		}

		protected override void Awake() {
			base.Awake();

			IResourceManager resourceManager = CompositionRoot.GetResourceManager();
			// Stored before Run because WaitMovementObjective and WaitAttackObjective wait on it.
			PlayerCommands = CompositionRoot.GetPlayerCommands();
			CompositionRoot.SetCurrentMission(this);

			GameObject viewObject = resourceManager.CreatePrefabInstance<Mars.UI.Views>(Mars.UI.Views.TutorialView);
			View = viewObject.GetComponentAs<Mars.UI.ITutorialView>();
			View.SetParent(MissionUIRoot.DialogPanel);

			Game.Paused += ResolvePauseHint;
			Game.Resumed += ResolveResumeHint;
		}

		public override void Run() {
			base.Run();

			CommandCenterGroup.Enable();
			IUnit cmd = CommandCenterGroup.GetFirst();
			float hitPoints = cmd.Health;
			// The hit is applied before Immortal is set; e.g. Health 100 takes a 50 hit, leaving
			// 50.
			cmd.TakeHit(hitPoints / 2);
			cmd.Immortal = true;

			EnemyForcesGroup.Enable();
			// Enemies start Neutral and become Enemy only after the group-selection step.
			EnemyForcesGroup.SetFraction(Fractions.Neutral);

			GameCamera.MoveTo(MarinePoint.Position);
			MarineGroup.Enable();
			// Reinforcements stay disabled until the movement step, then walk to MeetingPoint and
			// are merged into MarineGroup.
			ReinforcementGroup.Disable();
			UserInput.Disable();
			UserInput.LockCamera();
			HUDView.HideInfoPanel();

			// Input is enabled only while the step being taught waits, and disabled once it
			// resolves; HumanArmy commands are off during the move and attack waits and back on
			// when they resolve.
			GameCamera
				.AnimatedZoomTo(40, 1f)
				.Done(() => View.ShowLeftClickHint(MarinePoint.Position))
				.Done(UserInput.Enable)
				.Then(WaitSelectionObjective)
				.Done(UserInput.Disable)
				.Done(() => View.HideLeftClickHint())
				.Then(WaitLogObjective)
				.Done(MarineDestinationPoint.Show)
				.Done(() => View.ShowRightClickHint(MarineDestinationPoint.Position))
				.Done(UserInput.Enable)
				.Done(HumanArmy.DisableCommands)
				.Then(WaitMovementObjective)
				.Done(HumanArmy.EnableCommands)
				.Done(UserInput.Disable)
				.Done(ReinforcementGroup.Enable)
				.Done(() => ReinforcementGroup.SetFraction(Fractions.Neutral))
				.Done(() => View.HideRightClickHint())
				.Done(() => GameCamera.AnimatedMoveTo(MarineDestinationPoint.Position, 2f))
				.Done(() => GameCamera.AnimatedZoomTo(0f, 2f))
				.Done(() => ReinforcementGroup.Move(MeetingPoint.Position))
				.Done(MarineDestinationPoint.Hide)
				.Then(() => Timers.Wait(3f))
				.Then(() => ReinforcementGroup.WaitForDestinationReached(MeetingPoint))
				.Done(() =>
					{
						// The reinforcements are taken out of their group and added to
						// MarineGroup, so the Player fraction and the group-selection wait that
						// follow cover them too.
						var units = ReinforcementGroup.Extract();
						MarineGroup.AddRange(units);
					})
				.Done(() => MarineGroup.SetFraction(Fractions.Player))
				.Done(HumanArmy.DeselectAll)
				.Done(ShowRectSelectHint)
				.Done(UserInput.Enable)
				.Then(WaitGroupSelectionObjective)
				.Done(UserInput.Disable)
				.Done(HideRectSelectHint)
				.Then(View.HideDialog)
				.Done(() => EnemyForcesGroup.SetFraction(Fractions.Enemy))
				.Then(() => GameCamera.AnimatedMoveTo(MoveAggressivePoint.Position, 1f))
				.Done(MoveAggressivePoint.Show)
				.Done(() => View.ShowAttackClickHint(MoveAggressivePoint.Position))
				.Done(UserInput.Enable)
				.Done(HumanArmy.DisableCommands)
				.Then(WaitAttackObjective)
				.Done(HumanArmy.EnableCommands)
				.Done(UserInput.Disable)
				.Done(MoveAggressivePoint.Hide)
				.Done(() => View.HideAttackClickHint())
				.Done(() => EnemyForcesGroup.SetImmortal(false))
				.Then(EnemyForcesGroup.WaitForLastMemberDying)
				.Done(() => GameCamera.AnimatedMoveTo(CommandCenterGroup.GroupPivot, 1f))
				.Then(HUDView.HideInfoPanelAnimated)
				.Then(HUDView.ShowLetterbox)
				.Done(AudioManager.Shutdown)
				.Then(() => Timers.Wait(1))
				.Then(View.ShowVictory)
				.Done(() => View.HideVictory())
				.Then(HUDView.HideLetterbox)
				.Done(Win);
		}

		// Promises

		IPromise WaitPauseButtonClick() {
			// Replaces any pending pause wait, so the next Game.Paused resolves only the latest
			// deferred.
			PauseClickDeferred = new Deferred();

			return PauseClickDeferred;
		}

		IPromise WaitResumeButtonClick() {
			ResumeClickDeferred = new Deferred();

			return ResumeClickDeferred;
		}

		/// <summary>
		/// Resolves the pending wait once and clears it, so later pauses do nothing until a new
		/// wait is requested.
		/// </summary>
		void ResolvePauseHint() {
			if (PauseClickDeferred != null) {
				PauseClickDeferred.Resolve();

				PauseClickDeferred = null;
			}
		}

		void ResolveResumeHint() {
			Debug.Log("ResolveResumeHint ");

			if (ResumeClickDeferred == null) {
				Debug.Log("ResumeClickDeferred == null");
			}

			if (ResumeClickDeferred != null) {
				ResumeClickDeferred.Resolve();

				ResumeClickDeferred = null;
			}
		}

		/// <summary>
		/// The selection wait starts at once; whichever of selection or timeout comes first decides
		/// whether the dialog simply closes or becomes the select-marine objective.
		/// </summary>
		IPromise WaitSelectionObjective() {
			View.ShowSelectMarineDialog();

			Deferred result = new Deferred();
			IPromise timeoutProm = Timers.Wait(ObjectiveDialogTimeOut);
			IPromise selProm = MarineGroup.WaitForSelected();
			selProm
				.Done(() => View.HideDialog())
				.Done(() => result.Resolve());

			timeoutProm
				.Done(() => View.HideDialog())
				.Done(() => View.AddSelectMarineObjective())
				.Then(MarineGroup.WaitForSelected)
				.Done(() => View.RemoveSelectMarineObjective())
				.Done(() => result.Resolve());

			Deferred.Race(timeoutProm, selProm);

			return result;
		}

		/// <summary>
		/// Flow: pause click, then resume hint, then resume click. If the timeout fires first,
		/// WaitPauseButtonClick is called again and replaces PauseClickDeferred, so the next pause
		/// resolves the timeout branch rather than pauseProm.
		/// </summary>
		IPromise WaitLogObjective() {
			View.ShowPauseDialog().Done(HUDView.ShowPauseHint);

			Deferred result = new Deferred();
			IPromise timeoutProm = Timers.Wait(ObjectiveDialogTimeOut);
			IPromise pauseProm = WaitPauseButtonClick();
			pauseProm.Done(HUDView.HidePauseHint);
			pauseProm.Then(View.HideDialog);
			pauseProm
				.Done(PauseMenuView.ShowResumeHint)
				.Then(WaitResumeButtonClick)
				.Done(PauseMenuView.HideResumeHint)
				.Then(result.Resolve);

			timeoutProm.Then(View.HideDialog);
			timeoutProm.Then(View.AddClickPauseObjective);
			timeoutProm
				.Then(WaitPauseButtonClick)
				.Done(HUDView.HidePauseHint)
				.Done(() => View.RemoveClickPauseObjective())
				.Done(PauseMenuView.ShowResumeHint)
				.Then(WaitResumeButtonClick)
				.Done(PauseMenuView.HideResumeHint)
				.Then(result.Resolve);

			Deferred.Race(timeoutProm, pauseProm);

			return result;
		}

		IPromise WaitMovementObjective() {
			Deferred result = new Deferred();
			IPromise timeoutProm = Timers.Wait(ObjectiveDialogTimeOut);
			// The move wait starts before the dialog is shown, so a move made at once still
			// counts.
			IPromise commandProm = PlayerCommands.WaitMove(MarineDestinationPoint);
			View.ShowMoveMarineDialog();

			commandProm
				.Done(() => View.HideDialog())
				.Done(() => result.Resolve());

			timeoutProm
				.Done(() => View.HideDialog())
				.Done(() => View.AddMoveMarineObjective())
				.Then(() => PlayerCommands.WaitMove(MarineDestinationPoint))
				.Done(() => View.RemoveMoveMarineObjective())
				.Done(() => result.Resolve());

			Deferred.Race(timeoutProm, commandProm);

			return result;
		}

		IPromise WaitGroupSelectionObjective() {
			Deferred result = new Deferred();
			IPromise timeoutProm = Timers.Wait(ObjectiveDialogTimeOut);
			IPromise commandProm = MarineGroup.WaitForSelected();
			View.ShowSelectGroupBySlideDialog();

			commandProm
				.Done(() => View.HideDialog())
				.Done(() => result.Resolve());

			timeoutProm
				.Done(() => View.HideDialog())
				.Done(() => View.AddSelectGroupObjective())
				.Then(MarineGroup.WaitForSelected)
				.Done(() => View.RemoveSelectGroupObjective())
				.Done(() => result.Resolve());

			Deferred.Race(timeoutProm, commandProm);

			return result;
		}

		/// <summary>
		/// Unlike the other objectives, the timer starts only once ShowAttackEnemyDialog's promise
		/// resolves.
		/// </summary>
		IPromise WaitAttackObjective() {
			Deferred result = new Deferred();
			IPromise timeoutProm = View.ShowAttackEnemyDialog().Then(() => Timers.Wait(ObjectiveDialogTimeOut));
			IPromise commandProm = PlayerCommands.WaitAggressiveMove(MoveAggressivePoint);

			commandProm
				.Done(() => View.HideDialog())
				.Done(() => result.Resolve());

			timeoutProm
				.Done(() => View.HideDialog())
				.Done(() => View.AddAttackEnemyObjective())
				.Then(() => PlayerCommands.WaitAggressiveMove(MoveAggressivePoint))
				.Done(() => View.RemoveAttackEnemyObjective())
				.Done(() => result.Resolve());

			Deferred.Race(timeoutProm, commandProm);

			return result;
		}

		void ShowRectSelectHint() {
			// Unity Rect(x, y, width, height) with negative height: x spans -600 to 400 and y
			// spans 400 down to -200.
			Rect hintRect = new Rect(-600, 400, 1000, -600);
			View.ShowRectSelectHint(hintRect);
		}

		void HideRectSelectHint() {
			View.HideRectSelectHint();
		}
	}
}
