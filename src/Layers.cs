/*
 * Maps names to explicit Unity layer numbers.
 */
namespace Mars
{
	public enum Layers
	{
		UI = 5,
		ApexObstacles = 8,
		ApexTerrain = 9,
		ApexUnits = 10,
		Projectile = 13,
		WorldXZ = 14,
		WorldY = 15,
		BodyPlayer = 16,
		BodyEnemy = 17,
		Barrier = 22,
		Clickable = 23,
		NoCollision = 25,
		/// <summary>
		/// Aliases: Player_Fraction is 16, Enemy_Fraction is 17.
		/// </summary>
		Player_Fraction = BodyPlayer,
		Enemy_Fraction = BodyEnemy
	}
}
