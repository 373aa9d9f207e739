/*
 * Brings two units to one tile and, once neither is moving, makes a child unit there. setInfo must
 * run before the next frame, because Update reads the units it stores. Update looks up
 * unitController and gameController on its own GameObject, so this component belongs on the
 * controller object. After the birth it resets both parents and destroys itself, so each pair
 * gives one child.
 */
using UnityEngine;

public class breedingPair : MonoBehaviour
{
    private unitScript unitOne;
    private unitScript unitTwo;
    private tileScript toHabitat;

    public void setInfo(unitScript one, unitScript two, tileScript tile)
    {
        unitOne = one;
        unitTwo = two;
        toHabitat = tile;
        tile.isOccupied = true;
        one.doMove(tile);
        two.doMove(tile);
    }

    void Update()
    {
        if (unitOne.moving || unitTwo.moving)
        {
            return;
        }
        unitController uc = GetComponent<unitController>();
        GameObject child = new GameObject("Citizen " + (uc.listOfUnits.Count + 1));
        child.tag = "Unit";
        child.transform.position = toHabitat.transform.position;
        GameObject model = GameObject.Instantiate(GetComponent<gameController>().childModel);
        model.transform.parent = child.transform;
        model.transform.localPosition = new Vector3(0, 0, 0);
        unitScript u = child.AddComponent<unitScript>();
        u.isChild = true;
        u.currentJob = gameController.jobTypes.Unemployed;
        u.unitName = child.name;
        uc.listOfUnits.Add(u);

        unitOne.sexTimer = unitOne.sexDelay;
        unitTwo.sexTimer = unitTwo.sexDelay;
        unitOne.currentJob = gameController.jobTypes.Unemployed;
        unitTwo.currentJob = gameController.jobTypes.Unemployed;
        Debug.Log(unitOne.unitName + " and " + unitTwo.unitName + " had a child, " + u.unitName);
        Destroy(this);
    }
}
