/*
 * Runs a background thread that grids the shared frame's tracking boxes into occupied cells, one
 * list per box, and publishes them to ManageData._occupancyGridV3 under ManageData's _lookObject
 * lock. Each box is turned into a rotated rectangle on the ground plane. Cells are tested against
 * it both ways, using cell corners inside the rectangle and rectangle corners inside the cell.
 * Each occupied cell records its grid x, grid z and the box's rounded height. The thread is
 * started and stopped through methods handed to SingletonManager, and it is aborted on destroy and
 * on quit.
 */
using DataSpace;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class GridManagerTwo : MonoBehaviour
{
    /// <summary>
    /// Reset from ManageData._cellGridSize on each pass; it is also passed to
    /// CalculateOccupiedCells, while the cell tests read this field directly.
    /// </summary>
    private float cellSize = 0.5f; // Size of each grid cell
    Thread threadWorkGrid;
    /// <summary>
    /// One list per box, each cell stored as (grid x, grid z, rounded height); the same outer list
    /// object is cleared and republished.
    /// </summary>
    private List<List<Vector3Int>> gridVectors = new List<List<Vector3Int>>();

    private void Start()
    {
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(OpenGridDataCalculate);
        MonoBehaviourSingleton<SingletonManager>.Instance.AttachMethod(CloseGridDataCalculate);

    }

    private void OpenGridDataCalculate()
    {
        // Aborting any running worker first keeps this component to one computing thread.
        CloseGridDataCalculate();
        threadWorkGrid = new Thread(CalculateOccupancyCells);
        threadWorkGrid.Start();
    }

    private void CloseGridDataCalculate()
    {
        if (threadWorkGrid != null)
        {
            threadWorkGrid.Abort();
        }
    }

    private void CalculateOccupancyCells()
    {

        DataFrame dataFrame = new DataFrame();

        while (true)
        {
            cellSize = Singleton<ManageData>.instance._cellGridSize;

            // Only the boxes at index 1 of the frame arrays are gridded. boxlenght restarts at 0
            // on each pass, so a frame without tboxlength publishes nothing new.
            int frameindex = 1;
            int boxlenght = 0;

            Thread.Sleep(20);
            lock (Singleton<ManageData>.instance._lookObject)
            {
                // Outside single-frame display the last taken frame is reused, at first a new
                // DataFrame.
                if (Singleton<ManageData>.instance.Is_Display_SingleFramePoint)
                {
                    dataFrame = Singleton<ManageData>.instance._responseFramesData.dataFrame;
                }
                if (dataFrame.tboxlength != null)
                {
                    boxlenght = dataFrame.tboxlength[frameindex];
                }

                if (boxlenght > 0)
                {
                    gridVectors.Clear();

                    for (int i = 0; i < boxlenght; i++)
                    {

                        // Simulated Box object
                        Vector3 boxPosition = new Vector3(-1 * dataFrame.AlltrackingBoxes[frameindex].trackingBoxes[i].CenterX, dataFrame.AlltrackingBoxes[frameindex].trackingBoxes[i].CenterZ, -1 * dataFrame.AlltrackingBoxes[frameindex].trackingBoxes[i].CenterY); // Position of the box in the scene
                        // Length becomes the footprint's x extent and Width its other extent,
                        // while Height ends up as the value stored in each cell.
                        Vector3 boxSize = new Vector3(dataFrame.AlltrackingBoxes[frameindex].trackingBoxes[i].Length, dataFrame.AlltrackingBoxes[frameindex].trackingBoxes[i].Width, dataFrame.AlltrackingBoxes[frameindex].trackingBoxes[i].Height);    // Size of the box
                        // Multiplying by 57.29578 turns the yaw from radians into degrees for
                        // Quaternion.Euler; the sign flips to match the mirrored axes.
                        float boxRotation = -dataFrame.AlltrackingBoxes[frameindex].trackingBoxes[i].Yaw * 57.29578f;

                        gridVectors.Add(CalculateOccupiedCells(cellSize, boxPosition, boxSize, boxRotation));
                    }
                    Singleton<ManageData>.instance._occupancyGridV3 = gridVectors;

                }
            }

        }

    }

    /// <summary>
    /// Builds the box corners around the origin, rotates them about the vertical axis, and moves
    /// them to the box position. It then tests every cell in their bounding range. E.g. an
    /// unrotated 4 by 2 box at the origin with cellSize 0.5 gives x indices -4 to 4 and z indices
    /// -2 to 2, so 45 cells are checked.
    /// </summary>
    private List<Vector3Int> CalculateOccupiedCells(float cellSize, Vector3 boxPosition, Vector3 boxSize, float boxRotation)
    {
        float halfWidth = boxSize.x / 2f;
        float halfHeight = boxSize.y / 2f;

        Vector2[] boxCorners = new Vector2[4];
        boxCorners[0] = new Vector2(-halfWidth, -halfHeight); // Bottom-left corner
        boxCorners[1] = new Vector2(-halfWidth, halfHeight);  // Top-left corner
        boxCorners[2] = new Vector2(halfWidth, halfHeight);   // Top-right corner
        boxCorners[3] = new Vector2(halfWidth, -halfHeight);  // Bottom-right corner

        Quaternion rotation = Quaternion.Euler(0f, boxRotation, 0f);

        // Rotate and offset the box corners
        for (int i = 0; i < boxCorners.Length; i++)
        {
            Vector3 rotatedCorner = new Vector3(boxCorners[i].x, 0f, boxCorners[i].y);
            rotatedCorner = rotation * rotatedCorner;
            // boxPosition.x and .z hold -CenterX and -CenterY, so the footprint lies on the ground
            // plane.
            boxCorners[i] = new Vector2(rotatedCorner.x + boxPosition.x, rotatedCorner.z + boxPosition.z);
        }

        // Iterate through the grid cells and check for overlaps with the box
        float minX = Mathf.Min(boxCorners[0].x, boxCorners[1].x, boxCorners[2].x, boxCorners[3].x);
        float maxX = Mathf.Max(boxCorners[0].x, boxCorners[1].x, boxCorners[2].x, boxCorners[3].x);
        float minZ = Mathf.Min(boxCorners[0].y, boxCorners[1].y, boxCorners[2].y, boxCorners[3].y);
        float maxZ = Mathf.Max(boxCorners[0].y, boxCorners[1].y, boxCorners[2].y, boxCorners[3].y);

        int startX = Mathf.FloorToInt(minX / cellSize);
        int endX = Mathf.FloorToInt(maxX / cellSize);
        int startZ = Mathf.FloorToInt(minZ / cellSize);
        int endZ = Mathf.FloorToInt(maxZ / cellSize);

        List<Vector3Int> occupiedCells = new List<Vector3Int>();

        for (int x = startX; x <= endX; x++)
        {
            for (int z = startZ; z <= endZ; z++)
            {
                if (IsCellOccupied(x, z, boxCorners))
                    occupiedCells.Add(new Vector3Int(x, z, Mathf.RoundToInt(boxSize.z)));
            }
        }

        return occupiedCells;
    }

    /// <summary>
    /// Same two-way test as the polygon grid: a cell corner inside the box, or a box corner inside
    /// the cell.
    /// </summary>
    private bool IsCellOccupied(int x, int y, Vector2[] corners)
    {
        // Check if any of the cell's four corners intersect with the box
        Vector2[] cellCorners = new Vector2[] {
            new Vector2(x*cellSize, y*cellSize),
            new Vector2(x*cellSize, (y+1)*cellSize),
            new Vector2((x+1)*cellSize, (y+1)*cellSize),
            new Vector2((x+1)*cellSize, y*cellSize)
        };

        for (int i = 0; i < cellCorners.Length; i++)
        {
            if (IsPointInPolygon(cellCorners[i], corners))
                return true;
        }

        // Check if any of the box's corners intersect with the cell
        for (int i = 0; i < corners.Length; i++)
        {
            if (IsPointInCell(corners[i], x, y))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Even-odd ray cast over the four rotated corners. Only edges with exactly one end above
    /// point.y are counted, which keeps horizontal edges out of the division.
    /// </summary>
    private bool IsPointInPolygon(Vector2 point, Vector2[] polygon)
    {
        int count = 0;
        for (int i = 0; i < polygon.Length; i++)
        {
            Vector2 current = polygon[i];
            Vector2 next = polygon[(i + 1) % polygon.Length];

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
    /// All bounds are inclusive, so a corner on a cell border counts for every touching cell; e.g.
    /// corner (2,1) with cellSize 0.5 lies in cells (3,1), (4,1), (3,2) and (4,2) at once.
    /// </summary>
    private bool IsPointInCell(Vector2 point, int cellX, int cellY)
    {
        float cellStartX = cellX * cellSize;
        float cellEndX = (cellX + 1) * cellSize;
        float cellStartY = cellY * cellSize;
        float cellEndY = (cellY + 1) * cellSize;

        return (point.x >= cellStartX && point.x <= cellEndX && point.y >= cellStartY && point.y <= cellEndY);
    }

    private void OnApplicationQuit()
    {
        if (threadWorkGrid != null)
        {
            threadWorkGrid.Abort();
        }
    }

    private void OnDestroy()
    {
        CloseGridDataCalculate();
    }
}
