/*
 * Runs a background thread that turns obstacle contours from the shared free-space data into lists
 * of occupied grid cells, one list per obstacle. The lists are published to
 * ManageData._occupancyObstacleV3. Each pass sleeps 20 ms, reads the cell size and works under
 * ManageData's _lookObject lock, so readers taking the same lock see a finished list. A cell
 * counts as occupied when one of its corners is inside the contour (even-odd ray test) or a
 * contour vertex is inside the cell. The thread is started and stopped through methods handed to
 * SingletonManager, and it is also aborted on destroy and on quit.
 */
using UnityEngine;
using System.Threading;
using DataSpace;
using System.Collections.Generic;

public class GridManagerPloy : MonoBehaviour
{
    /// <summary>
    /// Overwritten by the worker on every pass from ManageData._cellGridSize, so the inspector
    /// value only holds until the thread runs.
    /// </summary>
    public float cellSize = 0.5f; // Size of each grid cell

    /// <summary>
    /// One inner list per obstacle, in obstacle order; the same outer list object is cleared,
    /// refilled and published on each pass.
    /// </summary>
    private List<List<Vector2Int>> gridVectors = new List<List<Vector2Int>>();

    public List<PolygonData> polygons;

    public GameObject cellPrefab;

    Thread threadWorkPoly;
    private void Start()
    {
        // Both methods are handed to SingletonManager, which decides when each one runs.
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(OpenObstacleGridDataCalculate);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(CloseObstacleGridDataCalculate);
    }

    private void OpenObstacleGridDataCalculate()
    {
        // Aborting any running worker first keeps this component to one computing thread.
        CloseObstacleGridDataCalculate();
        threadWorkPoly = new Thread(CalculateOccupancyCells);
        threadWorkPoly.Start();
    }

    private void CloseObstacleGridDataCalculate()
    {
        if (threadWorkPoly != null)
        {
            threadWorkPoly.Abort();
        }
    }

    private void OnDestroy()
    {
        CloseObstacleGridDataCalculate();
    }
    private void CalculateOccupancyCells()
    {
        

        FreeSpaceObstacles freeSpaceObstacles = new FreeSpaceObstacles();

        int boxlenght = 0;

        List<Vector2> vectors = new List<Vector2>();

        while (true)
        {
            cellSize = Singleton<ManageData>.instance._cellGridSize;

            Thread.Sleep(20);
            lock (Singleton<ManageData>.instance._lookObject)
            {
                // New obstacles are taken only while Is_Display_SingleFramePoint is set; otherwise
                // the last copy is used again, which at first is a new empty FreeSpaceObstacles.
                if (Singleton<ManageData>.instance.Is_Display_SingleFramePoint)
                {
                    freeSpaceObstacles = Singleton<ManageData>.instance._spaceObstacles;
                }
               

                boxlenght = Mathf.Min(freeSpaceObstacles.ObstacleNum, 192); // Objs holds at most 192

                // With zero obstacles the previously published cells are left untouched.
                if (boxlenght>0)
                {
                    gridVectors.Clear();

                    for (int i = 0; i < boxlenght; i++)
                    {
                        // vectors is reused for each obstacle; CalculateOccupiedCells only reads
                        // it and returns a new list, so clearing it here does not alter earlier
                        // results.
                        vectors.Clear();

                        FreeSpaceObstacleData freeSpaceObstacleData = freeSpaceObstacles.Objs[i];

                        for (int j = 0; j < freeSpaceObstacleData.iTotalCountourNum; j++)
                        {
                            // Both contour axes are negated before gridding.
                            vectors.Add(new Vector2(-1 * freeSpaceObstacleData.fBoxCountour[j].X, -1 * freeSpaceObstacleData.fBoxCountour[j].Y));
                        }

                        gridVectors.Add(CalculateOccupiedCells(vectors));

                    }

                    // Publishes this component's own list object, which later passes clear and
                    // refill under the same lock.
                    Singleton<ManageData>.instance._occupancyObstacleV3 = gridVectors;
                }
            }

        }

    }

    /// <summary>
    /// Takes the polygon's bounding box in cell indices, then tests each cell in it. E.g. with
    /// cellSize 0.5 and x running from -0.3 to 1.2, startX is floor(-0.6) = -1 and endX is
    /// floor(2.4) = 2, so columns -1 to 2 are checked.
    /// </summary>
    private List<Vector2Int> CalculateOccupiedCells(List<Vector2> vertices)
    {
        float minX = Mathf.Min(vertices.ConvertAll(v => v.x).ToArray());
        float maxX = Mathf.Max(vertices.ConvertAll(v => v.x).ToArray());
        float minY = Mathf.Min(vertices.ConvertAll(v => v.y).ToArray());
        float maxY = Mathf.Max(vertices.ConvertAll(v => v.y).ToArray());

        int startX = Mathf.FloorToInt(minX / cellSize);
        int endX = Mathf.FloorToInt(maxX / cellSize);
        int startY = Mathf.FloorToInt(minY / cellSize);
        int endY = Mathf.FloorToInt(maxY / cellSize);

        List<Vector2Int> occupiedCells = new List<Vector2Int>();

        for (int x = startX; x <= endX; x++)
        {
            for (int y = startY; y <= endY; y++)
            {
                if (IsCellOccupied(x, y, vertices))
                    occupiedCells.Add(new Vector2Int(x,y));
            }
        }

        return occupiedCells;
    }

    /// <summary>
    /// Cell (x, y) spans [x·cellSize, (x+1)·cellSize] on each axis. It is occupied if any of its
    /// four corners is inside the polygon, or any polygon vertex is inside it.
    /// </summary>
    private bool IsCellOccupied(int x, int y, List<Vector2> polygonVertices)
    {
        Vector2[] cellCorners = new Vector2[]
        {
        new Vector2(x * cellSize, y * cellSize),
        new Vector2(x * cellSize, (y + 1) * cellSize),
        new Vector2((x + 1) * cellSize, (y + 1) * cellSize),
        new Vector2((x + 1) * cellSize, y * cellSize)
        };

        for (int i = 0; i < cellCorners.Length; i++)
        {
            if (IsPointInPolygon(cellCorners[i], polygonVertices))
                return true;
        }

        for (int i = 0; i < polygonVertices.Count; i++)
        {
            if (IsPointInCell(polygonVertices[i], x, y))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Even-odd ray cast: counts polygon edges that a rightward ray from point crosses, and an odd
    /// count means inside. An edge counts only when exactly one end is above point.y, which also
    /// keeps horizontal edges out of the division. E.g. for square (0,0),(2,0),(2,2),(0,2) and
    /// point (1,1), only the edge at x = 2 lies right of the point, giving count 1, inside.
    /// </summary>
    private bool IsPointInPolygon(Vector2 point, List<Vector2> polygon)
    {
        int count = 0;

        for (int i = 0; i < polygon.Count; i++)
        {
            Vector2 current = polygon[i];
            Vector2 next = polygon[(i + 1) % polygon.Count];

            if ((current.y > point.y) != (next.y > point.y))
            {
                float crossingX = (next.x - current.x) * (point.y - current.y) / (next.y - current.y) + current.x;
                if (point.x < crossingX)
                    count++;
            }
        }

        return (count % 2) == 1;
    }

    /// <summary>
    /// Half-open on each axis: lower bounds are included and upper ones excluded, so a point on a
    /// shared border falls in one cell; e.g. x = 0.5 with cellSize 0.5 falls in column 1.
    /// </summary>
    private bool IsPointInCell(Vector2 point, int cellX, int cellY)
    {
        float cellStartX = cellX * cellSize;
        float cellEndX = cellStartX + cellSize;
        float cellStartY = cellY * cellSize;
        float cellEndY = cellStartY + cellSize;

        return (point.x >= cellStartX && point.x < cellEndX && point.y >= cellStartY && point.y < cellEndY);
    }

    /// <summary>
    /// Spawns one cellPrefab per cell, centred in its grid square. x and y are grid indices on the
    /// ground plane and z is used as the height, with each cube scaled to cellSize.
    /// </summary>
    private void VisualizeOccupiedCells(List<Vector3Int> occupiedCells)
    {
        foreach (Vector3Int cell in occupiedCells)
        {
            Vector3 cellPosition = new Vector3(cell.x * cellSize + cellSize / 2, cell.z, cell.y * cellSize + cellSize / 2);

            GameObject cellObject = Instantiate(cellPrefab, cellPosition, Quaternion.identity);

            cellObject.transform.localScale = new Vector3(cellSize,cellSize,cellSize);
        }
    }

    private void OnApplicationQuit()
    {
        if (threadWorkPoly != null)
        {
            threadWorkPoly.Abort();
        }
    }
}

/// <summary>
/// Serializable holder for one polygon's vertex list.
/// </summary>
[System.Serializable]
public class PolygonData
{
    public List<Vector2> vertices;

    public PolygonData(List<Vector2> vertices)
    {
        this.vertices = vertices;
    }
}
