/*
 * Generates a level layout at startup. Room prefabs are spawned at random positions, and each is
 * pushed away from the rooms already placed. When showPaths is set, a pathfinding grid is built
 * over the area the rooms span and corridors of rule tiles are carved between them. Two coroutines
 * start together and share the grid through pathFinding, GridXSize, GridYSize and the two offsets.
 * PopulateWalkableTileMap fills these after 0.05 s, and GeneratePathASync reads them only after
 * 0.2 s, so path drawing depends on that delay order. roomCount numbers rooms across every spawn
 * call.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using System.Collections;
using System.Collections.Generic;

public class RoomMovement : MonoBehaviour
{
    public float moveDistance = 1f;
    /// <summary>
    /// Half-widths of the spawn area: rooms start anywhere from -randDistanceX to randDistanceX in
    /// x, and likewise in y, around the world origin.
    /// </summary>
    public float randDistanceX = 100f;
    public float randDistanceY = 100f;

    /// <summary>
    /// Tilemap that receives the corridor rule tiles; CheckForObstacles also uses it to turn cells
    /// into world points.
    /// </summary>
    public Tilemap tileMap;
    /// <summary>
    /// Layers that CheckForObstacles treats as blocking, in addition to room triggers.
    /// </summary>
    public LayerMask obstacleLayer;

    public RuleTile ruleTile;

    /// <summary>
    /// Tilemap whose cells define the pathfinding grid; its marker tiles set the grid's bounds and
    /// show blocked cells.
    /// </summary>
    public Tilemap walkableTileMap;
    public TileBase tile;

    /// <summary>
    /// Inclusive range for how many distinct prefabs from randomRooms are spawned, capped at that
    /// array's length.
    /// </summary>
    public int minRandomRooms = 1;
    public int maxRandomRooms = 3;

    public bool showPaths = true;

    /// <summary>
    /// Created by PopulateWalkableTileMap and null until that coroutine has reached its sizing
    /// step.
    /// </summary>
    private Pathfinding pathFinding;

    public GameObject[] alwaysAppearRooms;
    public GameObject[] optionalRooms;
    public GameObject[] randomRooms;
    public GameObject[] bossRooms;

    /// <summary>
    /// Counts rooms placed so far; MoveRoomsIfOverlap uses it to name each room by spawn order.
    /// </summary>
    private int roomCount = 0;

    /// <summary>
    /// Width and height of the pathfinding grid in cells.
    /// </summary>
    private int GridXSize;
    private int GridYSize;

    /// <summary>
    /// Added to a tilemap cell coordinate to get a grid index, and subtracted to go back.
    /// </summary>
    private int offsetXGrid;
    private int offsetYGrid;


    private void Start() {

        // The boss room is spawned first, so it is allRooms[0], which GeneratePathASync uses as
        // the path start. Each later room is pushed away from every room spawned before it.
        List<GameObject> allRooms = new List<GameObject>();
        allRooms.AddRange(InstantiateSingleRoom(bossRooms));
        allRooms.AddRange(InstantiateRooms(alwaysAppearRooms));
        // Half of the optional prefabs, rounded up, are picked without repeats.
        allRooms.AddRange(InstantiateRandomPercentageOfRooms(optionalRooms, 0.5f));
        allRooms.AddRange(InstantiateRandomNumberOfRooms(randomRooms, minRandomRooms, maxRandomRooms));

        

        // Both coroutines start in the same frame; only their different delays ensure the grid
        // exists before any path is drawn.
        if (showPaths) {    
            StartCoroutine(PopulateWalkableTileMap(allRooms));

            StartCoroutine(GeneratePathASync(allRooms));
        }


    }


    /// <summary>
    /// Builds the pathfinding grid. It finds a box around every room's first two corners and marks
    /// the box's four corners on walkableTileMap so the tilemap's cellBounds spans it. It then
    /// sizes the grid from those bounds and marks each cell with an obstacle as unwalkable.
    /// </summary>
    public IEnumerator PopulateWalkableTileMap(List<GameObject> allRooms){
        yield return new WaitForSeconds(0.05f);

        // Calculate the top left and bottom right points of the walkable area
        int topleftX = 0;
        // The extremes start at 0 rather than at a room corner, so the box always contains the
        // world origin. The topleft values hold the smallest x and largest y; the bottomright
        // values hold the largest x and smallest y.
        int topleftY = 0;
        int bottomrightX = 0;
        int bottomrightY = 0;

        foreach(GameObject room in allRooms){
            Vector3[] Corners = room.GetComponent<Room>().getRoomCorners();
            if(Corners[0].x < topleftX){
                // The casts truncate toward zero, so a corner at x = -12.7 gives -12 and one at
                // 12.7 gives 12.
                topleftX = (int)Corners[0].x;
            }
            if(Corners[0].y > topleftY){
                topleftY = (int)Corners[0].y;
            }
            if(Corners[1].x < topleftX){
                topleftX = (int)Corners[1].x;
            }
            if(Corners[1].y > topleftY){
                topleftY = (int)Corners[1].y;
            }
            if(Corners[0].x > bottomrightX){
                bottomrightX = (int)Corners[0].x;
            }
            if(Corners[0].y < bottomrightY){
                bottomrightY = (int)Corners[0].y;
            }
            if(Corners[1].x > bottomrightX){
                bottomrightX = (int)Corners[1].x;
            }
            if(Corners[1].y < bottomrightY){
                bottomrightY = (int)Corners[1].y;
            }
        }

        Vector3 TopleftPoint = new Vector3(topleftX, topleftY, 0);
        Vector3 BottomrightPoint = new Vector3(bottomrightX, bottomrightY, 0);

        Debug.Log("Top Left: " + TopleftPoint.x + " " + TopleftPoint.y);
        Debug.Log("Bottom Right: " + BottomrightPoint.x + " " + BottomrightPoint.y);

        // Outlines the box in the Scene view for 100 seconds.
        Debug.DrawLine(TopleftPoint, new Vector3(BottomrightPoint.x, TopleftPoint.y, 0), Color.red, 100f);
        Debug.DrawLine(TopleftPoint, new Vector3(TopleftPoint.x, BottomrightPoint.y, 0), Color.red, 100f);
        Debug.DrawLine(new Vector3(BottomrightPoint.x, TopleftPoint.y, 0), BottomrightPoint, Color.red, 100f);
        Debug.DrawLine(new Vector3(TopleftPoint.x, BottomrightPoint.y, 0), BottomrightPoint, Color.red, 100f);
        

        // Convert the world points to grid points
        Vector3Int topLeftCell = walkableTileMap.WorldToCell(TopleftPoint);
        Vector3Int bottomRightCell = walkableTileMap.WorldToCell(BottomrightPoint);

        // Color the points of the walkable area
        walkableTileMap.SetTile(topLeftCell, tile);
        walkableTileMap.SetTile(new Vector3Int (bottomRightCell.x, topLeftCell.y, 0), tile);
        walkableTileMap.SetTile(new Vector3Int (topLeftCell.x, bottomRightCell.y, 0), tile);
        walkableTileMap.SetTile(bottomRightCell, tile);

        // Set the bounds of the walkable area
        BoundsInt bounds = walkableTileMap.cellBounds;

        Debug.Log("Bounds: " + bounds.x + " " + bounds.y + " " + bounds.xMax + " " + bounds.yMax);

        // Example: cellBounds x = -40 and xMax = 60 give a width of 100 cells and offsetXGrid 40,
        // so cell -40 is grid index 0 and cell 59 is index 99.
        GridXSize = bounds.xMax - bounds.x;
        GridYSize = bounds.yMax - bounds.y;

        offsetXGrid = -bounds.x; 
        offsetYGrid = -bounds.y;

        

        // The grid is sized only here, so every pathfinding call must come after this point.
        pathFinding = new Pathfinding(GridXSize, GridYSize);

        Debug.Log("Grid size: " + GridXSize + " " + GridYSize);
        Debug.Log("Offset: " + offsetXGrid + " " + offsetYGrid);

        Debug.Log("Path Grid size: " + pathFinding.GetGrid().GetWidth() + " " + pathFinding.GetGrid().GetHeight());

        // Mark unwalkable points
        for (int x = bounds.x; x < bounds.xMax; x++) {
            // Scans every cell in the bounds. A blocked cell gets a tile so it shows on
            // walkableTileMap, and it is marked unwalkable in the grid at its offset index.
            for (int y = bounds.y; y < bounds.yMax; y++) {
                Vector3Int cellPosition = new Vector3Int(x, y, (int)walkableTileMap.transform.position.y);

                if(CheckForObstacles(cellPosition)){
                    if(x + offsetXGrid >= 0 && y + offsetYGrid >= 0 && x + offsetXGrid < GridXSize && y + offsetYGrid < GridYSize){
                        walkableTileMap.SetTile(cellPosition, tile);
                        pathFinding.SetNodeNotWalkable(x + offsetXGrid, y + offsetYGrid);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Waits for the grid, then draws one path from the boss room to the last spawned room. It then
    /// orders all room path points into a nearest-neighbour chain starting at the boss room and
    /// draws a path between each consecutive pair, one every 0.2 seconds.
    /// </summary>
    private IEnumerator GeneratePathASync(List<GameObject> allRooms) {

        // Wait for a small delay to allow the rooms to be properly instantiated
        yield return new WaitForSeconds(0.2f);



        // Generate a path between rooms

        GameObject room1 = allRooms[0];
        // The last element is the last room from randomRooms, or from an earlier group when the
        // later groups are empty.
        GameObject room2 = allRooms[allRooms.Count - 1];

        Vector3 startPoint = room1.GetComponent<Room>().readPathPoint();
        Vector3 endPoint = room2.GetComponent<Room>().readPathPoint();

        DrawPathBetweenRooms(startPoint, endPoint);

        // Pushes transform changes to 2D physics so later overlap queries see current positions.
        Physics2D.SyncTransforms();


        // Generate a path between all rooms
        List<Vector3> AllPathPoints = new List<Vector3>();
        foreach(GameObject room in allRooms){
            AllPathPoints.Add(room.GetComponent<Room>().readPathPoint());
        }

        List<Vector3> orderedPathPoints = new List<Vector3>();

        //Order the path points using nearest neighbor algorithm
        if(AllPathPoints.Count > 0){

            // Start from the first point
            Vector3 currentPoint = AllPathPoints[0];
            orderedPathPoints.Add(currentPoint);
            AllPathPoints.RemoveAt(0);

            // Greedy order: from the current point, always go to the closest remaining one.
            // Example: points at x = 0, 10 and 3 are visited as 0, 3, 10.
            while(AllPathPoints.Count > 0){
                int nearestPointIndex = 0;
                float nearestDistance = Vector3.Distance(currentPoint, AllPathPoints[0]);

                for(int i = 1; i < AllPathPoints.Count; i++){
                    float distance = Vector3.Distance(currentPoint, AllPathPoints[i]);
                    // The strict comparison keeps the earliest index when distances tie.
                    if(distance < nearestDistance){
                        nearestDistance = distance;
                        nearestPointIndex = i;
                    }
                }
                currentPoint = AllPathPoints[nearestPointIndex];
                orderedPathPoints.Add(currentPoint);
                AllPathPoints.RemoveAt(nearestPointIndex);
            }

        }

        //Iterate through the path points and draw a path between each of them
        for(int i = 0; i < orderedPathPoints.Count-1; i++){
            // With n rooms, n - 1 paths are attempted; a pair that fails the checks in
            // DrawPathBetweenRooms is skipped with no retry.
            DrawPathBetweenRooms(orderedPathPoints[i], orderedPathPoints[i+1]);
            // Draws the paths one at a time so they appear progressively.
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Converts both world points to grid indices and skips the path if either point lies outside
    /// the grid, the points are farther apart than the length limit, or either sits on an
    /// unwalkable node. Otherwise it asks the pathfinder for a route and paints it onto tileMap.
    /// </summary>
    private void DrawPathBetweenRooms(Vector3 startPosition, Vector3 endPosition)
    {
        // Convert world coordinates to grid coordinates
        int startX = walkableTileMap.WorldToCell(startPosition).x + offsetXGrid;
        // Cell plus offset gives the grid index used by pathFinding.
        int startY = walkableTileMap.WorldToCell(startPosition).y + offsetYGrid;

        int endX = walkableTileMap.WorldToCell(endPosition).x + offsetXGrid;
        int endY = walkableTileMap.WorldToCell(endPosition).y + offsetYGrid;
        

        // check if coordinates are out of bounds
        if (startX < 0 || startY < 0 || endX < 0 || endY < 0 || startX >= GridXSize || startY >= GridYSize || endX >= GridXSize || endY >= GridYSize) {
            Debug.Log("Out of bounds");
            return;
        }

        // max path size is 40% of the grid size
        int maxPathSize = (int)((GridXSize + GridYSize) * 0.4f);

        // Example: a 120 by 80 grid gives a limit of 80. The limit is compared with the
        // straight-line world distance between the two points.
        Debug.Log("Max path size: " + maxPathSize);

        // check if distance is too far
        if (Vector3.Distance(startPosition, endPosition) > maxPathSize) {
            Debug.Log("Path too long" + Vector3.Distance(startPosition, endPosition) + " vs " + maxPathSize);
            return;
        }

        // Check for walkable status 
        if (!pathFinding.GetNode(startX, startY).isWalkable || !pathFinding.GetNode(endX, endY).isWalkable) {
            Debug.Log("Start or end not walkable");
            return;
        }

        // Generate path
        List<PathNode> path = pathFinding.FindPath(startX, startY, endX, endY);

        // A null result means the pathfinder returned no route, and nothing is painted.
        if (path == null) {
            return;    
        }
            

    
        // Each node paints a 2 by 2 block covering its cell and the cells above and to the right,
        // so corridors are two tiles wide. Subtracting the offsets turns grid indices back into
        // tilemap cells.
        for (int i = 0; i < path.Count; i++) {

            for(int xA = 0; xA <= 1; xA++) {
                for(int yA = 0; yA <= 1; yA++) {

                    Vector3Int position = new Vector3Int(path[i].x - offsetXGrid + xA, path[i].y - offsetYGrid + yA, 0);
                    tileMap.SetTile(position, ruleTile);
                }
            }
        }
        
    }



    /// <summary>
    /// Returns true when a collider tagged RoomTrigger lies within half a unit of the cell's world
    /// position. It also returns true when a 0.5 by 0.5 box, shifted by 2 units in x and y,
    /// overlaps a collider on obstacleLayer.
    /// </summary>
    public bool CheckForObstacles(Vector3Int cellPosition) {
        Vector3 worldPosition = tileMap.CellToWorld(cellPosition);
        float radius = 0.5f; // Tile size / 2

        foreach (Collider2D hit in Physics2D.OverlapCircleAll(worldPosition, radius)) {
            if (hit.CompareTag("RoomTrigger"))
            {
                return true;
            }
        }

        Vector3 center = worldPosition + new Vector3(2f, 2f, 0);
        Vector2 size = new Vector2(0.5f, 0.5f); 
        Collider2D collider = Physics2D.OverlapBox(center, size, 0f, obstacleLayer);

        if (!collider)
        {
            return false;
        }
        return true;
    }



    /// <summary>
    /// Spawns one copy of every prefab, in array order, each at a random position and then pushed
    /// clear of earlier rooms.
    /// </summary>
    private List<GameObject> InstantiateRooms(GameObject[] rooms)
    {
        List<GameObject> AllRooms = new List<GameObject>();
        foreach (GameObject room in rooms)
        {
            Vector3 randomPosition = GetRandomPosition();
            GameObject instantiatedRoom = Instantiate(room, randomPosition, Quaternion.identity);
            instantiatedRoom = MoveRoomsIfOverlap(instantiatedRoom);
            AllRooms.Add(instantiatedRoom);
        }
        return AllRooms;
    }


    private List<GameObject> InstantiateRandomPercentageOfRooms(GameObject[] rooms, float percentage)
    {
        List<GameObject> AllRooms = new List<GameObject>();
        // Example: 5 prefabs at 0.5 give CeilToInt(2.5) = 3 rooms.
        int numberOfRoomsToSpawn = Mathf.CeilToInt(rooms.Length * percentage);
        List<int> spawnedIndices = new List<int>();

        // Draws random indices until enough distinct ones are found; repeats are discarded, so
        // each prefab is spawned at most once.
        while (spawnedIndices.Count < numberOfRoomsToSpawn)
        {
            int randomIndex = Random.Range(0, rooms.Length);

            if (!spawnedIndices.Contains(randomIndex))
            {
                spawnedIndices.Add(randomIndex);
                Vector3 randomPosition = GetRandomPosition();
                GameObject instantiatedRoom = Instantiate(rooms[randomIndex], randomPosition, Quaternion.identity);
                instantiatedRoom = MoveRoomsIfOverlap(instantiatedRoom);
                AllRooms.Add(instantiatedRoom);
            }
        }
        return AllRooms;
    }


    private List<GameObject> InstantiateRandomNumberOfRooms(GameObject[] rooms, int min, int max)
    {
        List<GameObject> AllRooms = new List<GameObject>();
        // Random.Range with ints excludes its upper bound, hence max + 1. Example: min 1 and max 3
        // with 2 prefabs picks 1, 2 or 3, and the result is capped at 2.
        int randomCount = Mathf.Min(Random.Range(min, max + 1), rooms.Length);
        List<int> spawnedIndices = new List<int>();

        while (spawnedIndices.Count < randomCount)
        {
            int randomIndex = Random.Range(0, rooms.Length);

            if (!spawnedIndices.Contains(randomIndex))
            {
                spawnedIndices.Add(randomIndex);
                Vector3 randomPosition = GetRandomPosition();
                GameObject instantiatedRoom = Instantiate(rooms[randomIndex], randomPosition, Quaternion.identity);
                instantiatedRoom = MoveRoomsIfOverlap(instantiatedRoom);
                AllRooms.Add(instantiatedRoom);
            }
        }
        return AllRooms;
    }


    private List<GameObject> InstantiateSingleRoom(GameObject[] rooms)
    {
        List<GameObject> AllRooms = new List<GameObject>();
        // Picks one prefab at random and returns it in a one-item list so Start can add it like
        // the other groups.
        int randomIndex = Random.Range(0, rooms.Length);
        Vector3 randomPosition = GetRandomPosition();
        GameObject instantiatedRoom = Instantiate(rooms[randomIndex], randomPosition, Quaternion.identity);
        instantiatedRoom = MoveRoomsIfOverlap(instantiatedRoom);
        AllRooms.Add(instantiatedRoom);
        return AllRooms;
    }


    private Vector3 GetRandomPosition()
    {
        // The float overload of Random.Range includes both ends.
        float randomX = Random.Range(-randDistanceX, randDistanceX);
        float randomY = Random.Range(-randDistanceY, randDistanceY);
        return new Vector3(randomX, randomY, 0f);
    }


    /// <summary>
    /// Moves the room until its trigger box overlaps no RoomTrigger collider belonging to another
    /// room, then names the room by spawn order.
    /// </summary>
    private GameObject MoveRoomsIfOverlap(GameObject room)
    {
        bool OverlapBoolean = true;
        int CycleNumber = 0;
        while(OverlapBoolean == true) {
            
            OverlapBoolean = false;
            Transform roomTransform = room.transform;

            // Calculate the size of the overlap region so it doesn't trigger overlap with its own trigger
            Transform childTransform = roomTransform.Find("RoomTrigger"); 
            // Used only when the room has no child named RoomTrigger; in that case the box is
            // centered on the room itself.
            Vector2 overlapSize = new Vector2(50f, 50f);  // Default size
            Vector3 center = roomTransform.position;
            if (childTransform != null) {
                BoxCollider2D boxCollider = childTransform.GetComponent<BoxCollider2D>();
                overlapSize = boxCollider.size;
                center = childTransform.transform.position;
            }

            // Get all colliders in the overlap region
            Collider2D[] colliders = Physics2D.OverlapBoxAll(center, overlapSize, 0f);

            // Check for specific tags and move rooms if needed
            foreach (Collider2D collider in colliders) {
                if (collider.CompareTag("RoomTrigger")) {

                    Transform roomInCollider = collider.transform;

                        // For each foreign trigger, the room moves away from it along the line
                        // between the centers, by their full distance plus 0.5. Example: a center
                        // at (0, 0) and a trigger at (3, 4) give direction (0.6, 0.8) and a move
                        // of 5.5, so the room shifts by (-3.3, -4.4). center is not updated inside
                        // this loop, so every hit in one pass measures from the pass's starting
                        // point.
                        if(!roomInCollider.IsChildOf(roomTransform)){
                            Transform roomParent = collider.transform.parent;
                            // roomCount + 1 is the number this room is about to receive.
                            Debug.Log("Room " + (roomCount + 1).ToString("000") + " colided with another room" + roomParent.name);

                            // Calculate the distance and direction to move the room away from the colliding object
                            Vector2 moveDirection = (collider.transform.position - center).normalized;
                            float moveMagnitude = Vector2.Distance(collider.transform.position, center);
                            moveMagnitude += 0.5f;
                            
                            room.transform.position -= (Vector3) moveDirection * moveMagnitude;
                            // Without this sync, the next OverlapBoxAll would still see the room
                            // at its old position.
                            Physics2D.SyncTransforms();

                            // Any move forces another pass, since the room may now overlap a
                            // different room.
                            OverlapBoolean = true;
                        }
                }
            }

            CycleNumber += 1;

            // Stops after 101 passes; a room that could not be cleared keeps its last position and
            // is still named.
            if (CycleNumber > 100) {
                break;
            }
        }
        
        // Name the room after its spawn order
        roomCount += 1;
        // Gives a three-digit number, for example Room 007.
        room.name = "Room " + roomCount.ToString("000");
        return room;
    }




}
