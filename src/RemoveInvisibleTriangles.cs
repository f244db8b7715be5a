using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hides the parts of an inner garment that an opaque outer garment covers. Both garments are
/// compared in the rest pose they are fitted in (init_vertices, init_normals).
/// </summary>
public class RemoveInvisibleTriangles {
    // A vertex is covered when the outer surface crosses the line along its normal at most
    // mMaxFront units in front of it (outside), or at most mMaxBehind units behind it (the inner
    // garment poking through). Units are centimetres. The 27 cells searched (a voxel is 5) reach
    // at least 5 units from the vertex, but outer triangles are found through the cells of their
    // corners, so a triangle with every corner farther away is missed.
    private const float mMaxFront = 3.0f;
    private const float mMaxBehind = 2.0f;

    /// <summary>
    /// Returns, for each vertex used by curr_t that other_mesh covers, minus its distance to the
    /// nearest covering surface, so its value is never positive. Example: a surface 1.5 units in
    /// front of the vertex, or 1.5 units behind it, gives -1.5. Vertices sharing a vvMap index
    /// share the result of that index.
    /// </summary>
    public static Dictionary<int, float> ToRemoveInvisibleTriangles_Ex(AutoSkinMesh curr_mesh, int[] curr_t, AutoSkinMesh other_mesh)
    {
        Dictionary<int, float> found = new Dictionary<int, float>();
        Vector3[] curr_vertices = curr_mesh.init_vertices;
        Vector3[] curr_normals = curr_mesh.init_normals;
        Dictionary<int, int> curr_vvMap = curr_mesh.vvMap;

        // Depth per share index, NaN when that index is not covered.
        Dictionary<int, float> share_depth = new Dictionary<int, float>();
        // Candidate triangles of other_mesh per voxel cell of curr_mesh.
        Dictionary<int, HashSet<int>> cell_tris = new Dictionary<int, HashSet<int>>();

        foreach (int vertex_id in curr_t)
        {
            if (vertex_id < 0 || vertex_id >= curr_vertices.Length || found.ContainsKey(vertex_id))
            {
                continue;
            }
            int share_id = curr_vvMap[vertex_id];
            float depth;
            if (!share_depth.TryGetValue(share_id, out depth))
            {
                depth = float.NaN;
                if (share_id < curr_normals.Length)
                {
                    depth = CoverDepth(curr_vertices[share_id], curr_normals[share_id], other_mesh, cell_tris);
                }
                share_depth[share_id] = depth;
            }
            if (!float.IsNaN(depth))
            {
                found[vertex_id] = depth;
            }
        }
        return found;
    }

    /// <summary>
    /// Adds found to invisible, keeping the smaller (deeper) value when a vertex is already there,
    /// then returns, as a new array, the triangles of curr_t that are not wholly in invisible.
    /// Kept triangles with one or two vertices in invisible are appended to intersect_t as index
    /// triples, each once. Triples left by earlier passes that are now wholly covered leave
    /// intersect_t, as their triangles are dropped here. Because invisible gathers every pass, a
    /// triangle covered partly by one outer mesh and partly by another is dropped too.
    /// </summary>
    public static int[] LeftVisibleTriangles_Ex(int[] curr_t, Dictionary<int, float> found, ref List<int> intersect_t, ref Dictionary<int, float> invisible)
    {
        foreach (KeyValuePair<int, float> item in found)
        {
            float old_depth;
            if (!invisible.TryGetValue(item.Key, out old_depth) || item.Value < old_depth)
            {
                invisible[item.Key] = item.Value;
            }
        }

        HashSet<(int, int, int)> listed = new HashSet<(int, int, int)>();
        List<int> still_partial = new List<int>();
        for (int pos = 0; pos + 2 < intersect_t.Count; pos += 3)
        {
            if (CoveredCount(intersect_t[pos], intersect_t[pos + 1], intersect_t[pos + 2], invisible) == 3)
            {
                continue;
            }
            if (listed.Add((intersect_t[pos], intersect_t[pos + 1], intersect_t[pos + 2])))
            {
                still_partial.Add(intersect_t[pos]);
                still_partial.Add(intersect_t[pos + 1]);
                still_partial.Add(intersect_t[pos + 2]);
            }
        }
        intersect_t.Clear();
        intersect_t.AddRange(still_partial);

        List<int> left_t = new List<int>(curr_t.Length);
        for (int pos = 0; pos + 2 < curr_t.Length; pos += 3)
        {
            int covered = CoveredCount(curr_t[pos], curr_t[pos + 1], curr_t[pos + 2], invisible);
            if (covered == 3)
            {
                continue;
            }
            left_t.Add(curr_t[pos]);
            left_t.Add(curr_t[pos + 1]);
            left_t.Add(curr_t[pos + 2]);
            if (covered > 0 && listed.Add((curr_t[pos], curr_t[pos + 1], curr_t[pos + 2])))
            {
                intersect_t.Add(curr_t[pos]);
                intersect_t.Add(curr_t[pos + 1]);
                intersect_t.Add(curr_t[pos + 2]);
            }
        }
        return left_t.ToArray();
    }

    private static int CoveredCount(int first, int second, int third, Dictionary<int, float> invisible)
    {
        int count = 0;
        if (invisible.ContainsKey(first))
        {
            ++count;
        }
        if (invisible.ContainsKey(second))
        {
            ++count;
        }
        if (invisible.ContainsKey(third))
        {
            ++count;
        }
        return count;
    }

    /// <summary>
    /// Casts the line through vertex along normal against the triangles of other_mesh near it.
    /// Returns minus the distance of the nearest hit within the limits, or NaN without one.
    /// </summary>
    private static float CoverDepth(Vector3 vertex, Vector3 normal, AutoSkinMesh other_mesh, Dictionary<int, HashSet<int>> cell_tris)
    {
        if (Vector3.SqrMagnitude(normal) < MeshCollision.mEpsilon)
        {
            return float.NaN;
        }
        // A unit normal makes t a distance in model units.
        normal = normal.normalized;

        int key = Voxel.HashEncode(ref vertex);
        HashSet<int> test_tris;
        if (!cell_tris.TryGetValue(key, out test_tris))
        {
            test_tris = NearTriangles(key, other_mesh.voxelTriangles);
            cell_tris[key] = test_tris;
        }

        Vector3[] other_vertices = other_mesh.init_vertices;
        int[] other_triangles = other_mesh.init_triangles;
        float u = 0f, v = 0f, t = 0f;
        float nearest = float.NaN;
        foreach (int tri_id in test_tris)
        {
            if (MeshCollision.IsLineCrossTriangle(ref vertex, ref normal, ref other_vertices[other_triangles[3 * tri_id]],
                                                  ref other_vertices[other_triangles[3 * tri_id + 1]], ref other_vertices[other_triangles[3 * tri_id + 2]],
                                                  ref u, ref v, ref t) == 1)
            {
                if (t >= -mMaxBehind && t <= mMaxFront && (float.IsNaN(nearest) || Mathf.Abs(t) < Mathf.Abs(nearest)))
                {
                    nearest = t;
                }
            }
        }
        return float.IsNaN(nearest) ? float.NaN : -Mathf.Abs(nearest);
    }

    /// <summary>
    /// Gathers the triangles listed in the 27 cells around the cell key, packing keys as
    /// Voxel.HashEncode does. Cells past the -128..127 range are skipped.
    /// </summary>
    private static HashSet<int> NearTriangles(int key, Dictionary<int, HashSet<int>> voxelTriangles)
    {
        HashSet<int> test_tris = new HashSet<int>();
        int x = 0, y = 0, z = 0;
        Voxel.HashDecode(key, ref x, ref y, ref z);
        for (int i = -1; i < 2; ++i)
        {
            for (int j = -1; j < 2; ++j)
            {
                for (int k = -1; k < 2; ++k)
                {
                    if (!InCellRange(y + i) || !InCellRange(x + j) || !InCellRange(z + k))
                    {
                        continue;
                    }
                    int id = ((y + i + 128) << 16) | ((x + j + 128) << 8) | (z + k + 128);
                    HashSet<int> tris;
                    if (voxelTriangles.TryGetValue(id, out tris))
                    {
                        test_tris.UnionWith(tris);
                    }
                }
            }
        }
        return test_tris;
    }

    private static bool InCellRange(int cell)
    {
        return cell >= -128 && cell <= 127;
    }
}
