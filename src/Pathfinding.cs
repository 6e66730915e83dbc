using System.Collections.Generic;

/// <summary>
/// A* over a grid of walkable nodes, moving in four directions.
/// </summary>
public class Pathfinding
{
    private const int MOVE_COST = 10;

    private PathGrid grid;

    public Pathfinding(int width, int height)
    {
        grid = new PathGrid(width, height);
    }

    public PathGrid GetGrid()
    {
        return grid;
    }

    public PathNode GetNode(int x, int y)
    {
        return grid.GetNode(x, y);
    }

    public void SetNodeNotWalkable(int x, int y)
    {
        grid.GetNode(x, y).isWalkable = false;
    }

    /// <summary>
    /// The nodes from start to end, both included, or null when no way joins them.
    /// </summary>
    public List<PathNode> FindPath(int startX, int startY, int endX, int endY)
    {
        PathNode startNode = grid.GetNode(startX, startY);
        PathNode endNode = grid.GetNode(endX, endY);

        // The open set is ordered by F cost, then H cost, then position, so the cheapest node is
        // always first.
        SortedSet<PathNode> openSet = new SortedSet<PathNode>(Comparer<PathNode>.Create((a, b) =>
            a.FCost() != b.FCost() ? a.FCost().CompareTo(b.FCost()) :
            a.hCost != b.hCost ? a.hCost.CompareTo(b.hCost) :
            a.x != b.x ? a.x.CompareTo(b.x) : a.y.CompareTo(b.y)));
        HashSet<PathNode> closedSet = new HashSet<PathNode>();
        HashSet<PathNode> reached = new HashSet<PathNode>();

        startNode.gCost = 0;
        startNode.hCost = CalculateDistanceCost(startNode, endNode);
        startNode.cameFromNode = null;
        openSet.Add(startNode);
        reached.Add(startNode);

        while (openSet.Count > 0)
        {
            PathNode currentNode = openSet.Min;
            if (currentNode == endNode)
            {
                return CalculatePath(endNode);
            }
            openSet.Remove(currentNode);
            closedSet.Add(currentNode);

            foreach (PathNode neighbourNode in GetNeighbourList(currentNode))
            {
                if (closedSet.Contains(neighbourNode) || !neighbourNode.isWalkable)
                {
                    continue;
                }
                int tentativeGCost = currentNode.gCost + MOVE_COST;
                if (!reached.Contains(neighbourNode) || tentativeGCost < neighbourNode.gCost)
                {
                    openSet.Remove(neighbourNode);
                    neighbourNode.cameFromNode = currentNode;
                    neighbourNode.gCost = tentativeGCost;
                    neighbourNode.hCost = CalculateDistanceCost(neighbourNode, endNode);
                    openSet.Add(neighbourNode);
                    reached.Add(neighbourNode);
                }
            }
        }

        return null;
    }

    private List<PathNode> GetNeighbourList(PathNode node)
    {
        List<PathNode> neighbours = new List<PathNode>();
        if (node.x > 0) neighbours.Add(grid.GetNode(node.x - 1, node.y));
        if (node.x < grid.GetWidth() - 1) neighbours.Add(grid.GetNode(node.x + 1, node.y));
        if (node.y > 0) neighbours.Add(grid.GetNode(node.x, node.y - 1));
        if (node.y < grid.GetHeight() - 1) neighbours.Add(grid.GetNode(node.x, node.y + 1));
        return neighbours;
    }

    private int CalculateDistanceCost(PathNode a, PathNode b)
    {
        return MOVE_COST * (System.Math.Abs(a.x - b.x) + System.Math.Abs(a.y - b.y));
    }

    private List<PathNode> CalculatePath(PathNode endNode)
    {
        List<PathNode> path = new List<PathNode>();
        for (PathNode node = endNode; node != null; node = node.cameFromNode)
        {
            path.Add(node);
        }
        path.Reverse();
        return path;
    }
}

/// <summary>
/// The grid of path nodes, width by height.
/// </summary>
public class PathGrid
{
    private PathNode[,] nodes;

    public PathGrid(int width, int height)
    {
        nodes = new PathNode[width, height];
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                nodes[x, y] = new PathNode(x, y);
            }
        }
    }

    public int GetWidth()
    {
        return nodes.GetLength(0);
    }

    public int GetHeight()
    {
        return nodes.GetLength(1);
    }

    public PathNode GetNode(int x, int y)
    {
        return nodes[x, y];
    }
}
