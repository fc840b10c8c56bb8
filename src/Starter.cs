/*
 * Loads the main menu on start; on the game's first play it first raises quality and resolution to
 * the maximum.
 */
using UnityEngine;
using Evtebex.Utils;

namespace Mars
{
	public class Starter : MonoBehaviour
	{
		void Awake()
		{
			var game = CompositionRoot.GetGame();
			var loadingScreen = CompositionRoot.GetLoadingScreen();
			if (game.IsFirstPlay)
			{
				SetMaximumQualityLevel();
				game.IsFirstPlay = false;
			}

			loadingScreen.LoadLevel(Scenes.MainMenu);
		}

		void SetMaximumQualityLevel()
		{
			QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1);
			var resolutions = Screen.resolutions;
			// Takes the last entry of Screen.resolutions and switches to it in full screen.
			var maxSizeResolution = resolutions[resolutions.Length - 1];
			Screen.SetResolution(maxSizeResolution.width, maxSizeResolution.height, true);
		}
	}
}
