/*
 * Converts between positions and tiles: vectorToTile returns the closest tile in allTiles, the
 * first one on ties, or null if there are none.
 */
using UnityEngine;

public class helpFunctions : MonoBehaviour
{
    // The tile nearest to a position.
    public tileScript vectorToTile(Vector3 position)
    {
        tileScript nearest = null;
        foreach (tileScript t in GetComponent<gameController>().allTiles)
        {
            if (nearest == null || Vector3.Distance(t.transform.position, position) < Vector3.Distance(nearest.transform.position, position))
            {
                nearest = t;
            }
        }
        return nearest;
    }

    public Vector3 tileToVector(tileScript tile)
    {
        return tile.transform.position;
    }
}
