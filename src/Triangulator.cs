/*
 * Triangulates a simple polygon by ear clipping and returns vertex indices in groups of three.
 * ToVector2 flattens 3D points onto their x and z axes. Triangulate stores the points in a static
 * list that Area, Snip and InsideTriangle all read, so those helpers only give meaningful results
 * during a Triangulate call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Triangulator
{
    private static List<Vector2> points = new List<Vector2>();
    private static Vector3 cameraPosition;

    public static Vector2[] ToVector2(Vector3[] m_points)
    {
        Vector2[] pos = new Vector2[m_points.Length];

        for (int i = 0; i < m_points.Length; i++)
        {
            var pp = m_points[i];
            pos[i] = new Vector2(pp.x, pp.z);
        }

        return pos;
    }

    public static int[] Triangulate(Vector2[] m_points)
    {
        points = new List<Vector2>(m_points);

        var indices = new List<int>();
        int n = points.Count;
        // Fewer than three points give an empty array.
        if (n < 3)
            return indices.ToArray();

        int[] V = new int[n];

        // A positive signed area means counter-clockwise order; otherwise V lists the points
        // backwards, so the loop always walks counter-clockwise.
        if (0.0f < Area())
            for (int v = 0; v < n; v++)
                V[v] = v;
        else
            for (int v = 0; v < n; v++)
                V[v] = (n - 1) - v;

        int nv = n;

        // Guards against endless looping. If 2 × nv tries in a row find no ear, as with a
        // self-intersecting outline, the loop stops and returns the triangles found so far.
        int count = 2 * nv;

        for (int v = nv - 1; nv > 2;)
        {
            if (count <= 0)
            {
                break;
            }
            count = count - 1;

            int u = v;
            if (nv <= u)
                u = 0;

            v = u + 1;
            if (nv <= v)
                v = 0;

            int w = v + 1;
            if (nv <= w)
                w = 0;


            if (Snip(u, v, w, nv, V))
            {
                int a, b, c, s;
                a = V[u];
                b = V[v];
                c = V[w];

                indices.Add(a);
                indices.Add(b);
                indices.Add(c);

                // Removes the ear tip from V, so v now names the next vertex.
                for (s = v; s < nv - 1; s++)
                    V[s] = V[s + 1];
                nv = nv - 1;
                count = 2 * nv;
            }
        }

        // Example: the square (0,0),(1,0),(1,1),(0,1) yields ears 3,0,1 and then 1,2,3. Reversing
        // gives 3,2,1,1,0,3, which are clockwise triangles.
        indices.Reverse();
        return indices.ToArray();
    }

    private static float Area()
    {
        int n = points.Count;
        float A = 0.0f;
        for (int p = n - 1, q = 0; q < n; p = q++)
        {
            Vector2 pval = points[p];
            Vector2 qval = points[q];
            A += pval.x * qval.y - qval.x * pval.y;
        }

        return (A * 0.5f);
    }

    private static bool Snip(int u, int v, int w, int n, int[] V)
    {
        int p;
        Vector2 A = points[V[u]];
        Vector2 B = points[V[v]];
        Vector2 C = points[V[w]];
        // Rejects reflex or zero-area corners: the cross product of AB and AC must be at least
        // Mathf.Epsilon.
        if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
            return false;
        // Any other remaining vertex inside or on the candidate triangle blocks the ear.
        for (p = 0; p < n; p++)
        {
            if ((p == u) || (p == v) || (p == w))
                continue;
            Vector2 P = points[V[p]];
            if (InsideTriangle(A, B, C, P))
                return false;
        }

        return true;
    }

    private static bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
    {
        float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
        float cCROSSap, bCROSScp, aCROSSbp;

        ax = C.x - B.x; ay = C.y - B.y;
        bx = A.x - C.x; by = A.y - C.y;
        cx = B.x - A.x; cy = B.y - A.y;

        apx = P.x - A.x; apy = P.y - A.y;
        bpx = P.x - B.x; bpy = P.y - B.y;
        cpx = P.x - C.x; cpy = P.y - C.y;

        aCROSSbp = ax * bpy - ay * bpx;
        cCROSSap = cx * apy - cy * apx;
        bCROSScp = bx * cpy - by * cpx;

        // All three edge cross products being non-negative means P is inside, or on an edge of, a
        // counter-clockwise triangle.
        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }
}
