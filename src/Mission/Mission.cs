using System;
using System.Collections.Generic;
using Evtebex.Async;
using Evtebex.Utils;
using Mars.UI;
using Mars.UserInput;
using UnityEngine;

namespace Mars.Mission
{
	/// <summary>
	/// Base of every mission script. Awake takes the level's services; Start runs the mission once
	/// every object of the scene is awake. The mission's timer counts TimeLimit down from
	/// StartTimer, and mining adds KarmiumIncome every KarmiumMiningTime seconds from
	/// StartKarmiumMining; both count game time, so they stand still while the game is paused.
	/// Each subclass registers itself with CompositionRoot.SetCurrentMission.
	/// </summary>
	public abstract class Mission : MonoBehaviour, IMission
	{
		public event Action KarmiumUpdated = delegate { };
		public event Action Ran = delegate { };
		public event Action Paused = delegate { };
		public event Action Resumed = delegate { };
		public event Action AvailableToProduceUpdated = delegate { };

		private int FKarmium;
		private IList<Units> FAvailableToProduce = new List<Units>();

		private BaseMissionPresenter Presenter;
		private MissionSound MissionSound;
		private LoadingScreen LoadingScreen;
		private UpdateTimer MiningTimer;
		private readonly Deferred TimeEnd = new Deferred();
		private bool IsTimerRunning;
		private float TimeLeft;
		private bool IsPaused;

		public abstract Missions MissionType { get; }

		protected abstract int KarmiumIncome { get; }

		/// <summary>
		/// Seconds between two incomes.
		/// </summary>
		protected abstract int KarmiumMiningTime { get; }

		/// <summary>
		/// Seconds from StartTimer until WaitForTimeEnd resolves.
		/// </summary>
		protected abstract float TimeLimit { get; }

		/// <summary>
		/// The HUD and the pause menu belong to the mission's presenter.
		/// </summary>
		protected IHUDView HUDView
		{
			get { return Presenter.HUDView; }
		}

		protected IPauseMenuView PauseMenuView
		{
			get { return Presenter.PauseMenuView; }
		}

		protected IUserInput UserInput { get; private set; }
		protected ITimers Timers { get; set; }
		protected AudioManager AudioManager { get; private set; }
		protected IUnitRepository UnitRepository { get; private set; }
		protected GameCamera GameCamera { get; private set; }
		protected MissionUIRoot MissionUIRoot { get; private set; }
		protected IAnalytics Analytics { get; private set; }
		protected IArmy HumanArmy { get; private set; }
		protected IGame Game { get; private set; }
		protected IResourceManager ResourceManager { get; private set; }
		protected IPlayerCommands PlayerCommands { get; set; }
		protected IExecuteManager ExecuteManager { get; private set; }

		public bool IsStarted { get; private set; }

		public string MissionName
		{
			get { return CompositionRoot.GetMissionNames().GetLong(MissionType); }
		}

		/// <summary>
		/// Every change is shown on the HUD and raises KarmiumUpdated.
		/// </summary>
		public int Karmium
		{
			get { return FKarmium; }
			set
			{
				FKarmium = value;
				HUDView.SetKarmiumValue(value);
				KarmiumUpdated();
			}
		}

		/// <summary>
		/// The unit types the player may build now. The subclasses swap whole lists as the mission
		/// goes on; each swap raises AvailableToProduceUpdated.
		/// </summary>
		public IList<Units> AvailableToProduce
		{
			get { return FAvailableToProduce; }
			set
			{
				FAvailableToProduce = value;
				AvailableToProduceUpdated();
			}
		}

		protected virtual void Awake()
		{
			Game = CompositionRoot.GetGame();
			Timers = CompositionRoot.GetTimers();
			AudioManager = CompositionRoot.GetAudioManager();
			UnitRepository = CompositionRoot.GetUnitRepository();
			HumanArmy = CompositionRoot.GetHumanArmy();
			PlayerCommands = CompositionRoot.GetPlayerCommands();
			UserInput = CompositionRoot.GetUserInput();
			GameCamera = CompositionRoot.GetGameCamera();
			MissionUIRoot = CompositionRoot.GetMissionUIRoot();
			Analytics = CompositionRoot.GetAnalytics();
			ResourceManager = CompositionRoot.GetResourceManager();
			ExecuteManager = CompositionRoot.GetExecuteManager();
			LoadingScreen = CompositionRoot.GetLoadingScreen();

			MiningTimer = new UpdateTimer(gameObject);

			// The presenter makes the HUD and the pause menu through the view factory and opens the
			// menu from the HUD's pause button. A mission's own presenter on this object is used;
			// otherwise the plain one is added.
			Presenter = gameObject.AddMissingComponent<BaseMissionPresenter>();
		}

		/// <summary>
		/// Start comes after every Awake of the scene, so the mission runs on a complete scene.
		/// </summary>
		protected virtual void Start()
		{
			LoadingScreen.Hide();
			// The level's ambient music, when the scene holds it, plays, pauses and resumes with the
			// mission and takes the music volume of the pause menu's settings.
			MissionSound = FindObjectOfType<MissionSound>();
			if (MissionSound != null) {
				Ran += MissionSound.Play;
				Paused += MissionSound.Pause;
				Resumed += MissionSound.Resume;
				Presenter.GameSettings.MusicVolumeChanged += () => MissionSound.SetMusicVolume(AudioManager.MusicVolume);
			}
			Run();
		}

		/// <summary>
		/// Counts the mission time down while the timer runs.
		/// </summary>
		protected virtual void Update()
		{
			if (!IsTimerRunning) {
				return;
			}

			TimeLeft = Mathf.Max(TimeLeft - Time.deltaTime, 0);
			HUDView.SetTimeValue(TimeLeft);
			if (TimeLeft > 0) {
				return;
			}

			IsTimerRunning = false;
			TimeEnd.Resolve();
		}

		/// <summary>
		/// Karmium keeps what was set before; the subclasses set their start amount after base.Run.
		/// </summary>
		public virtual void Run()
		{
			IsStarted = true;
			HUDView.SetKarmiumValue(Karmium);
			HUDView.SetTimeValue(TimeLimit);
			Ran();
		}

		public void Pause()
		{
			IsPaused = true;
			Game.Pause();
			Paused();
		}

		public void Resume()
		{
			IsPaused = false;
			Game.Resume();
			Resumed();
		}

		/// <summary>
		/// The game is paused before func starts its work and resumed when that work is done; the
		/// returned promise resolves after the resume.
		/// </summary>
		public IPromise PauseUntil(Func<IPromise> func)
		{
			Pause();
			return func().Done(Resume);
		}

		/// <summary>
		/// Unlocks the next mission (Game unlocks only after the head mission) and returns to the
		/// campaign.
		/// </summary>
		public void Win()
		{
			Game.UnlockNextMission(MissionType);
			Analytics.WinMission(MissionType);
			ReturnToCampaign();
		}

		/// <summary>
		/// Restart loads this mission again without its briefing; Menu returns to the campaign.
		/// </summary>
		public void Defeat(DefeatResult result)
		{
			Analytics.DefeatMission(MissionType);
			if (result == DefeatResult.Restart) {
				ResumeIfPaused();
				StopMusic();
				Game.SkipBriefing = true;
				LoadingScreen.LoadMission(MissionType);
				return;
			}
			ReturnToCampaign();
		}

		/// <summary>
		/// A defeat without the player's choice goes back to the menu.
		/// </summary>
		[Obsolete]
		public void Defeat()
		{
			Defeat(default(DefeatResult));
		}

		/// <summary>
		/// Leaves the mission from the pause menu.
		/// </summary>
		public void Quit()
		{
			ReturnToCampaign();
		}

		/// <summary>
		/// Starts the countdown of TimeLimit; WaitForTimeEnd resolves when it reaches zero.
		/// </summary>
		protected void StartTimer()
		{
			TimeLeft = TimeLimit;
			IsTimerRunning = true;
			HUDView.SetTimeValue(TimeLeft);
		}

		/// <summary>
		/// The same promise on every call. It resolves only if the timer runs out before
		/// StopMission.
		/// </summary>
		protected IPromise WaitForTimeEnd()
		{
			return TimeEnd.Promise();
		}

		protected void StartKarmiumMining()
		{
			MiningTimer.SetRegular(KarmiumMiningTime, () => Karmium += KarmiumIncome);
		}

		/// <summary>
		/// Stops the timer and the mining once the outcome is decided.
		/// </summary>
		protected void StopMission()
		{
			IsTimerRunning = false;
			MiningTimer.SetNOOP();
		}

		/// <summary>
		/// The next level must not start with the game clock stopped.
		/// </summary>
		private void ResumeIfPaused()
		{
			if (IsPaused) {
				Resume();
			}
		}

		private void StopMusic()
		{
			if (MissionSound != null) {
				MissionSound.Stop();
			}
		}

		private void ReturnToCampaign()
		{
			ResumeIfPaused();
			StopMusic();
			Game.SkipBriefing = false;
			LoadingScreen.LoadLevel(Scenes.Campaign);
		}
	}
}
