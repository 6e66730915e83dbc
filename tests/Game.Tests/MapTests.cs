/*
 * Covers the map camera toggle, placing a map marker and the pointer that follows it, pillar
 * teleport icons, the player's spawn in the Stage scene, a self-hiding object and the room radius
 * getters. Mouse positions go through H.Mouse, which turns a world point into screen pixels from
 * the main camera's orthographic size and position, and keys go through H.Tap. Host.Showing and
 * Host.Click reach the map's UI icons.
 */
using UnityEngine;
using Xunit;

/// <summary>The map and its marker, pillars, the player's spawn and the small parts.</summary>
public class MapTests
{
    [Fact]
    public void TheMapSwapsCamerasAndAClickPlacesTheMarkerThePointerFollows()
    {
        H.Start("Tutorial");
        Camera main = H.Named("Main Camera").GetComponent<Camera>(), map = H.Named("Map").GetComponent<Camera>();
        // Pressing M swaps the cameras, and no marker exists until the first click.
        H.Tap(KeyCode.M);
        Assert.False(main.enabled);
        Assert.True(map.enabled);
        Assert.Null(H.Named("Map").GetComponent<Marker>().GetCurrentMarker());
        H.Mouse(-40, 0);
        H.Tap(KeyCode.Mouse0);
        H.Mouse(50, 0);
        // Two clicks, at x = -40 and then at x = 50, leave a single marker at 50, so a new click
        // replaces the old marker.
        H.Tap(KeyCode.Mouse0);
        GameObject marker = H.Named("Map").GetComponent<Marker>().GetCurrentMarker();
        Assert.Equal(50, marker.transform.position.x, 0.5f);
        Assert.Single(H.All<SpriteRenderer>(), r => r.name == "Marker(Clone)");
        Transform pointer = H.Player.transform.Find("Pointer");
        // The pointer turns its up vector toward the marker on the right, while the icon under it
        // keeps pointing up.
        Assert.Equal(Vector3.right, pointer.up);
        Assert.Equal(Vector3.up, pointer.Find("PointerIcon").up);

        H.Tap(KeyCode.M);
        Assert.True(main.enabled);
        H.Mouse(3, 4);
        H.Run(0.05f);
        // Back in the main view, the Cursor object sits on the mouse's world point and the system
        // cursor is hidden.
        Assert.Equal(new Vector3(3, 4, 0), H.Named("Cursor").transform.position);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void APillarsMapIconTeleportsThePlayerOnce()
    {
        H.Start("Tutorial");
        GameObject pillar = H.Spawn(Prefabs.Pillar, 20, 20);
        H.Run(0.1f);
        // A pillar's icon shows only while the map is open.
        Assert.Empty(Host.Showing<MapImageHandle>());
        H.Tap(KeyCode.M);
        Assert.Equal(new Vector3(20, 20, 0), Host.Showing<MapImageHandle>()[0].transform.position);
        Host.Click("1");
        H.Run(0.1f);
        // Clicking the icon teleports the player onto the pillar and switches back to the main
        // camera.
        Assert.Equal(new Vector3(20, 20, 0), H.Player.transform.position);
        Assert.True(H.Get<MapToggle>().isMainOn());
        Assert.Equal("UsedPillar", pillar.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite.name);
        H.Tap(KeyCode.M);
        // The pillar now shows UsedPillar, and its icon no longer shows on the next map opening,
        // so it can be used once.
        Assert.Empty(Host.Showing<MapImageHandle>());
    }

    [Fact]
    public void OnePlayerIsMadeAtTheSpawnPoint()
    {
        H.Start("Stage");
        H.Run(0.5f);
        Assert.Single(H.All<PlayerHealth>());
        // The Stage scene makes exactly one player, placed at the PlayerSpawn object.
        Assert.Equal(H.Named("PlayerSpawn").transform.position, H.Player.transform.position);
    }

    [Fact]
    public void DeactivateHidesItsObjectAndTheRadiiAreReturned()
    {
        H.Start("Tutorial");
        GameObject cactus = H.Spawn(Prefabs.Cactus, 30, 0);
        H.Run(1.9f);
        // The cactus is still active at 1.9 s and inactive by 2.1 s, so it hides itself about two
        // seconds after spawning.
        Assert.True(cactus.activeSelf);
        H.Run(0.2f);
        Assert.False(cactus.activeSelf);
        // The radii are read from the prefab itself, without instantiating it.
        Assert.Equal(25, Prefabs.TurretRoom.GetComponent<RoomRadius>().GetRoomRadius());
        Assert.Equal(30, Prefabs.TurretRoom.GetComponent<Room>().getRadius());
    }
}
