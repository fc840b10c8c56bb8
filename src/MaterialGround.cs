/*
 * Drives the procedural materials of a 3 by 3 ground made of MaterialGroundTile children, which
 * register themselves in their Awake. In Start, each tile's material receives its grid coordinate
 * as the TileCoordinate input and is rebuilt immediately, and its generated diffuse texture is set
 * to clamp. ChangeMaterials reruns that pass. RandomDetailParts places one random detail image on
 * a tile and shifts the same offset into each neighbour, so the detail lines up across shared
 * edges.
 */
namespace Mars
{
    using Evtebex.Utils;
    using System.Collections.Generic;
    using UnityEngine;

    public class MaterialGround : MonoBehaviour, IAwakable
    {
        /// <summary>
        /// RandomDetailParts assumes this size by treating coordinates 0 and 2 as the edges.
        /// </summary>
        private const int XSize = 3;

        private const int YSize = 3;

        private Awaker Awaker;

        List<MaterialGroundTile> TileList = new List<MaterialGroundTile>();

        /// <summary>
        /// Member names in these enums are passed through ToString as procedural input names, so
        /// they must match the material's inputs exactly. Their numeric values are not used by the
        /// calls shown.
        /// </summary>
        private enum SubstGrid
        {
            GridSize,
            TileCoordinate
        }

        private enum SubstTextures
        {
            SCFullMask2_diffuse
        }

        private enum SubstMask
        {
            MaskLayer1 = 1,
            MaskLayer2,
            MaskLayer3,
            MaskLayer4,
            MaskLayer5,

        }

        private enum SubstOffset
        {
            DetailOffset1 = 0,
            DetailOffset2,
            DetailOffset3,
            DetailOffset4,
            DetailOffset5
        }

        private enum SubstImg
        {
            DetailImg1 = 1,
            DetailImg2,
            DetailImg3,
            DetailImg4,
            DetailImg5
        }

        public void Awake()
        {
            if (this.Awaker.IsAwaked)
            {
                return;
            }
        }

        public void AddGroundTile(MaterialGroundTile tile)
        {
            this.TileList.Add(tile);
        }

        /// <summary>
        /// Skips a null tile, which List.Find returns when no tile has the wanted coordinate, and
        /// skips a material that is not procedural. Reading renderer.material gives each renderer
        /// its own material instance, so every tile is set independently.
        /// </summary>
        void SetDetailOffset(SubstImg imgName, SubstOffset offsetName, MaterialGroundTile tile, float x, float y, int img)
        {
            if (tile == null)
            {
                return;
            }

            MeshRenderer renderer = tile.GetComponent<MeshRenderer>();
            ProceduralMaterial material = renderer.material as ProceduralMaterial;

            if (material == null)
            {
                return;
            }

            Vector2 detailOffsetVector = new Vector2(x, y);

            material.SetProceduralVector(offsetName.ToString(), detailOffsetVector);
            material.SetProceduralFloat(imgName.ToString(), img);
        }

        /// <summary>
        /// Draws an offset in [-1, 1] on each axis, narrowed to one half at grid edges, and clears
        /// the neighbour flags that would point outside the grid. Example: tile (0,1) draws x in
        /// [0,1] and y in [-1,1]. With x 0.4 and y -0.25, its right neighbour (1,1) gets
        /// (-0.6,-0.25) and its top neighbour (0,2) gets (0.4,0.75).
        /// </summary>
        void RandomDetailParts(SubstTextures texture, SubstImg imgName, SubstOffset offsetName, MaterialGroundTile tile)
        {
            float minx = -1;
            float maxx = 1;
            float miny = -1;
            float maxy = 1;

            TileNeighbors neighbors = GridHelper.GetAllNeighbors();

            if (tile.XTileCoordinate == 0)
            {
                minx = 0;

                neighbors = neighbors & ~GridHelper.GetLeftNeighbors();
            }

            if (tile.XTileCoordinate == 2)
            {
                maxx = 0;

                neighbors = neighbors & ~GridHelper.GetRightNeighbors();
            }

            if (tile.YTileCoordinate == 0)
            {
                maxy = 0;

                neighbors = neighbors & ~GridHelper.GetBottomNeighbors();
            }

            if (tile.YTileCoordinate == 2)
            {
                miny = 0;

                neighbors = neighbors & ~GridHelper.GetTopNeighbors();
            }

            float randomX = Random.Range(minx, maxx);
            float randomY = Random.Range(miny, maxy);

            // Rounds to three decimals, so 0.41237 becomes 0.412.
            randomX = Mathf.Round(randomX * 1000) / 1000;
            randomY = Mathf.Round(randomY * 1000) / 1000;

            Debug.Log("x = " + randomX + " y = " + randomY);

            // The integer overload excludes the upper bound, so the image index runs from 1 to 8.
            int img = Random.Range(1, 9);

            this.SetDetailOffset(imgName, offsetName, tile, randomX, randomY, img);

            // Each neighbour gets the same image with the offset shifted by one per axis. Tiles
            // above get +1 in y and tiles to the left get +1 in x, with the opposite signs for
            // below and right.
            if (neighbors.HasFlag(TileNeighbors.Top))
            {
                MaterialGroundTile topNeighbor = this.TileList.Find(t => t.XTileCoordinate == tile.XTileCoordinate && t.YTileCoordinate == tile.YTileCoordinate + 1);

                this.SetDetailOffset(imgName, offsetName, topNeighbor, randomX, randomY + 1, img);
            }

            if (neighbors.HasFlag(TileNeighbors.Bottom))
            {
                MaterialGroundTile bottomNeighbor = this.TileList.Find(t => t.XTileCoordinate == tile.XTileCoordinate && t.YTileCoordinate == tile.YTileCoordinate - 1);

                this.SetDetailOffset(imgName, offsetName, bottomNeighbor, randomX, randomY - 1, img);
            }

            if (neighbors.HasFlag(TileNeighbors.Left))
            {
                MaterialGroundTile leftNeighbor = this.TileList.Find(t => t.XTileCoordinate == tile.XTileCoordinate - 1 && t.YTileCoordinate == tile.YTileCoordinate);

                this.SetDetailOffset(imgName, offsetName, leftNeighbor, randomX + 1, randomY, img);
            }

            if (neighbors.HasFlag(TileNeighbors.Right))
            {
                MaterialGroundTile rightNeighbor = this.TileList.Find(t => t.XTileCoordinate == tile.XTileCoordinate + 1 && t.YTileCoordinate == tile.YTileCoordinate);

                this.SetDetailOffset(imgName, offsetName, rightNeighbor, randomX - 1, randomY, img);
            }

            if (neighbors.HasFlag(TileNeighbors.TopLeft))
            {
                MaterialGroundTile topLeftNeighbor = this.TileList.Find(t => t.XTileCoordinate == tile.XTileCoordinate - 1 && t.YTileCoordinate == tile.YTileCoordinate + 1);

                this.SetDetailOffset(imgName, offsetName, topLeftNeighbor, randomX + 1, randomY + 1, img);
            }

            if (neighbors.HasFlag(TileNeighbors.TopRight))
            {
                MaterialGroundTile topRightNeighbor = this.TileList.Find(t => t.XTileCoordinate == tile.XTileCoordinate + 1 && t.YTileCoordinate == tile.YTileCoordinate + 1);

                this.SetDetailOffset(imgName, offsetName, topRightNeighbor, randomX - 1, randomY + 1, img);
            }

            if (neighbors.HasFlag(TileNeighbors.BottomLeft))
            {
                MaterialGroundTile bottomLeftNeighbor = this.TileList.Find(t => t.XTileCoordinate == tile.XTileCoordinate - 1 && t.YTileCoordinate == tile.YTileCoordinate - 1);

                this.SetDetailOffset(imgName, offsetName, bottomLeftNeighbor, randomX + 1, randomY - 1, img);
            }

            if (neighbors.HasFlag(TileNeighbors.BottomRight))
            {
                MaterialGroundTile bottomRightNeighbor = this.TileList.Find(t => t.XTileCoordinate == tile.XTileCoordinate + 1 && t.YTileCoordinate == tile.YTileCoordinate - 1);

                this.SetDetailOffset(imgName, offsetName, bottomRightNeighbor, randomX - 1, randomY - 1, img);
            }
        }

        /// <summary>
        /// Sets TileCoordinate to each tile's (x, y), for example (2, 1). Textures are then rebuilt
        /// immediately, before the generated diffuse texture is fetched and set to clamp.
        /// </summary>
        void Start()
        {
            foreach (var tile in TileList)
            {
                MeshRenderer renderer = tile.GetComponent<MeshRenderer>();
                ProceduralMaterial material = renderer.material as ProceduralMaterial;

                Vector2 randomVector = new Vector2((float)tile.XTileCoordinate, (float)tile.YTileCoordinate);

                if (material != null)
                {
                    material.SetProceduralVector(SubstGrid.TileCoordinate.ToString(), randomVector);

                    material.RebuildTexturesImmediately();

                    ProceduralTexture texture = material.GetGeneratedTexture(SubstTextures.SCFullMask2_diffuse.ToString());

                    texture.wrapMode = TextureWrapMode.Clamp;
                }
            }
        }

        public void ChangeMaterials()
        {
            this.Start();
        }

        void Update()
        {

        }
    }
}
