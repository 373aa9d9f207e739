/*
 * Holds one tile's state; gameController sets tileObject and neighbours when it is added.
 */
using System.Collections.Generic;
using UnityEngine;

public class tileScript : MonoBehaviour
{
    public GameObject tileObject;
    public roomScript room;
    public gameController.tileContents tileType;
    public bool isOccupied;
    public List<tileScript> neighbours = new List<tileScript>();
}
