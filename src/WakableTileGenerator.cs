/*
 * At Start, places one tile in every cell of the rectangle between two marker objects, leaving out
 * the right column and the top row; corners at cells (0,5) and (3,0) fill x 0–2, y 0–4.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class WakableTileGenerator : MonoBehaviour
{
    public GameObject topLeftCorner, bottomRightCorner;
    public Tilemap tileMap;

    public TileBase tile;
    // Start is called before the first frame update
    void Start()
    {
        Vector3Int topLeft = tileMap.WorldToCell(topLeftCorner.transform.position);
        Vector3Int bottomRight = tileMap.WorldToCell(bottomRightCorner.transform.position);

        for (int x = topLeft.x; x < bottomRight.x; x++)
        {
            for (int y = bottomRight.y; y < topLeft.y; y++){
               
                tileMap.SetTile(new Vector3Int(x, y, 0), tile);

            }
        }

    }

}
