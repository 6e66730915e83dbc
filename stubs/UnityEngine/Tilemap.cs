// A plain stand-in for the Unity engine, written from the scripts' calls: a tilemap of cells of
// size 1 from its position, and the tile assets (RuleTile from the tilemap extras too).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Tilemaps;

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }

    public class Tile : TileBase { }

    public class Tilemap : Behaviour
    {
        readonly Dictionary<(int, int, int), TileBase> tiles = new Dictionary<(int, int, int), TileBase>();

        public Vector3Int WorldToCell(Vector3 position)
        {
            Vector3 p = position - transform.position;
            return new Vector3Int((int)Math.Floor(p.x), (int)Math.Floor(p.y), (int)Math.Floor(p.z));
        }

        public Vector3 CellToWorld(Vector3Int cell) => transform.position + new Vector3(cell.x, cell.y, cell.z);

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) tiles.Remove((position.x, position.y, position.z));
            else tiles[(position.x, position.y, position.z)] = tile;
        }

        public TileBase GetTile(Vector3Int position) => tiles.TryGetValue((position.x, position.y, position.z), out TileBase tile) ? tile : null;

        /// <summary>The bounds of the cells that hold a tile; the top is exclusive.</summary>
        public BoundsInt cellBounds
        {
            get
            {
                if (tiles.Count == 0) return new BoundsInt();
                int x = tiles.Keys.Min(k => k.Item1), y = tiles.Keys.Min(k => k.Item2), z = tiles.Keys.Min(k => k.Item3);
                return new BoundsInt(x, y, z, tiles.Keys.Max(k => k.Item1) + 1 - x, tiles.Keys.Max(k => k.Item2) + 1 - y, tiles.Keys.Max(k => k.Item3) + 1 - z);
            }
        }

        public TileBase[] GetTilesBlock(BoundsInt bounds)
        {
            var block = new List<TileBase>();
            for (int z = bounds.z; z < bounds.zMax; z++)
                for (int y = bounds.y; y < bounds.yMax; y++)
                    for (int x = bounds.x; x < bounds.xMax; x++)
                        block.Add(GetTile(new Vector3Int(x, y, z)));
            return block.ToArray();
        }
    }
}

namespace UnityEngine
{
    public class RuleTile : TileBase { }
}
