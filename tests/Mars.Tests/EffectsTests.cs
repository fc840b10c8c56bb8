/*
 * Drives visual effects frame by frame and checks what they leave on materials, active flags and
 * clip names. The cases are ground tiles with their own procedural materials and detail layers
 * shared with neighbours, materials scrolled through one shared copy, pooled death effects of a
 * wall, a turret and a factory, and a marine's animation clips. Each test starts from
 * Frames.Reset, spawns through UnitPrefabs or builds objects by hand, and advances time with
 * Frames.Run or Frames.RunSeconds.
 */
using System;
using System.Reflection;
using Mars;
using Mars.Animations;
using Mars.Effects;
using Mars.UnitBehaviour;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Mars.Tests
{
	public class EffectsTests
	{
		public EffectsTests()
		{
			Frames.Reset();
		}

		private static ProceduralMaterial TileMaterial(MaterialGroundTile tile)
		{
			// The cast assumes the renderer holds a ProceduralMaterial, which is what the ground
			// assigns to each tile.
			return (ProceduralMaterial)tile.GetComponent<MeshRenderer>().sharedMaterial;
		}

		// Nothing in the game calls MaterialGround.RandomDetailParts (private), so the test calls it
		// for one detail layer (1 to 5) of a tile.
		private static void PlaceDetail(MaterialGround ground, MaterialGroundTile tile, int layer)
		{
			// The private method is found by reflection. Its first three parameters are enums
			// built from numbers: 0, the layer, and the layer minus one. Layer 1 passes 1 and 0;
			// layer 3 passes 3 and 2.
			var method = typeof(MaterialGround).GetMethod("RandomDetailParts", BindingFlags.Instance | BindingFlags.NonPublic);
			var parameters = method.GetParameters();
			method.Invoke(ground, new object[]
			{
				Enum.ToObject(parameters[0].ParameterType, 0),
				Enum.ToObject(parameters[1].ParameterType, layer),
				Enum.ToObject(parameters[2].ParameterType, layer - 1),
				tile
			});
		}

		/// <summary>
		/// Requires the same detail image on the given layer, and the offset to three decimals.
		/// </summary>
		private static void AssertDetail(MaterialGroundTile tile, int layer, float img, Vector2 offset)
		{
			var material = TileMaterial(tile);
			Assert.Equal(img, material.GetProceduralFloat("DetailImg" + layer));
			var actual = material.GetProceduralVector("DetailOffset" + layer);
			Assert.Equal(offset.x, actual.x, 3);
			Assert.Equal(offset.y, actual.y, 3);
		}

		[Fact]
		public void GroundTilesGetTheirOwnMaterialAndADetailReachesOnlyTheNeighboursInsideTheGrid()
		{
			var ground = new GameObject("Ground").AddComponent<MaterialGround>();
			var asset = new ProceduralMaterial();
			var tiles = new MaterialGroundTile[3, 3];
			for (int x = 0; x < 3; x++)
			{
				for (int y = 0; y < 3; y++)
				{
					var go = new GameObject("Tile");
					go.transform.SetParent(ground.transform, false);
					go.AddComponent<MeshRenderer>().sharedMaterial = asset;
					tiles[x, y] = go.AddComponent<MaterialGroundTile>();
					tiles[x, y].XTileCoordinate = x;
					tiles[x, y].YTileCoordinate = y;
				}
			}

			// After one frame each tile has its own copy of the shared asset, holding its grid
			// coordinates and a clamped full-mask texture.
			Frames.Run(1);

			foreach (var tile in tiles)
			{
				var material = TileMaterial(tile);
				Assert.NotSame(asset, material);
				Assert.Equal(new Vector2(tile.XTileCoordinate, tile.YTileCoordinate), material.GetProceduralVector("TileCoordinate"));
				Assert.Equal(TextureWrapMode.Clamp, material.GetGeneratedTexture("SCFullMask2_diffuse").wrapMode);
			}

			// Bottom-left corner: the detail lies right of and above the tile, and only the top,
			// right and top-right neighbours take it, shifted by one tile.
			PlaceDetail(ground, tiles[0, 0], 1);
			var corner = TileMaterial(tiles[0, 0]);
			var offset = corner.GetProceduralVector("DetailOffset1");
			var img = corner.GetProceduralFloat("DetailImg1");
			Assert.InRange(offset.x, 0f, 1f);
			Assert.InRange(offset.y, -1f, 0f);
			Assert.InRange(img, 1f, 8f);
			// One tile up adds 1 to the y offset and one tile right takes 1 from x, so the detail
			// keeps its place on the ground across tiles.
			AssertDetail(tiles[0, 1], 1, img, offset + new Vector2(0, 1));
			AssertDetail(tiles[1, 0], 1, img, offset + new Vector2(-1, 0));
			AssertDetail(tiles[1, 1], 1, img, offset + new Vector2(-1, 1));
			// Tiles two steps from the corner keep DetailImg1 at 0.
			foreach (var tile in new[] { tiles[0, 2], tiles[1, 2], tiles[2, 0], tiles[2, 1], tiles[2, 2] })
			{
				Assert.Equal(0f, TileMaterial(tile).GetProceduralFloat("DetailImg1"));
			}

			// Top-right corner: the mirrored case.
			PlaceDetail(ground, tiles[2, 2], 2);
			offset = TileMaterial(tiles[2, 2]).GetProceduralVector("DetailOffset2");
			img = TileMaterial(tiles[2, 2]).GetProceduralFloat("DetailImg2");
			Assert.InRange(offset.x, -1f, 0f);
			Assert.InRange(offset.y, 0f, 1f);
			AssertDetail(tiles[1, 2], 2, img, offset + new Vector2(1, 0));
			AssertDetail(tiles[2, 1], 2, img, offset + new Vector2(0, -1));
			AssertDetail(tiles[1, 1], 2, img, offset + new Vector2(1, -1));
			// These two lie two tiles from the corner along one axis, so DetailImg2 stays 0.
			Assert.Equal(0f, TileMaterial(tiles[1, 0]).GetProceduralFloat("DetailImg2"));
			Assert.Equal(0f, TileMaterial(tiles[0, 1]).GetProceduralFloat("DetailImg2"));

			// The centre tile reaches all eight.
			PlaceDetail(ground, tiles[1, 1], 3);
			offset = TileMaterial(tiles[1, 1]).GetProceduralVector("DetailOffset3");
			img = TileMaterial(tiles[1, 1]).GetProceduralFloat("DetailImg3");
			for (int x = 0; x < 3; x++)
			{
				for (int y = 0; y < 3; y++)
				{
					// Tile [x, y] expects offset + (1 − x, y − 1). For example, tile [2, 0]
					// expects offset + (−1, −1), and the centre expects the offset unchanged.
					AssertDetail(tiles[x, y], 3, img, offset + new Vector2(1 - x, y - 1));
				}
			}
		}

		/// <summary>
		/// The object is inactive while the component is added and Speed is set. The component is
		/// enabled only on SetActive(true), when Speed already holds its value.
		/// </summary>
		private static AnimationSharedMaterialOffset MakeScrolling(Material material, Vector2 speed)
		{
			var go = new GameObject("Scrolling");
			go.SetActive(false);
			go.AddComponent<MeshRenderer>().sharedMaterial = material;
			var scrolling = go.AddComponent<AnimationSharedMaterialOffset>();
			scrolling.Speed = speed;
			go.SetActive(true);
			return scrolling;
		}

		[Fact]
		public void ObjectsOfOneMaterialAndSpeedScrollOneSharedCopyUntilTheLastIsGone()
		{
			var asset = new Material();
			var first = MakeScrolling(asset, new Vector2(0.5f, 0f));
			var second = MakeScrolling(asset, new Vector2(0.5f, 0f));
			var faster = MakeScrolling(asset, new Vector2(0f, 1f));
			var shared = first.GetComponent<MeshRenderer>().sharedMaterial;

			// Ten frames of 0.1 s make one second. Speed 0.5 takes the shared copy's x offset to
			// 0.5, and speed 1 takes the other object's y offset to 1.
			Frames.Run(10, 0.1f);

			Assert.Same(shared, second.GetComponent<MeshRenderer>().sharedMaterial);
			Assert.NotSame(asset, shared);
			Assert.Equal(0.5f, shared.mainTextureOffset.x, 3);
			Assert.Equal(1f, faster.GetComponent<MeshRenderer>().sharedMaterial.mainTextureOffset.y, 3);
			// The scrolling works on copies, so the asset's own offset stays zero.
			Assert.Equal(Vector2.zero, asset.mainTextureOffset);

			Object.Destroy(first.gameObject);
			Frames.Run(10, 0.1f);
			// With one user left the copy keeps scrolling: another second takes x from 0.5 to 1.
			Assert.Equal(1f, shared.mainTextureOffset.x, 3);

			Object.Destroy(second.gameObject);
			Frames.Run(1, 0.1f);
			// Unity's overloaded == makes a destroyed object equal null: the copy goes one frame
			// after its last user.
			Assert.True(shared == null);
		}

		[Fact]
		public void AKilledWallPlaysItsDestroyEffectFromThePoolWhichTakesItBackWhenDone()
		{
			var wall = UnitPrefabs.Spawn<AlienWall>(Units.AlienWall, new Vector3(5, 0, 3));

			// Damage equal to full health kills the wall with one hit.
			wall.TakeHit(wall.MaxHealth.Value);

			var effect = Object.FindObjectOfType<BlastEffectParticles>();
			Assert.NotNull(effect);
			Assert.Equal(new Vector3(5, 0, 3), effect.transform.position);
			Assert.True(effect.IsActive);
			Assert.True(effect.GetComponent<ParticleSystem>().isPlaying);
			Assert.False(wall.gameObject.activeSelf);

			// Within 3.5 s the effect has finished and its object has been deactivated.
			Frames.RunSeconds(3.5f);
			Assert.False(effect.gameObject.activeSelf);

			var second = UnitPrefabs.Spawn<AlienWall>(Units.AlienWall, new Vector3(-2, 0, 0));
			second.TakeHit(second.MaxHealth.Value);
			// The second kill reuses the same effect object, moved to the new wall, and no other
			// instance is made.
			Assert.True(effect.gameObject.activeSelf);
			Assert.Equal(new Vector3(-2, 0, 0), effect.transform.position);
			Assert.Single(Object.FindObjectsOfType<BlastEffectParticles>());
		}

		[Fact]
		public void AnAlienTurretFromThePoolDiesWithItsExplosion()
		{
			var turret = UnitPrefabs.Spawn<AlienTurret>(Units.AlienTurret, new Vector3(4, 0, 6));
			// Two frames let the turret start up before it is killed.
			Frames.Run(2);

			turret.TakeHit(turret.MaxHealth.Value);

			var explosion = Object.FindObjectOfType<AlienTurretExplosion>();
			Assert.NotNull(explosion);
			Assert.Equal(new Vector3(4, 0, 6), explosion.transform.position);
			// Ten seconds later the turret object is inactive and the turret counts as dead.
			Frames.RunSeconds(10f);
			Assert.False(turret.gameObject.activeSelf);
			Assert.True(turret.IsDead());
		}

		[Fact]
		public void ADestroyedFactoryBurnsOutAndFadesBeforeItDies()
		{
			var factory = UnitPrefabs.Spawn<AlienFactory>(Units.AlienFactory, new Vector3(1, 0, 1));

			factory.TakeHit(factory.MaxHealth.Value);

			var burn = Object.FindObjectOfType<BuildingBurnEffect>();
			Assert.NotNull(burn);
			Assert.Equal(new Vector3(1, 0, 1), burn.transform.position);
			// Unlike the wall, the factory stays active while it burns, with _CutOff starting at
			// 1.
			Assert.True(factory.gameObject.activeSelf);
			Assert.Equal(1f, burn.BurnMaterial.GetFloat("_CutOff"), 2);

			Frames.RunSeconds(0.5f);
			var cutOff = burn.BurnMaterial.GetFloat("_CutOff");
			// Half a second in, _CutOff lies between its ends.
			Assert.InRange(cutOff, 0.01f, 0.99f);
			Assert.True(burn.gameObject.activeSelf);

			// Burnt out, the building's mesh is hidden; then the factory dies and the effect ends.
			var mesh = burn.GetComponentsInChildren<BurnMaterialController>(true)[0].gameObject;
			// At 1.5 s after the hit _CutOff has reached 0. At 2.5 s the factory and the effect
			// are both inactive.
			Frames.RunSeconds(1f);
			Assert.Equal(0f, burn.BurnMaterial.GetFloat("_CutOff"), 3);
			Assert.False(mesh.activeSelf);

			Frames.RunSeconds(1f);
			Assert.False(factory.gameObject.activeSelf);
			Assert.False(burn.gameObject.activeSelf);
		}

		[Fact]
		public void AMarinesAnimatorPlaysTheClipsItsUnitAsksForAndTheUnitDiesWhenTheDeathClipEnds()
		{
			string[] deaths = { "DeathAside", "DeathBack", "DeathBent", "DeathForward", "DeathStepBack" };
			foreach (var death in deaths)
			{
				// Each death clip is registered under Marine/ with a length of 1.5 s. Whichever
				// one the animator picks ends between the 1 s and 2 s checks.
				Resources.Add("Marine/" + death, new AnimationClip { name = death, length = 1.5f });
			}
			var marine = UnitPrefabs.Spawn<Mars.Marine>(Units.Marine, Vector3.zero);
			var go = marine.gameObject;
			var animation = go.GetComponent<Animation>();

			Assert.Equal("Idle", animation.CurrentClipName);

			marine.Move(new Vector3(10, 0, 0));
			// A move plays one of the three run clips.
			Assert.Contains(animation.CurrentClipName, new[] { "Run01", "Run02", "Run03" });

			marine.TakeHit(marine.MaxHealth.Value);
			Assert.Contains(animation.CurrentClipName, deaths);
			Frames.RunSeconds(1f);
			Assert.True(go.activeSelf);
			Frames.RunSeconds(1f);
			Assert.False(go.activeSelf);
		}
	}
}
