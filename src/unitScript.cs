/*
 * Drives one unit on a tile grid. Start finds the gameController and maps the unit's position to
 * its current tile, so doMove and GeneratePathTo depend on Start having run. Each "cycleUpdate"
 * broadcast counts down sexTimer, ages the unit, and swaps the child model for the adult one once.
 * doMove hands a start-to-target move to a new moveScript, and moveOver clears the moving flag.
 * GeneratePathTo runs Dijkstra over gc.allTiles and stores the route in the private path field.
 */
using System.Collections.Generic;
using UnityEngine;

public class unitScript : MonoBehaviour
{

    public tileScript currentTile;
    public bool isChild;
    public float age;
    public string unitName;
    public gameController.jobTypes currentJob;

    public List<Vector3> moveList = new List<Vector3>();
    public float sexTimer;
    public List<Node> currentPath = new List<Node>();
    private gameController gc;

    public float sexDelay = 6;
    public bool moving = false;
    private List<tileScript> path = null;


    /// <summary>
    /// True once cycleUpdate has counted sexTimer down to zero or below.
    /// </summary>
    public bool canHaveSex()
    {
        if (sexTimer <= 0)
        {
            return true;

        }
        else
        {
            return false;
        }
    }

    void OnEnable()
    {
        //listen to a particular event
        Messenger<float>.AddListener("cycleUpdate", cycleUpdate);
    }


    void Start()
    {
        gc = GameObject.FindGameObjectWithTag("GameController").GetComponent<gameController>();
        currentTile = gc.gameObject.GetComponent<helpFunctions>().vectorToTile(this.transform.position);




    }

    void cycleUpdate(float f)
    {

        // Steps down only while positive, so a fractional timer overshoots: 2.5 → 1.5 → 0.5 →
        // -0.5, then stays there.
        if (sexTimer > 0)
        {
            sexTimer -= 1;



        }



        age += 1;
        if (isChild)
        {
            // Age rises by 1 per cycle, so this means age above 30; counting from zero, the first
            // cycle that passes it is age 31.
            if ((age / 6f) > 5f)
            {
                // Clearing isChild afterwards keeps this swap to a single run.
                Destroy(this.transform.GetChild(0).gameObject);

                //Create Adult VERSION
                GameObject newUnit = GameObject.Instantiate(gc.adultModel);
                newUnit.transform.parent = this.transform;
                newUnit.transform.localPosition = new Vector3(0, 0, 0);
                Debug.Log(unitName + " just Grew Up, HAPPY BIRTHDAY");
                isChild = false;



            }


        }

    }

    public void doMove(tileScript targetTile)
    {

        moveList.Clear();
        // The tile is freed here, but currentTile itself is not reassigned to the target.
        currentTile.isOccupied = false;

        moveList.Insert(0, (this.transform.position));
        moveList.Add(gc.gameObject.GetComponent<helpFunctions>().tileToVector(targetTile));


        // Each call adds another moveScript component.
        moveScript m = this.gameObject.AddComponent<moveScript>();

        foreach (Vector3 vect in moveList)
        {

            m.moveTilesList.Add(vect);

        }

        m.setInfo(moveList, this);
        moving = true;

    }

    public void GeneratePathTo(tileScript target)
    {
        path = null;

        Dictionary<tileScript, float> dist = new Dictionary<tileScript, float>();
        Dictionary<tileScript, tileScript> prev = new Dictionary<tileScript, tileScript>();

        List<tileScript> unvisited = new List<tileScript>();
        tileScript source = this.currentTile;


        dist[source] = 0;
        prev[source] = null;

        foreach (tileScript v in gc.allTiles)
        {
            if (v != source)
            {
                dist[v] = Mathf.Infinity;
                prev[v] = null;
            }
            unvisited.Add(v);


        }

        while (unvisited.Count > 0)
        {
            // A linear scan for the smallest distance makes each pass cost as much as the size of
            // the unvisited list.
            tileScript u = null;
            foreach (tileScript possibleU in unvisited)
            {
                if (u == null || dist[possibleU] < dist[u])
                {
                    u = possibleU;
                }
            }

            // Once the target has the smallest distance, that distance is final, so the search
            // stops early.
            if (u == target)
            {
                break;
            }

            unvisited.Remove(u);
            foreach (tileScript v in u.neighbours)
            {
                // Every step costs 1, so dist counts tiles: 0 at the source, 1 at its neighbours,
                // 2 beyond.
                float alt = dist[u] + 1;
                if (alt < dist[v])
                {
                    dist[v] = alt;
                    prev[v] = u;
                }
            }


        }


        // The path field stays null.
        if (dist[target] == Mathf.Infinity)
        {
            // No route between target
            return;
        }


        // This local list shadows the List<Node> field, which this method leaves unchanged.
        List<tileScript> currentPath = new List<tileScript>();
        tileScript curr = target;
        // The walk follows prev back to the source, whose prev is null, so the reversed list
        // starts at the source and ends at the target.
        while (curr != null)
        {
            currentPath.Add(curr);
            curr = prev[curr];
        }

        currentPath.Reverse();
        path = currentPath;


    }
    public void moveOver()
    {
        Debug.Log(unitName + " Completed Move");
        moving = false;

    }

}
