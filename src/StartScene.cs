/*
 * After a two-second wait, fetches the analytics service, waits two more seconds and then loads
 * the main menu through the loading screen.
 */
using UnityEngine;
using Evtebex.Async;
using Evtebex.Utils;

namespace Mars
{
	public class StartScene : MonoBehaviour
	{
		ITimers Timers;
		IAnalytics Analytics;
		LoadingScreen LoadingScreen;
		
		void Awake()
		{
			Timers = CompositionRoot.GetTimers();
			LoadingScreen = CompositionRoot.GetLoadingScreen();

			Timers.Wait(2)
				.Done(() => {
					Analytics = CompositionRoot.GetAnalytics();
				})
				.Then(() => {
					return Timers.Wait(2);
				})
				.Done(() => {
					LoadingScreen.LoadLevel(Scenes.MainMenu);
				});
		}
	}
}
