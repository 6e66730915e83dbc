/*
 * Checks stage generation, the grid path search, locking a room while it is fought, the floor
 * tilemap and the spawner's gate. The stage test seeds Random with 3 through H.Start, so its room
 * count and layout are fixed for that seed; any change to how many random numbers generation
 * draws, or in what order, can move them. Pathfinding is used directly, without a scene. The other
 * tests find door parts by child name (Door, DoorClosed, DoorOpened, Barrier, SpawnerGate), so
 * renaming those objects breaks them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

/// <summary>The dungeon, fighting a room, the floor and the spawner door.</summary>
public class DungeonTests
{
    [Fact]
    public void TheStageBuildsApartRoomsJoinedByCorridors()
    {
        H.Start("Stage", 3);
        // Seed 3 and 2.5 s of running give generation time to place the rooms and corridors before
        // anything is counted.
        H.Run(2.5f);
        Room[] rooms = H.All<Room>();
        Assert.Single(rooms, r => r.transform.Find("BossDoor"));
        // Exactly two rooms hold a reward child: a HealingShrine, a Chest or a CursedShrine.
        Assert.Equal(2, rooms.Count(r => r.transform.Find("HealingShrine") || r.transform.Find("Chest") || r.transform.Find("CursedShrine")));
        Assert.InRange(rooms.Length, 6, 7);
        // The distance used is the larger of the x and y gaps, so rooms at (0, 0) and (30, 45)
        // pass with 45, while (30, 35) fails with 35.
        foreach (Room a in rooms)
            foreach (Room b in rooms.Where(b => b != a))
                Assert.True(System.Math.Max(System.Math.Abs(a.transform.position.x - b.transform.position.x), System.Math.Abs(a.transform.position.y - b.transform.position.y)) >= 40);

        Tilemap corridors = H.Named("Corridors").GetComponent<Tilemap>(), walkable = H.Named("Walkable").GetComponent<Tilemap>();
        Assert.All(rooms, r => Assert.NotNull(walkable.GetTile(walkable.WorldToCell(r.transform.position))));
        // The null-conditional ?.name turns a missing corridor tile into null, so a room without a
        // corridor at its path point fails the equality check instead of throwing.
        Assert.All(rooms, r => Assert.Equal("CorridorRuleTile", corridors.GetTile(corridors.WorldToCell(r.readPathPoint()))?.name));
    }

    [Fact]
    public void ThePathSearchGoesRoundBlockedCellsOrGivesNull()
    {
        var pathfinding = new Pathfinding(5, 5);
        // Blocking x = 2 for y = 0..3 leaves (2, 4) as the only gap in that column.
        for (int y = 0; y < 4; y++) pathfinding.SetNodeNotWalkable(2, y);
        List<PathNode> path = pathfinding.FindPath(0, 0, 4, 0);
        // The only route goes up 4 cells, across 4 and down 4: 12 steps, or 13 nodes counting both
        // ends.
        Assert.Equal(13, path.Count);
        Assert.Equal((0, 0), (path[0].x, path[0].y));
        Assert.Equal((4, 0), (path[12].x, path[12].y));
        Assert.All(path, n => Assert.True(n.isWalkable));
        // Each step changes x or y by exactly one, so the path never moves diagonally.
        for (int i = 1; i < path.Count; i++) Assert.Equal(1, System.Math.Abs(path[i].x - path[i - 1].x) + System.Math.Abs(path[i].y - path[i - 1].y));
        pathfinding.SetNodeNotWalkable(2, 4);
        // With (2, 4) also blocked the two sides are cut apart, and FindPath returns null rather
        // than a partial path.
        Assert.Null(pathfinding.FindPath(0, 0, 4, 0));
    }

    [Fact]
    public void EnteringARoomClosesItUntilEveryEnemyIsDefeated()
    {
        H.Start("Tutorial");
        // The Pillar item is what makes the cleared room show a PillarDisplay at its centre.
        H.Give("Pillar");
        Transform room = H.Spawn(Prefabs.TurretRoom, 100, 100).transform;
        Transform door = room.Find("Door");
        H.Run(0.05f);
        H.PlaceAt(H.Player, 100, 100);
        H.Run(0.1f);
        Assert.True(door.Find("DoorClosed").gameObject.activeSelf);
        Assert.False(door.Find("DoorOpened").gameObject.activeSelf);
        Assert.Equal("Door", door.gameObject.tag);
        // Entering the room starts one turret at once; after three seconds there are two or three,
        // each standing on one of the room's spawn points.
        Assert.Single(H.All<Turret>());
        H.Run(3);
        EnemyHealth[] enemies = H.All<Turret>().Select(t => t.GetComponent<EnemyHealth>()).ToArray();
        Assert.InRange(enemies.Length, 2, 3);
        Assert.All(enemies, e => Assert.Contains(e.transform.position, room.GetComponent<Room>().spawnPoints.Select(p => p.position)));
        // Any turret past the first two is killed at once, so exactly two are left whatever the
        // spawn count was.
        foreach (EnemyHealth enemy in enemies.Skip(2)) enemy.TakeDamage(100);
        int defeats = 0;
        enemies[1].OnDefeated += () => defeats++;
        enemies[1].TakeDamage(5);
        H.PlaceAt(enemies[1].gameObject, 100, 120);
        // Two explosions overlap on one weakened turret, and defeats must still be 1, so a turret
        // is not counted as defeated twice.
        H.Spawn(Prefabs.Explosion, 100, 120);
        H.Spawn(Prefabs.Explosion, 100, 120);
        H.Run(0.1f);
        Assert.Equal(1, defeats);
        // The door stays shut while enemies[0] is alive.
        Assert.True(door.Find("DoorClosed").gameObject.activeSelf);
        enemies[0].TakeDamage(100);
        H.Run(0.1f);
        Assert.False(door.Find("DoorClosed").gameObject.activeSelf);
        Assert.False(room.Find("Barrier").gameObject.activeSelf);
        // The last kill opens the door, hides the barrier and drops a Key pickup.
        Assert.Equal("Key", H.Get<ItemPickup>().item.itemName);
        Assert.Equal(room.position, H.Get<PillarDisplay>().transform.position);
    }

    [Fact]
    public void TheFloorIsPaintedBetweenTheCornerMarkers()
    {
        H.Start("Tutorial");
        Tilemap floor = H.Named("Floor").GetComponent<Tilemap>();
        BoundsInt bounds = floor.cellBounds;
        // xMax and yMax are exclusive, so the floor covers x from -15 to 14 and y from -5 to 24: a
        // 30 by 30 block.
        Assert.Equal((-15, -5, 15, 25), (bounds.x, bounds.y, bounds.xMax, bounds.yMax));
        Assert.All(floor.GetTilesBlock(bounds), tile => Assert.Equal("FloorTile", tile.name));
    }

    [Fact]
    public void TheSpawnerOpensItsDoorWhenItsEnemiesAreGone()
    {
        H.Start("Tutorial");
        GameObject gate = H.Named("SpawnerGate");
        H.Run(1.5f);
        // The spawner has made two enemies by 1.5 s and three by 2.5 s.
        Assert.Equal(2, H.All<Enemy>().Length);
        H.Run(1);
        Enemy[] enemies = H.All<Enemy>();
        Assert.Equal(3, enemies.Length);
        // Two of the three enemies are killed first; the gate must stay shut until the last one,
        // enemies[0], dies.
        foreach (Enemy enemy in enemies.Skip(1)) enemy.GetComponent<EnemyHealth>().TakeDamage(5);
        H.Run(0.1f);
        Assert.False(H.Triggered(gate, "Open"));
        enemies[0].GetComponent<EnemyHealth>().TakeDamage(5);
        H.Run(0.1f);
        Assert.True(H.Triggered(gate, "Open"));

        // A second spawner is built at run time as the child of an object with an Animator. The
        // expected Open trigger on that parent shows the spawner signals its parent's Animator
        // when its single Dummy enemy dies.
        GameObject otherGate = new GameObject("OtherGate");
        otherGate.AddComponent<Animator>();
        EnemySpawner other = new GameObject("OtherSpawner").AddComponent<EnemySpawner>();
        other.transform.parent = otherGate.transform;
        other.enemyPrefab = Prefabs.Dummy;
        other.numberOfEnemies = 1;
        H.Run(0.1f);
        H.Get<Enemy>().GetComponent<EnemyHealth>().TakeDamage(5);
        H.Run(0.1f);
        Assert.True(H.Triggered(otherGate, "Open"));
    }
}
