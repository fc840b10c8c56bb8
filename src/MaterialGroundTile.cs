/*
 * Holds a ground tile's grid coordinates and registers the tile in Awake with the MaterialGround
 * above it.
 */
namespace Mars
{
    using UnityEngine;

    public class MaterialGroundTile : MonoBehaviour
    {
        public int XTileCoordinate;

        public int YTileCoordinate;

        private void Awake()
        {
            var parent = this.GetComponentInParent<MaterialGround>();
            parent.AddGroundTile(this);
        }
    }
}
