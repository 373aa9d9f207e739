/*
 * Moves its unit along moveTilesList at speed units per second, dropping each point when it is
 * reached; MoveTowards lands exactly on it. Once the list is empty, it sets the unit's tile to the
 * nearest one, calls moveOver and removes itself. The list must be non-empty at the first Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class moveScript : MonoBehaviour
{
    public List<Vector3> moveTilesList = new List<Vector3>();
    public float speed = 2;
    private unitScript unit;

    // moveTilesList is filled by the caller before this.
    public void setInfo(List<Vector3> moveList, unitScript u)
    {
        unit = u;
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, moveTilesList[0], speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, moveTilesList[0]) == 0)
        {
            moveTilesList.RemoveAt(0);
        }
        if (moveTilesList.Count == 0)
        {
            unit.currentTile = GameObject.FindGameObjectWithTag("GameController").GetComponent<helpFunctions>().vectorToTile(transform.position);
            unit.moveOver();
            Destroy(this);
        }
    }
}
