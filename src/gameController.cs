/*
 * Gathers every Tile-tagged object when added and links tiles one unit apart as neighbours. It
 * then adds up frame time and broadcasts "cycleUpdate" with the cycle length whenever cycleTime
 * has passed, at most once per frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class gameController : MonoBehaviour
{
    public enum jobTypes { Unemployed, Farmer, Hydopolists, Scientist, Priest, MakingTheSex }
    public enum roomType { Empty, Habitat, HydroPonics, ScienceLab, Oxygen }
    public enum tileContents { Empty, Private, HydroPonics, Water, Oxygen, Habitat }

    public List<tileScript> allTiles = new List<tileScript>();
    public GameObject adultModel;
    public GameObject childModel;
    public float cycleTime = 5;
    private float timer;

    void Awake()
    {
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("Tile"))
        {
            tileScript t = g.GetComponent<tileScript>();
            t.tileObject = g;
            allTiles.Add(t);
        }
        // Tiles one unit apart are neighbours.
        foreach (tileScript t in allTiles)
        {
            foreach (tileScript n in allTiles)
            {
                // Exact distance 1: diagonals (about 1.414) and the tile itself (0) are left out.
                if (Vector3.Distance(t.transform.position, n.transform.position) == 1)
                {
                    t.neighbours.Add(n);
                }
            }
        }
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= cycleTime)
        {
            // Subtracting keeps leftover time: at 0.5-second frames the timer reaches 5 on the
            // tenth frame and restarts at 0.
            timer -= cycleTime;
            Messenger<float>.Broadcast("cycleUpdate", cycleTime, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
