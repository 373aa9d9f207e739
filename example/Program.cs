// Plays the engine's part, as a Unity scene and its inspector would: builds a small colony,
// sets the staffing requests given as Name=value (Farmer=2 Priests=1), runs 40 cycles and
// prints the headcounts.
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Tiles point at their room through tileScript.room, so one Habitat room holds both the six
    /// Habitat tiles and the two Private ones.
    /// </summary>
    static roomScript Room(gameController.roomType type)
    {
        roomScript room = new GameObject(type + " room").AddComponent<roomScript>();
        room.typeOfRoom = type;
        return room;
    }

    /// <summary>
    /// Makes one Tile-tagged tile per x from from to to inclusive, all on row y; gameController
    /// finds tiles by that tag.
    /// </summary>
    static void Tiles(roomScript room, gameController.tileContents contents, int y, int from, int to)
    {
        for (int x = from; x <= to; x++)
        {
            GameObject g = new GameObject(room.gameObject.name + " tile " + x);
            g.tag = "Tile";
            g.transform.position = new Vector3(x, y, 0);
            tileScript tile = g.AddComponent<tileScript>();
            tile.room = room;
            tile.tileType = contents;
        }
    }

    /// <summary>
    /// With x from 0 to 5 each unit occupies a Habitat tile, Flo the last one at (5,0), which
    /// leaves the Private tiles at x 6 and 7 free.
    /// </summary>
    static void Unit(string unitName, int x, GameObject model, bool isChild)
    {
        GameObject g = new GameObject(unitName);
        g.tag = "Unit";
        g.transform.position = new Vector3(x, 0, 0);
        GameObject.Instantiate(model).transform.parent = g.transform;
        // The Habitat tiles were made first, so tile x stands at (x, 0).
        GameObject.FindGameObjectsWithTag("Tile")[x].GetComponent<tileScript>().isOccupied = true;
        unitScript unit = g.AddComponent<unitScript>();
        unit.unitName = unitName;
        unit.isChild = isChild;
    }

    /// <summary>
    /// Tiles must exist before the GameController object, since gameController.Awake, run inside
    /// AddComponent, collects them.
    /// </summary>
    public static void Main(string[] args)
    {
        roomScript habitat = Room(gameController.roomType.Habitat);
        Tiles(habitat, gameController.tileContents.Habitat, 0, 0, 5);
        Tiles(habitat, gameController.tileContents.Private, 0, 6, 7);
        Tiles(Room(gameController.roomType.HydroPonics), gameController.tileContents.HydroPonics, 1, 0, 2);
        Tiles(Room(gameController.roomType.ScienceLab), gameController.tileContents.Water, 2, 0, 2);
        Tiles(Room(gameController.roomType.Oxygen), gameController.tileContents.Oxygen, 3, 0, 2);

        GameObject adultModel = new GameObject("Adult");
        GameObject childModel = new GameObject("Child");
        string[] names = { "Ada", "Bo", "Cy", "Di", "Ed" };
        for (int i = 0; i < names.Length; i++)
        {
            Unit(names[i], i, adultModel, false);
        }
        Unit("Flo", 5, childModel, true);

        GameObject controller = new GameObject("GameController");
        // moveScript looks up helpFunctions through this tag.
        controller.tag = "GameController";
        gameController gc = controller.AddComponent<gameController>();
        gc.adultModel = adultModel;
        gc.childModel = childModel;
        controller.AddComponent<helpFunctions>();
        unitController uc = controller.AddComponent<unitController>();
        // A zero-length first frame runs every Start, and no cycle time passes.
        Engine.Frame(0);

        // Requests like Farmer=2 set the unitController field of that exact name, overwriting the
        // starting headcounts the first frame put there; an unknown name makes GetField give null
        // and SetValue throw.
        foreach (string arg in args)
        {
            string[] pair = arg.Split('=');
            typeof(unitController).GetField(pair[0]).SetValue(uc, int.Parse(pair[1]));
        }
        // t steps from 0 to 199.5 by exact halves: 400 frames, every tenth ending a cycle of 5
        // seconds, so 40 cycles.
        for (float t = 0; t < 40 * gc.cycleTime; t += 0.5f)
        {
            Engine.Frame(0.5f);
        }

        Debug.Log("Farmer " + uc.Farmer + ", Hydropologists " + uc.Hydropologists + ", Scientists " + uc.Scientists
            + ", Priests " + uc.Priests + ", Unemployed " + uc.Unemployed + ", totalNumberOfCitizens " + uc.totalNumberOfCitizens);
    }
}
