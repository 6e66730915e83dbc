/// <summary>
/// One cell of the pathfinding grid, with the A* costs of the current search.
/// </summary>
public class PathNode
{
    public int x;
    public int y;
    public bool isWalkable = true;

    public int gCost;
    public int hCost;
    public PathNode cameFromNode;

    public PathNode(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    public int FCost()
    {
        return gCost + hCost;
    }
}
