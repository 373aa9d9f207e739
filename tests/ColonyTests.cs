/*
 * Builds small scenes on the UnityEngine classes and checks census, staffing, movement,
 * pathfinding, breeding and growing up. xUnit makes a new instance per test, and the constructor
 * empties the scene and resets Messenger's static listener table by reflection. Each test builds
 * rooms, tiles and units before Begin, since gameController gathers tiles when it is added, then
 * advances half-second frames, ten to a cycle. Parallel runs are off because the scene, the
 * listener table and Console output are shared statics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ColonyTests
{
    /// <summary>
    /// Debug.Log writes to Console, which the constructor points here so that log text can be
    /// asserted.
    /// </summary>
    private StringWriter log = new StringWriter();
    private gameController gc;
    private unitController uc;

    public ColonyTests()
    {
        Engine.Clear();
        typeof(Messenger<float>).GetField("eventTable", BindingFlags.NonPublic | BindingFlags.Static)
            .SetValue(null, new Dictionary<string, Action<float>>());
        Console.SetOut(log);
    }

    // Scene helpers: rooms, tiles and units first, then the GameController object, as a scene holds them.
    private static roomScript Room(gameController.roomType type)
    {
        roomScript room = new GameObject(type.ToString()).AddComponent<roomScript>();
        room.typeOfRoom = type;
        return room;
    }

    private static tileScript Tile(roomScript room, gameController.tileContents contents, int x, int y)
    {
        GameObject g = new GameObject("tile " + x + "," + y);
        g.tag = "Tile";
        g.transform.position = new Vector3(x, y, 0);
        tileScript tile = g.AddComponent<tileScript>();
        tile.room = room;
        tile.tileType = contents;
        return tile;
    }

    /// <summary>
    /// Each unit gets an empty first child object where its model sits; the growing-up test reads
    /// that child's name.
    /// </summary>
    private static unitScript Unit(gameController.jobTypes job, int x, int y, bool isChild = false)
    {
        GameObject g = new GameObject("unit");
        g.tag = "Unit";
        g.transform.position = new Vector3(x, y, 0);
        new GameObject("Child").transform.parent = g.transform;
        unitScript unit = g.AddComponent<unitScript>();
        unit.unitName = "unit at " + x + "," + y;
        unit.currentJob = job;
        unit.isChild = isChild;
        return unit;
    }

    /// <summary>
    /// gameController goes first so that its Awake fills allTiles; the zero-time frame then runs
    /// every Start without a cycle passing.
    /// </summary>
    private void Begin()
    {
        GameObject g = new GameObject("GameController");
        g.tag = "GameController";
        gc = g.AddComponent<gameController>();
        gc.adultModel = new GameObject("Adult");
        gc.childModel = new GameObject("Child");
        g.AddComponent<helpFunctions>();
        uc = g.AddComponent<unitController>();
        Engine.Frame(0);
    }

    // With the default cycleTime of 5, every tenth frame is a cycle.
    private static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Frame(0.5f);
        }
    }

    /// <summary>
    /// Tiles run from (0,0) to (count-1,0) in one room, so each tile is a neighbour of the next.
    /// </summary>
    private tileScript[] Habitat(int count)
    {
        roomScript room = Room(gameController.roomType.Habitat);
        tileScript[] tiles = new tileScript[count];
        for (int x = 0; x < count; x++)
        {
            tiles[x] = Tile(room, gameController.tileContents.Habitat, x, 0);
        }
        return tiles;
    }

    /// <summary>
    /// Two farmers, one unemployed, one priest and one MakingTheSex unit make five citizens in all,
    /// and each job field matches its cur twin from the first frame.
    /// </summary>
    [Fact]
    public void CensusAtStartCountsEachJobAndAllCitizens()
    {
        Habitat(1);
        Unit(gameController.jobTypes.Farmer, 0, 0);
        Unit(gameController.jobTypes.Farmer, 0, 0);
        Unit(gameController.jobTypes.Unemployed, 0, 0);
        Unit(gameController.jobTypes.Priest, 0, 0);
        Unit(gameController.jobTypes.MakingTheSex, 0, 0);
        Begin();

        Assert.Equal(new[] { 2, 2, 1, 1, 1, 1, 0, 0 }, new[] { uc.Farmer, uc.curFarmer, uc.Unemployed, uc.curUnemployed,
            uc.Priests, uc.curPriests, uc.Hydropologists + uc.Scientists, uc.curHydropologists + uc.curScientists });
        Assert.Equal(5, uc.totalNumberOfCitizens);
    }

    /// <summary>
    /// Asking for 6 farmers with 2 farmers and 3 unemployed adults can fill only 3 more places, so
    /// after one cycle both Farmer and curFarmer read 5; the child is not hired.
    /// </summary>
    [Fact]
    public void StaffingHiresOnlyFromTheUnemployedAndLeavesChildrenOut()
    {
        Habitat(1);
        for (int i = 0; i < 2; i++) Unit(gameController.jobTypes.Farmer, 0, 0);
        for (int i = 0; i < 3; i++) Unit(gameController.jobTypes.Unemployed, 0, 0);
        unitScript child = Unit(gameController.jobTypes.Unemployed, 0, 0, true);
        Begin();
        uc.Farmer = 6;
        Frames(10);

        Assert.Equal(5, uc.Farmer);
        Assert.Equal(5, uc.curFarmer);
        Assert.Equal(0, uc.Unemployed);
        Assert.Equal(gameController.jobTypes.Unemployed, child.currentJob);
    }

    /// <summary>
    /// With a child farmer also present, the expected counts after one cycle are no farmers, one
    /// priest and no unemployed, the adult farmer having become the priest.
    /// </summary>
    [Fact]
    public void StaffingReleasedFarmerCanBecomePriestInTheSameCycle()
    {
        Habitat(1);
        unitScript farmer = Unit(gameController.jobTypes.Farmer, 0, 0);
        Unit(gameController.jobTypes.Farmer, 0, 0, true);
        Begin();
        uc.Farmer = 0;
        uc.Priests = 1;
        Frames(10);

        Assert.Equal(gameController.jobTypes.Priest, farmer.currentJob);
        Assert.Equal(new[] { 0, 1, 0 }, new[] { uc.curFarmer, uc.curPriests, uc.curUnemployed });
    }

    /// <summary>
    /// An unheard message throws only under REQUIRE_LISTENER; the second call must return quietly.
    /// </summary>
    [Fact]
    public void MessengerModes()
    {
        Assert.Throws<InvalidOperationException>(() => Messenger<float>.Broadcast("nobody", 1, MessengerMode.REQUIRE_LISTENER));
        Messenger<float>.Broadcast("nobody", 1, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    /// <summary>
    /// Every Habitat tile is taken, and the only job tile is a HydroPonics one at (3,0). The farmer
    /// should walk there, while the scientist has no tile of its job and should log that.
    /// </summary>
    [Fact]
    public void UnitsWalkToAFreeTileOfTheirJob()
    {
        tileScript[] home = Habitat(3);
        tileScript field = Tile(Room(gameController.roomType.HydroPonics), gameController.tileContents.HydroPonics, 3, 0);
        home[0].isOccupied = home[1].isOccupied = home[2].isOccupied = true;
        unitScript stuck = Unit(gameController.jobTypes.Scientist, 1, 0);
        unitScript idle = Unit(gameController.jobTypes.Unemployed, 2, 0);
        unitScript farmer = Unit(gameController.jobTypes.Farmer, 0, 0);
        Begin();
        Frames(10);

        // The start tile is freed and the target claimed as soon as the move begins.
        Assert.True(farmer.moving);
        Assert.False(home[0].isOccupied);
        Assert.True(field.isOccupied);
        Assert.False(stuck.moving);
        Assert.Contains(stuck.unitName + " cannot move because no free slots", log.ToString());

        // At moveScript's default speed of 2, a half-second frame covers one unit, so the three
        // units to (3,0) fit in these nine frames.
        Frames(9);
        Assert.False(farmer.moving);
        Assert.Same(field, farmer.currentTile);
        Assert.Equal(0, Vector3.Distance(farmer.transform.position, field.transform.position));

        // home[0] is free now, but at the next cycle a unit already on a tile of its job stays put.
        Frames(1);
        Assert.False(idle.moving);
        Assert.False(home[0].isOccupied);
    }

    /// <summary>
    /// On a 3 by 3 grid, (0,0) to (2,1) is three steps, so four tiles with both ends included. A
    /// path to the unit's own tile holds one tile, and the unlinked tile at (9,9) gives no path.
    /// </summary>
    [Fact]
    public void GeneratePathToKeepsTheShortestRoute()
    {
        roomScript room = Room(gameController.roomType.Habitat);
        tileScript[,] grid = new tileScript[3, 3];
        for (int x = 0; x < 3; x++)
            for (int y = 0; y < 3; y++)
                grid[x, y] = Tile(room, gameController.tileContents.Habitat, x, y);
        tileScript island = Tile(room, gameController.tileContents.Habitat, 9, 9);
        unitScript unit = Unit(gameController.jobTypes.Unemployed, 0, 0);
        Begin();
        FieldInfo path = typeof(unitScript).GetField("path", BindingFlags.NonPublic | BindingFlags.Instance);

        unit.GeneratePathTo(grid[2, 1]);
        List<tileScript> route = (List<tileScript>)path.GetValue(unit);
        Assert.Equal(4, route.Count);
        Assert.Same(grid[0, 0], route[0]);
        Assert.Same(grid[2, 1], route[3]);
        for (int i = 1; i < route.Count; i++)
            Assert.Contains(route[i], route[i - 1].neighbours);

        unit.GeneratePathTo(grid[0, 0]);
        Assert.Single((List<tileScript>)path.GetValue(unit));

        unit.GeneratePathTo(island);
        Assert.Null(path.GetValue(unit));
    }

    // Two unemployed adults in a Habitat room, and a free Private tile in that room or in another
    // Habitat room; then one cycle.
    private tileScript Couple(bool bedInTheirRoom)
    {
        roomScript home = Habitat(2)[0].room;
        // The bed at (2,0) neighbours the tile at (1,0) either way, so only its room differs
        // between the two tests.
        tileScript bed = Tile(bedInTheirRoom ? home : Room(gameController.roomType.Habitat), gameController.tileContents.Private, 2, 0);
        Unit(gameController.jobTypes.Unemployed, 0, 0);
        Unit(gameController.jobTypes.Unemployed, 1, 0);
        Begin();
        Frames(10);
        return bed;
    }

    /// <summary>
    /// One cycle pairs both adults; within nine more frames they reach the bed, two steps and one
    /// step away, and the child appears.
    /// </summary>
    [Fact]
    public void BreedingPairHasAChildOnTheFreePrivateTile()
    {
        tileScript bed = Couple(true);
        unitScript one = uc.listOfUnits[0], two = uc.listOfUnits[1];
        Assert.Equal(gameController.jobTypes.MakingTheSex, one.currentJob);
        Assert.Equal(gameController.jobTypes.MakingTheSex, two.currentJob);

        Frames(9);
        Assert.Equal(3, uc.listOfUnits.Count);
        unitScript child = uc.listOfUnits[2];
        Assert.True(child.isChild);
        Assert.Same(bed, child.currentTile);
        foreach (unitScript parent in new[] { one, two })
        {
            Assert.Equal(gameController.jobTypes.Unemployed, parent.currentJob);
            Assert.Equal(parent.sexDelay, parent.sexTimer);
        }
        // The headcount includes the child only after the next cycle's frame.
        Frames(1);
        Assert.Equal(3, uc.totalNumberOfCitizens);
    }

    /// <summary>
    /// The same layout with the bed in another Habitat room leaves both adults Unemployed after one
    /// cycle.
    /// </summary>
    [Fact]
    public void NobodyPairsWithoutAFreePrivateTileInTheirRoom()
    {
        Couple(false);

        Assert.Equal(gameController.jobTypes.Unemployed, uc.listOfUnits[0].currentJob);
        Assert.Equal(gameController.jobTypes.Unemployed, uc.listOfUnits[1].currentJob);
    }

    [Fact]
    public void ChildGrowsUpOnItsThirtyFirstCycle()
    {
        Habitat(2);
        unitScript child = Unit(gameController.jobTypes.Unemployed, 0, 0, true);
        // One cycle adds 1 to age and takes 1 from sexTimer, so 3 becomes 2.
        child.sexTimer = 3;
        Begin();
        Frames(10);
        Assert.Equal(1, child.age);
        Assert.Equal(2, child.sexTimer);

        // Frames of 10, 290 and 10 end cycles 1, 30 and 31: the unit is still a child after 30
        // cycles and an adult after 31.
        Frames(290);
        Assert.True(child.isChild);
        Frames(10);
        Assert.False(child.isChild);
        // Instantiate names a copy of the Adult model Adult(Clone), so the first child object
        // shows the swapped model.
        Assert.Equal("Adult(Clone)", child.transform.GetChild(0).gameObject.name);
    }
}
