/*
 * Keeps the jobs of a group of units in line with a target count per job. Start collects every
 * object tagged Unit and records how many non-child units hold each job, as both the target and
 * the current count. On each cycleUpdate message it demotes or hires random units so that each
 * job's count moves toward its target. It may then pair two unemployed units for breeding, and it
 * sends each idle unit to a free tile that matches its job. Finally it saves the counts it reached
 * as both current and target, so only changes made to the target fields between cycles cause
 * reassignment.
 */
using UnityEngine;
using System.Collections.Generic;

public class unitController : MonoBehaviour {
    /// <summary>
    /// Set to listOfUnits.Count, so children are included, unlike the per-job counts. For example,
    /// 5 units of which 2 are children holding 3 jobs give 5 here.
    /// </summary>
    public int totalNumberOfCitizens;
    /// <summary>
    /// Target counts per job, compared in cycleUpdate against the cur* fields below and overwritten
    /// with the reached counts at the end of each cycle.
    /// </summary>
    public int Unemployed;
    public int Farmer;
    public int Hydropologists;
    public int Scientists;
    public int Priests;
    public int Children;
    /// <summary>
    /// Counts recorded at the end of the previous cycle (or in Start); cycleUpdate uses them, not
    /// the live lists, to work out how far each job is from its target.
    /// </summary>
    public int curUnemployed;
    public int curFarmer;
    public int curHydropologists;
    public int curScientists;
    public int curPriests;
    public int curChildren;

    /// <summary>
    /// Filled in Start from the objects tagged Unit at that moment; every count and move in
    /// cycleUpdate walks this list.
    /// </summary>
    public List<unitScript> listOfUnits = new List<unitScript>();
    void OnEnable() {
        // Subscribes cycleUpdate to the message; the float it receives is not read by cycleUpdate.
        Messenger<float>.AddListener("cycleUpdate", cycleUpdate);

    }
    // Use this for initialization
    void Start() {
        GameObject[] g = GameObject.FindGameObjectsWithTag("Unit");

        foreach (GameObject a in g) {
            // Stores whatever unitScript each tagged object carries; later loops read fields of
            // every entry.
            listOfUnits.Add(a.GetComponent<unitScript>());
        }

        // Targets and current counts start equal, so the first cycle changes nothing until a
        // target field is altered.
        Farmer = 0;
        Unemployed = 0;
        Hydropologists = 0;
        Scientists = 0;
        Priests = 0;

        curFarmer = 0;
        curUnemployed = 0;
        curHydropologists = 0;
        curScientists = 0;
        curPriests = 0;


        foreach (unitScript a in listOfUnits) {
            // Children are left out, as cycleUpdate leaves them out.
            if (a.isChild) {
                continue;
            }
            switch (a.currentJob) {
                case gameController.jobTypes.Unemployed:
                    Unemployed++;
                    curUnemployed++;
                    break;
                case gameController.jobTypes.Farmer:
                    Farmer++;
                    curFarmer++;
                    break;
                case gameController.jobTypes.Hydopolists:
                    Hydropologists++;
                    curHydropologists++;
                    break;
                case gameController.jobTypes.Scientist:
                    Scientists++;
                    curScientists++;
                    break;
                case gameController.jobTypes.Priest:
                    Priests++;
                    curPriests++;
                    break;
                // MakingTheSex units are not counted in any job.
                case gameController.jobTypes.MakingTheSex:
                    break;

            }
        }
        // Counts every collected unit, children included.
        totalNumberOfCitizens = listOfUnits.Count;

    }

    /// <summary>
    /// Recounts only the target fields from each unit's current job, without skipping children as
    /// Start does, and leaves the cur* fields and Children untouched.
    /// </summary>
    void countCits() {
        Farmer = 0;
        Unemployed = 0;
        Hydropologists = 0;
        Scientists = 0;
        Priests = 0;
        foreach (unitScript a in listOfUnits) {


            switch (a.currentJob) {
                case gameController.jobTypes.Unemployed:
                    Unemployed++;
                    break;
                case gameController.jobTypes.Farmer:
                    Farmer++;
                    break;
                case gameController.jobTypes.Hydopolists:
                    Hydropologists++;
                    break;
                case gameController.jobTypes.Scientist:
                    Scientists++;
                    break;
                case gameController.jobTypes.Priest:
                    Priests++;
                    break;
                case gameController.jobTypes.MakingTheSex:

                    break;
            }
        }

    }

    void cycleUpdate(float t) {


        int numberOfCitizens = 0;
        foreach (unitScript a in listOfUnits) {
            numberOfCitizens++;
        }

        // These local lists share names with the int fields, which is why the comparisons below
        // write this.curFarmer and the like to reach the saved counts.
        List<unitScript> curUnemployed = new List<unitScript>();
        List<unitScript> curFarmer = new List<unitScript>();
        List<unitScript> curHydropologists = new List<unitScript>();
        List<unitScript> curScientists = new List<unitScript>();
        List<unitScript> curPriests = new List<unitScript>();
        List<unitScript> curNumberOfCitizens = new List<unitScript>();

        foreach (unitScript a in listOfUnits) {
            // Children, and units whose job is MakingTheSex, land in none of the job lists, so
            // they can be neither demoted nor hired below.
            if (a.currentJob == gameController.jobTypes.Unemployed && !a.isChild) {
                curUnemployed.Add(a);
            }
            if (a.currentJob == gameController.jobTypes.Farmer && !a.isChild) {
                curFarmer.Add(a);
            }
            if (a.currentJob == gameController.jobTypes.Hydopolists && !a.isChild) {
                curHydropologists.Add(a);
            }
            if (a.currentJob == gameController.jobTypes.Scientist && !a.isChild) {
                curScientists.Add(a);
            }
            if (a.currentJob == gameController.jobTypes.Priest && !a.isChild) {
                curPriests.Add(a);
            }
            if (!a.isChild) {
                curNumberOfCitizens.Add(a);
            }
        }

        // check farmers
        if (this.curFarmer != Farmer) {


            // Too many: for example, a saved count of 5 against a target of 3 gives a difference
            // of 2, so two random farmers become Unemployed and join curUnemployed, where later
            // job checks this cycle can hire them.
            if (this.curFarmer > Farmer) {
                int difference = (this.curFarmer - Farmer);
                for (int i = 0; i < difference; i++) {
                    unitScript us = curFarmer[UnityEngine.Random.Range(0, curFarmer.Count)];
                    curFarmer.Remove(us);
                    curUnemployed.Add(us);
                    us.currentJob = gameController.jobTypes.Unemployed;
                }
            }
            if (this.curFarmer < Farmer) {
                // The outer check skips hiring when nobody is unemployed, and the inner break
                // stops once the pool runs dry. With 3 farmers, a target of 5 and one unemployed
                // unit, only one is hired, and the end of the cycle sets the target to 4.
                if (curUnemployed.Count > 0) {
                    // The difference is negative here, and multiplying by -1 makes it the positive
                    // number of hires.
                    int difference = (this.curFarmer - Farmer) * -1;
                    for (int i = 0; i < difference; i++) {
                        if (curUnemployed.Count <= 0) {

                            break;
                        }
                        unitScript us = curUnemployed[UnityEngine.Random.Range(0, curUnemployed.Count)];
                        curUnemployed.Remove(us);
                        curFarmer.Add(us);
                        us.currentJob = gameController.jobTypes.Farmer;

                    }

                }
            }
        }
        // Check Hydro
        if (this.curHydropologists != Hydropologists) {
            if (this.curHydropologists > Hydropologists) {
                int difference = (this.curHydropologists - Hydropologists);
                for (int i = 0; i < difference; i++) {
                    unitScript us = curHydropologists[UnityEngine.Random.Range(0, curHydropologists.Count)];
                    curHydropologists.Remove(us);
                    curUnemployed.Add(us);
                    us.currentJob = gameController.jobTypes.Unemployed;
                }
            }
            if (this.curHydropologists < Hydropologists) {
                if (curUnemployed.Count > 0) {
                    int difference = (this.curHydropologists - Hydropologists) * -1;
                    for (int i = 0; i < difference; i++) {
                        if (curUnemployed.Count <= 0) {
                            break;
                        }
                        unitScript us = curUnemployed[UnityEngine.Random.Range(0, curUnemployed.Count)];
                        curUnemployed.Remove(us);
                        curHydropologists.Add(us);
                        us.currentJob = gameController.jobTypes.Hydopolists;

                    }

                }
            }
        }
        // Check Sci
        if (this.curScientists != Scientists) {
            if (this.curScientists > Scientists) {
                int difference = (this.curScientists - Scientists);
                for (int i = 0; i < difference; i++) {
                    unitScript us = curScientists[UnityEngine.Random.Range(0, curScientists.Count)];
                    curScientists.Remove(us);
                    curUnemployed.Add(us);
                    us.currentJob = gameController.jobTypes.Unemployed;
                }
            }
            if (this.curScientists < Scientists) {
                if (curUnemployed.Count > 0) {
                    int difference = (this.curScientists - Scientists) * -1;
                    for (int i = 0; i < difference; i++) {
                        if (curUnemployed.Count <= 0) {
                            break;
                        }
                        unitScript us = curUnemployed[UnityEngine.Random.Range(0, curUnemployed.Count)];
                        curUnemployed.Remove(us);
                        curScientists.Add(us);
                        us.currentJob = gameController.jobTypes.Scientist;

                    }

                }
            }
        }
        // Check Pri
        if (this.curPriests != Priests) {
            if (this.curPriests > Priests) {
                int difference = (this.curPriests - Priests);
                for (int i = 0; i < difference; i++) {
                    unitScript us = curPriests[UnityEngine.Random.Range(0, curPriests.Count)];
                    curPriests.Remove(us);
                    curUnemployed.Add(us);
                    us.currentJob = gameController.jobTypes.Unemployed;
                }
            }
            if (this.curPriests < Priests) {
                if (curUnemployed.Count > 0) {
                    int difference = (this.curPriests - Priests) * -1;
                    for (int i = 0; i < difference; i++) {
                        if (curUnemployed.Count <= 0) {
                            break;
                        }
                        unitScript us = curUnemployed[UnityEngine.Random.Range(0, curUnemployed.Count)];
                        curUnemployed.Remove(us);
                        curPriests.Add(us);
                        us.currentJob = gameController.jobTypes.Priest;

                    }

                }
            }
        }




        // SEX
        if (curUnemployed.Count >= 2) {
            // Breeding is only considered when at least two units are still unemployed after the
            // job balancing above.
            Debug.Log("Considering Sex");
            List<unitScript> possibleList = new List<unitScript>();
            foreach (unitScript a in curUnemployed) {
                Debug.Log("Current Tile is = "+a.currentTile.tileObject.name);
                // Only unemployed units standing in a Habitat room that report canHaveSex qualify.
                if (a.currentTile.room.typeOfRoom == gameController.roomType.Habitat && a.canHaveSex()) {
                  
                    possibleList.Add(a);
                }
            }
            if (possibleList.Count >= 2) {
                // At most one pair is formed per cycle.
                unitScript unitOne = possibleList[UnityEngine.Random.Range(0, possibleList.Count)];
                // Each partner is removed from possibleList, so the second pick cannot repeat the
                // first. Once paired, both leave curUnemployed, so the pair is not counted as
                // unemployed when the counts are saved.
                possibleList.Remove(unitOne);
                unitScript unitTwo = possibleList[UnityEngine.Random.Range(0, possibleList.Count)];
                possibleList.Remove(unitTwo);

                tileScript toHabitat;
                // Takes the first free Private tile in unitOne's room, and only unitOne's room is
                // checked. If no tile is found, no pair forms and both units stay unemployed.
                foreach (tileScript b in GameObject.FindGameObjectWithTag("GameController").GetComponent<gameController>().allTiles) {
                    if (b.tileType == gameController.tileContents.Private) {
                        if (b.isOccupied == false) {
                            // if its in the same room
                            if (b.room == unitOne.currentTile.room) {
                                toHabitat = b;
                                Debug.Log("Found a Destination");
                                // Each pair gets its own breedingPair component on this
                                // controller's object, given both units and the chosen tile.
                                breedingPair bp = this.gameObject.AddComponent<breedingPair>();
                                bp.setInfo(unitOne, unitTwo, toHabitat);
                                // The MakingTheSex job keeps both units out of the job lists and
                                // out of the movement pass below.
                                unitOne.currentJob = gameController.jobTypes.MakingTheSex;
                                unitTwo.currentJob = gameController.jobTypes.MakingTheSex;
                                curUnemployed.Remove(unitOne);
                                curUnemployed.Remove(unitTwo);
                                break;
                            }
                        }
                    }
                }

            }
        }


      
        // Move Units to Jobs if they are not moving already
        foreach (unitScript a in listOfUnits) {
            // Both start as Empty, so a job with no case below would look for Empty tiles in Empty
            // rooms.
            gameController.tileContents tC = gameController.tileContents.Empty;
            gameController.roomType tR = gameController.roomType.Empty;
            if (!a.moving) {
                // Units already moving or paired for breeding are left where they are.
                if (a.currentJob != gameController.jobTypes.MakingTheSex) {
                    List<tileScript> legitTiles = new List<tileScript>();
                    switch (a.currentJob) {
                        case gameController.jobTypes.Farmer:
                            tC = gameController.tileContents.HydroPonics;
                            tR = gameController.roomType.HydroPonics;
                            break;
                        case gameController.jobTypes.Hydopolists:
                            // Hydropologists are sent to Water tiles inside ScienceLab rooms.
                            tC = gameController.tileContents.Water;
                            tR = gameController.roomType.ScienceLab;
                            break;
                        case gameController.jobTypes.Scientist:
                            tC = gameController.tileContents.Oxygen;
                            tR = gameController.roomType.Oxygen;
                            break;
                        case gameController.jobTypes.Priest:
                            tC = gameController.tileContents.Habitat;
                            tR = gameController.roomType.Habitat;
                            break;
                        case gameController.jobTypes.Unemployed:
                            tC = gameController.tileContents.Habitat;
                            tR = gameController.roomType.Habitat;
                            break;
                    }
                    // A unit already on a tile of its job stays put.
                    if (a.currentTile.tileType == tC && a.currentTile.room.typeOfRoom == tR) {
                        continue;
                    }
                    // This lookup takes gameController from this same object, while the breeding
                    // search finds it by the GameController tag.
                    foreach (tileScript b in GetComponent<gameController>().allTiles) {

                        if (b.tileType == tC && b.room.typeOfRoom == tR) {
                            if (b.isOccupied == false) {
                                legitTiles.Add(b);
                            }
                        }

                    }
                    if (legitTiles.Count > 0) {
                        Debug.Log(a.unitName + " is moving");
                        int toMove = Random.Range(0, legitTiles.Count);
                        // The old tile is freed and the new one marked occupied before doMove, so
                        // later units in this loop cannot pick the same tile.
                        a.currentTile.isOccupied = false;
                        legitTiles[toMove].isOccupied = true;
                        a.doMove(legitTiles[toMove]);
                    }
                    else {
                        // The unit keeps its job and tile and is tried again next cycle.
                        Debug.Log(a.unitName + " cannot move because no free slots");
                    }
                }
            }
        }
        // Saves this cycle's results. Units hired or demoted, and those taken into a breeding
        // pair, are reflected here.
        this.curFarmer = curFarmer.Count;
        this.curHydropologists = curHydropologists.Count;
        this.curPriests = curPriests.Count;
        this.curScientists = curScientists.Count;
        this.curUnemployed = curUnemployed.Count;
        // Targets are reset to the reached counts, so any target that was not met, for lack of
        // unemployed units, is dropped rather than carried into the next cycle.
        Farmer = curFarmer.Count;
        Hydropologists = curHydropologists.Count;
        Priests = curPriests.Count;
        Scientists = curScientists.Count;
        Unemployed = curUnemployed.Count;
        // Refreshed from the list each cycle, children included.
        totalNumberOfCitizens = listOfUnits.Count;
    }

    // Update is called once per frame
    void Update() {

    }
}
