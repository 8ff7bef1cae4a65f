/*
 * Provides 2D point helpers: a centroid, plus several orderings used to lay points out along a
 * path. Each sorting method calls List.Sort on the caller's own list, so the input is reordered in
 * place. The methods then return that same list, a slice of it or new sublists. They share no
 * state, and SortByProjection relies on Swap for its tie-breaking pass.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace COMMONFUNCTION
{
    public class MathV3
    {
        /// <summary>
        /// 计算点集的几何重心
        /// </summary>
        public static Vector2 CalculateCentroid(List<Vector2> points)
        {
            float sumX = 0;
            float sumY = 0;

            foreach (var point in points)
            {
                sumX += point.x;
                sumY += point.y;
            }

            // An empty list gives 0/0 in float arithmetic, so both components are NaN.
            return new Vector2(sumX / points.Count, sumY / points.Count);
        }

        /// <summary>
        /// This overload sorts the input by y and returns the lower half: the first Count/2 points,
        /// as a new list.
        /// </summary>
        public static List<Vector2> SortSShape(List<Vector2> points)
        {
            // 按 y 坐标升序对点集进行排序
            points.Sort((a, b) => a.y.CompareTo(b.y));

            // 将点集从中间分为两组
            int middle = points.Count / 2;

            // With five points, middle is 2: leftSet holds the two lowest-y points and rightSet
            // the other three.
            List<Vector2> leftSet = points.GetRange(0, middle);
            List<Vector2> rightSet = points.GetRange(middle, points.Count - middle);

            // 左组按 y 坐标升序排序
            leftSet.Sort((a, b) => a.y.CompareTo(b.y));

            // 右组按 y 坐标升序排序
            rightSet.Sort((a, b) => a.y.CompareTo(b.y));

            return leftSet; // 返回左侧点集 
        }

        public static List<List<Vector2>> SortSShape(List<Vector2> points, int segmentCount)
        {
            // 按 x 坐标升序对点集进行排序
            points.Sort((a, b) => a.x.CompareTo(b.x));

            // 分段数量
            int segmentSize = points.Count / segmentCount;
            List<List<Vector2>> segments = new List<List<Vector2>>();

            // 将点集分为多个段落
            for (int i = 0; i < segmentCount; i++)
            {
                // Example: 10 points in 3 segments gives segmentSize 3, so the ranges are 0–2, 3–5
                // and 6–9. The last segment takes the remainder. segmentCount must be positive,
                // since 0 makes the integer division throw.
                List<Vector2> segment = points.GetRange(i * segmentSize, (i == segmentCount - 1) ? points.Count - i * segmentSize : segmentSize);

                // 按 y 坐标交替排序
                if (i % 2 == 0)
                {
                    // Even segments run upward in y and odd ones downward, so joining the segments
                    // in order traces a back-and-forth path.
                    segment.Sort((a, b) => a.y.CompareTo(b.y));
                }
                else
                {
                    segment.Sort((a, b) => b.y.CompareTo(a.y));
                }

                segments.Add(segment); // 将排序后的段落添加到列表中
            }

            return segments; // 返回包含多个点集的列表
        }

        /// <summary>
        /// Points are ordered by x, ascending when clockwise and descending otherwise. Ties are
        /// then broken by y in the same direction.
        /// </summary>
        public static List<Vector2> SortByProjection(List<Vector2> points, bool clockwise)
        {
            // 按照横坐标投影和时钟方向对点集进行排序

            if (clockwise)
            {
                points.Sort((a, b) => a.x.CompareTo(b.x));
            }
            else
            {
                points.Sort((a, b) => b.x.CompareTo(a.x));
            }

            for (int i = 0; i < points.Count - 1; i++)
            {
                // A left-to-right pass over neighbouring pairs. Points whose x values are
                // approximately equal are swapped when their y order runs against the chosen
                // direction, and the pass steps back to check the moved point with the one before.
                if (Mathf.Approximately(points[i].x, points[i + 1].x))
                {
                    if (clockwise)
                    {
                        if (points[i].y > points[i + 1].y)
                        {
                            Swap(points, i, i + 1);
                            i = Math.Max(i - 2, -1);
                        }
                    }
                    else
                    {
                        if (points[i].y < points[i + 1].y)
                        {
                            Swap(points, i, i + 1);
                            i = Math.Max(i - 2, -1);
                        }
                    }
                }
            }
            return points;
        }

        public static void Swap(List<Vector2> points, int indexA, int indexB)
        {
            // 交换列表中的两个元素
            Vector2 temp = points[indexA];
            points[indexA] = points[indexB];
            points[indexB] = temp;
        }
        /// <summary>
        /// The ordering is lexicographic: by x first, then by y only when the x values compare
        /// equal. For example, (1,5), (0,2), (1,3) becomes (0,2), (1,3), (1,5).
        /// </summary>
        public static List<Vector2> SortPointsByPixelCoordinates(List<Vector2> points)
        {
            // Sort the points first by their x-coordinate and then by y-coordinate.
            points.Sort((a, b) =>
            {
                int xComparison = a.x.CompareTo(b.x);
                if (xComparison == 0) // If x-coordinates are the same
                {
                    return a.y.CompareTo(b.y); // Sort by y-coordinate
                }
                return xComparison;
            });
            return points;
        }
    }
}
