// Stand-in for the A* path-finding package: Node, GridManager (the scene's grid) and AStar (the search).
// The grid lies on the x/z plane from origin, numOfColumns cells along x and numOfRows along z; cell index is
// row * numOfColumns + column. Cells listed in obstacles cannot be entered. Moves go to the 4 side neighbours.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Node
{
	public Vector3 position;

	public Node()
	{
	}

	public Node(Vector3 pos)
	{
		position = pos;
	}
}

public class GridManager : MonoBehaviour
{
	public static GridManager instance { get; private set; }

	public int numOfRows = 40;
	public int numOfColumns = 40;
	public float gridCellSize = 2.5f;
	public Vector3 origin = Vector3.zero;
	public List<int> obstacles = new List<int>();

	void Awake()
	{
		instance = this;
	}

	// Positions outside the grid map to the nearest edge cell.
	public int GetGridIndex(Vector3 pos)
	{
		int col = (int)Mathf.Clamp((pos.x - origin.x) / gridCellSize, 0f, numOfColumns - 1);
		int row = (int)Mathf.Clamp((pos.z - origin.z) / gridCellSize, 0f, numOfRows - 1);
		return row * numOfColumns + col;
	}

	public Vector3 GetGridCellCenter(int index)
	{
		return origin + new Vector3((index % numOfColumns + 0.5f) * gridCellSize, 0f, (index / numOfColumns + 0.5f) * gridCellSize);
	}
}

public static class AStar
{
	// Returns the cell centres from start to goal along a shortest path, or null when the goal cannot be reached.
	public static ArrayList FindPath(Node start, Node goal)
	{
		GridManager grid = GridManager.instance;
		int cols = grid.numOfColumns, count = grid.numOfRows * cols;
		int from = grid.GetGridIndex(start.position), to = grid.GetGridIndex(goal.position);
		int[] cost = new int[count], parent = new int[count];
		for (int i = 0; i < count; i++)
			cost[i] = int.MaxValue;
		cost[from] = 0;
		PriorityQueue<int, int> open = new PriorityQueue<int, int>();
		open.Enqueue(from, 0);
		while (open.Count > 0)
		{
			int cur = open.Dequeue();
			if (cur == to)
			{
				ArrayList path = new ArrayList();
				for (int i = to; i != from; i = parent[i])
					path.Insert(0, new Node(grid.GetGridCellCenter(i)));
				path.Insert(0, new Node(grid.GetGridCellCenter(from)));
				return path;
			}
			int r = cur / cols, c = cur % cols;
			int[] next = { r > 0 ? cur - cols : -1, r < grid.numOfRows - 1 ? cur + cols : -1, c > 0 ? cur - 1 : -1, c < cols - 1 ? cur + 1 : -1 };
			foreach (int n in next)
			{
				if (n < 0 || grid.obstacles.Contains(n) || cost[cur] + 1 >= cost[n])
					continue;
				cost[n] = cost[cur] + 1;
				parent[n] = cur;
				// Manhattan distance never overestimates on a 4-neighbour grid, so the first path to reach the goal is shortest.
				open.Enqueue(n, cost[n] + System.Math.Abs(n / cols - to / cols) + System.Math.Abs(n % cols - to % cols));
			}
		}
		return null;
	}
}
