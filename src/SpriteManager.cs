/*
 * Holds inspector-assigned sprites for avatars, slides and icons, plus the attack and move cursor
 * textures. It keeps its object alive across scene loads, so these assets stay available after a
 * scene change.
 */
using UnityEngine;

namespace Mars
{
	public class SpriteManager : MonoBehaviour
	{
		/// <summary>
		/// Character portraits.
		/// </summary>
		public Sprite AvatarHero;
		public Sprite AvatarMarkus;
		public Sprite AvatarMoritz;
		public Sprite AvatarDenDely;
		public Sprite AvatarRileyMech;
		public Sprite AvatarRileyDillon;
		public Sprite AvatarAngelaRotrock;
		public Sprite AvatarGhost;
		public Sprite AvatarAdjutant;
		public Sprite AvatarAlienLeader;

		/// <summary>
		/// Full-size slide images.
		/// </summary>
		public Sprite SlideEye;
		public Sprite SlideDesertDemo;
		public Sprite SlideTutorial;
		public Sprite SlideDesertLakeVictory;
		public Sprite SlidePermissionToLand;
		public Sprite SlideGodBlessAviation;
		public Sprite SlideBreakingCages;
		public Sprite SlideFarewellOurBrother;
		public Sprite SlideDesertGhost;
		public Sprite SlideDesertKnight;
		public Sprite SlideDesertJellyfish;
		public Sprite SlideWildWestBigFish;
		public Sprite SlideDesertDefense;
		public Sprite SlideWildWestRingleader;
		public Sprite SlideWinterNights;
		public Sprite SlideWinterFinal;
		
		/// <summary>
		/// Cursor images are stored as Texture2D rather than Sprite.
		/// </summary>
		public Texture2D AttackCursor;
		public Texture2D MoveCursor;
		
		/// <summary>
		/// Smaller icons, most sharing a name with a slide above.
		/// </summary>
		public Sprite IconTutorial;
		public Sprite IconDesertLakeVictory;
		public Sprite IconWarBegins;
		public Sprite IconPermissionToLand;
		public Sprite IconGodBlessAviation;
		public Sprite IconBreakingCages;
		public Sprite IconFarewellOurBrother;
		public Sprite IconDesertGhost;
		public Sprite IconDesertKnight;
		public Sprite IconDesertJellyfish;
		public Sprite IconWildWestBigFish;
		public Sprite IconDesertDefense;
		public Sprite IconWildWestRingleader;
		public Sprite IconWinterNights;
		public Sprite IconWinterFinal;

		void Awake()
		{
			// Applies to the whole GameObject, so any other components on it persist as well.
			DontDestroyOnLoad(gameObject);
		}
	}
}
