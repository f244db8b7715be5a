/*
 * Fits one mesh against other meshes by casting lines along vertex or triangle normals and testing
 * them against nearby triangles. CutInvisibleTriangle trims the mesh's triangle list against each
 * opaque other mesh and gathers triangles and per-vertex values through its ref arguments.
 * MeshExtrusion turns ray hits into one displacement vector per vertex; in plane mode it also
 * reads intersect_t as vertex triples and invisible as per-vertex values. Both rely on the line
 * test IsLineCrossTriangle, which CorrectClothMeshByBody also uses to move cloth vertices onto a
 * body surface when body hits lie on both sides of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshCollision {
    //tolerance
    public const float mEpsilon = 0.000001f;

	/// <summary>
	/// Runs the two RemoveInvisibleTriangles steps once per opaque mesh in other_meshs. Each step's
	/// output triangle array feeds the next, so the result is trimmed against every opaque mesh in
	/// array order. Transparent meshes are skipped, and with no opaque mesh curr_t itself is
	/// returned. intersect_t and invisible go by ref to every step, so whatever those steps add
	/// accumulates across meshes.
	/// </summary>
	public static int[] CutInvisibleTriangle(AutoSkinMesh curr_mesh, int[] curr_t, AutoSkinMesh[] other_meshs, ref List<int> intersect_t, ref Dictionary<int, float> invisible)
	{
		int[] ori_t = curr_t;
		foreach (AutoSkinMesh other_mesh in other_meshs)
		{
			if (!other_mesh.IsTransparent())
			{
				long start_ticks = System.DateTime.Now.Ticks;
                Dictionary<int, float> remained_v = RemoveInvisibleTriangles.ToRemoveInvisibleTriangles_Ex(curr_mesh, ori_t, other_mesh);
                ori_t = RemoveInvisibleTriangles.LeftVisibleTriangles_Ex(ori_t, remained_v, ref intersect_t, ref invisible);
                // Ticks are 100 ns, so dividing by 10000 logs whole milliseconds.
                Debug.Log("++++++++cloth RemoveInvisibleTriangles cost ticks:" + (System.DateTime.Now.Ticks - start_ticks) / 10000 + "ms++++++++");
			}
		}
        return ori_t;
	}


	/// <summary>
	/// Returns a displacement per vertex index of curr_mesh; vertices without an entry stay put.
	/// The static AutoSkinMesh.eMode picks the branch. Plane mode tests only transparent other
	/// meshes against each vertex's linked triangle normal, then applies intersect_t and invisible.
	/// The other mode tests every other mesh against vertex normals. An empty other_meshs returns
	/// an empty map at once.
	/// </summary>
	public static Dictionary<int, Vector3> MeshExtrusion(AutoSkinMesh curr_mesh, int[] curr_triangles, AutoSkinMesh[] other_meshs, List<int> intersect_t, Dictionary<int, float> invisible, int[] model_residual_tri_idx)
	{
		List<MeshData> curr_data_list = curr_mesh.model_data.mesh_list; 

		Dictionary<int, Vector3> invisible_extrusion = new Dictionary<int, Vector3>();

        if (other_meshs.Length == 0)
        {
            return invisible_extrusion;
        }

        long start_ticks = System.DateTime.Now.Ticks;

        //Test Intersection
        int mi = 0, ti = 0;
        float u = 0.0f, v = 0.0f, t = 0.0f;
        Vector3[] curr_vertices = curr_mesh.init_vertices;
        Vector3[] curr_normals = curr_mesh.init_normals;
        Dictionary<int, int> curr_vvMap = curr_mesh.vvMap;
        Dictionary<int, List<int>> curr_voxelVertices = curr_mesh.voxelVertices;


        //tmp result
        Dictionary<int, float> tmp_extrusion = new Dictionary<int, float>();
        HashSet<int> test_tris = new HashSet<int>();
        HashSet<int> tmp_curr_t = new HashSet<int>();

        if (AutoSkinMesh.eMode == AutoSkinMesh.LinkMode.ePlane)
        {
            AutoSkinMesh.PlaneLinkParam[] curr_plane_param = curr_mesh.m_planeParam;

            foreach (AutoSkinMesh other_mesh in other_meshs)
            {
                if (!other_mesh.IsTransparent())
                {
                    continue;
                }
                // Filled once, on the first transparent mesh. If no mesh is transparent it stays
                // empty, and plane mode yields only what the intersect_t pass adds.
                if (tmp_curr_t.Count == 0)
                {
                    foreach (var i in curr_triangles)
                    {
                        tmp_curr_t.Add(i);
                    }
                }
                Vector3[] other_vertices = other_mesh.init_vertices;
                int[] other_triangles = other_mesh.init_triangles;
                Dictionary<int, HashSet<int>> other_voxelTriangles = other_mesh.voxelTriangles;

                foreach (KeyValuePair<int, List<int>> item in curr_voxelVertices)
                {
                    int x = 0, y = 0, z = 0, id;
                    List<int> vertices = item.Value;
                    test_tris.Clear();
                    // All vertices in a cell share its key, so the key is decoded from the first
                    // vertex that belongs to curr_triangles and the loop then breaks. A cell with
                    // no such vertex leaves test_tris empty and is skipped.
                    foreach (var vertex_id in vertices)
                    {
                        if (!tmp_curr_t.Contains(vertex_id))
                        {
                            continue;
                        }
                        Voxel.HashDecode(item.Key, ref x, ref y, ref z);

                        for (int i = -1; i < 2; ++i)
                        {
                            for (int j = -1; j < 2; ++j)
                            {
                                for (int k = -1; k < 2; ++k)
                                {

                                    // Encodes neighbour cell (x+j, y+i, z+k) with 128 added to
                                    // each coordinate: y in bits 16 and up, x in bits 8 to 15, z
                                    // in the low 8 bits. Example: cell (0,0,0) gives
                                    // (128<<16)|(128<<8)|128 = 8421504. The 3x3x3 scan collects
                                    // candidate triangles of other_mesh from the cell and its 26
                                    // neighbours.
                                    id = (((y + i) + 128) << 16) | ((x + j + 128) << 8) | (z + k + 128);

                                    if (other_voxelTriangles.ContainsKey(id))
                                    {
                                        foreach (var tri_id in other_voxelTriangles[id])
                                        {
                                            test_tris.Add(tri_id);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }

                    if (test_tris.Count == 0)
                    {
                        continue;
                    }

                    foreach (var vertex_id in vertices)
                    {
                        if (!tmp_curr_t.Contains(vertex_id))
                        {
                            continue;
                        }
                        if (vertex_id >= curr_vertices.Length)
                        {
                            continue;
                        }

                        // Only a vertex that is its own vvMap entry, or whose mapped vertex is not
                        // in curr_triangles, is ray tested. Other duplicates copy the mapped
                        // vertex's value in the else branch, which works only if that vertex
                        // already got a value by this point.
                        if (curr_vvMap[vertex_id] == vertex_id || !tmp_curr_t.Contains(curr_vvMap[vertex_id]))
                        {
                            // By its use below, mi selects the mesh in mesh_list and ti selects a
                            // triangle in that mesh. triNormals are normalized, so t is a distance
                            // in model units.
                            Voxel.jointInt_split(curr_plane_param[vertex_id].link_tri_idx, ref mi, ref ti);
                            Vector3 curr_normal = curr_data_list[mi].triNormals[ti];
                            // x is the current cell's decoded coordinate, not a position. Cells
                            // with x from -6 to 6 accept hits down to t = -5, the rest only down
                            // to t = -2; in both cases hits up to 0.5 ahead along the normal
                            // count.
                            if (x >= -6 && x <= 6)
                            {
                                foreach (var tri_id in test_tris)
                                {
                                    if (IsLineCrossTriangle(ref curr_vertices[vertex_id], ref curr_normal, ref other_vertices[other_triangles[3 * tri_id]],
                                                            ref other_vertices[other_triangles[3 * tri_id + 1]], ref other_vertices[other_triangles[3 * tri_id + 2]],
                                                            ref u, ref v, ref t) == 1)
                                    {
                                        if (t > -5f && t <= 0.5f)
                                        {
                                            if (!tmp_extrusion.ContainsKey(vertex_id))
                                            {
                                                // The extra -1 pushes the vertex one unit past the
                                                // hit. Keeping the smallest value across all
                                                // triangles and meshes makes the deepest hit win.
                                                // Example: t = -0.3 stores -1.3.
                                                tmp_extrusion[vertex_id] = t - 1.0f;
                                            }
                                            else
                                            {
                                                if (tmp_extrusion[vertex_id] > t - 1.0f)
                                                {
                                                    tmp_extrusion[vertex_id] = t - 1.0f;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (var tri_id in test_tris)
                                {
                                    if (IsLineCrossTriangle(ref curr_vertices[vertex_id], ref curr_normal, ref other_vertices[other_triangles[3 * tri_id]],
                                                            ref other_vertices[other_triangles[3 * tri_id + 1]], ref other_vertices[other_triangles[3 * tri_id + 2]],
                                                            ref u, ref v, ref t) == 1)
                                    {
                                        if (t > -2f && t <= 0.5f)
                                        {
                                            if (!tmp_extrusion.ContainsKey(vertex_id))
                                            {
                                                tmp_extrusion[vertex_id] = t - 1.0f;
                                            }
                                            else
                                            {
                                                if (tmp_extrusion[vertex_id] > t - 1.0f)
                                                {
                                                    tmp_extrusion[vertex_id] = t - 1.0f;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (tmp_extrusion.ContainsKey(curr_vvMap[vertex_id]))
                        {
                            tmp_extrusion[vertex_id] = tmp_extrusion[curr_vvMap[vertex_id]];
                        }
                    }
                }
            }

            // Turns each scalar into a vector along the vertex's linked triangle normal. Each
            // stored value is t - 1 with t at most 0.5, so it is at most -0.5 and the vertex moves
            // against that normal: t = 0.2 gives -0.8 * normal.
            foreach (KeyValuePair<int, float> item in tmp_extrusion)
            {
                Voxel.jointInt_split(curr_plane_param[item.Key].link_tri_idx, ref mi, ref ti);
                Vector3 normal = curr_data_list[mi].triNormals[ti];
                invisible_extrusion[item.Key] = item.Value * normal;
            }

            // intersect_t is read as consecutive vertex triples, one per triangle, so its length
            // is taken to be a multiple of 3. invisible supplies known values for some vertices of
            // each triple.
            if (intersect_t.Count > 0)
            {
                HashSet<int> residual_tris = new HashSet<int>();
                HashSet<int> residual_vertices = new HashSet<int>();
                Dictionary<int, float> intersect_extrusion = new Dictionary<int, float>();
                bool has_first, has_second, has_third;
                float first_value = 0.0f, second_value = 0.0f, third_value = 0.0f;
                foreach (var tri_idx in model_residual_tri_idx)
                {
                    residual_tris.Add(tri_idx);
                }
                for (int pos = 0; pos < intersect_t.Count; pos += 3)
                {
                    if (has_first = invisible.ContainsKey(intersect_t[pos]))
                    {
                        first_value = invisible[intersect_t[pos]];
                    }
                    if (has_second = invisible.ContainsKey(intersect_t[pos + 1]))
                    {
                        second_value = invisible[intersect_t[pos + 1]];
                    }
                    if (has_third = invisible.ContainsKey(intersect_t[pos + 2]))
                    {
                        third_value = invisible[intersect_t[pos + 2]];
                    }
                    // A triple with all three or none of its vertices in invisible has nothing to
                    // interpolate and is skipped with a log line.
                    if (has_first && has_second && has_third || !has_first && !has_second && !has_third)
                    {
                        Debug.Log("*******************************Error Logic Raise! *******************");
                        continue;
                    }

                    // With one known value a, the known vertex gets a - 1 and both others get 0.9a
                    // - 1. Example: a = -2 gives -3 for it and -2.8 for the other two.
                    if (has_first && !has_second && !has_third)
                    {
                        second_value = third_value = 0.9f * first_value - 1.0f;
                        first_value -= 1.0f;
                    }
                    else if (!has_first && has_second && !has_third)
                    {
                        first_value = third_value = 0.9f * second_value - 1.0f;
                        second_value -= 1.0f;
                    }
                    else if (!has_first && !has_second && has_third)
                    {
                        first_value = second_value = 0.9f * third_value - 1.0f;
                        third_value -= 1.0f;
                    }
                    else if (has_first && has_second && !has_third)
                    {
                        // With two known values a and b, those vertices get a - 1 and b - 1, and
                        // the third gets 0.45(a + b) - 1, which is 0.9 times their mean minus 1.
                        // Example: a = -2, b = -4 gives -3, -5 and -3.7.
                        third_value = 0.45f * (first_value + second_value) - 1.0f;
                        first_value -= 1.0f;
                        second_value -= 1.0f;
                    }
                    else if (has_first && !has_second && has_third)
                    {
                        second_value = 0.45f * (first_value + third_value) - 1.0f;
                        first_value -= 1.0f;
                        third_value -= 1.0f;
                    }
                    else
                    {
                        // Remaining case: second and third known, first unknown.
                        first_value = 0.45f * (second_value + third_value) - 1.0f;
                        second_value -= 1.0f;
                        third_value -= 1.0f;
                    }

                    // A vertex shared by several triples keeps a running pairwise average, so
                    // later triples weigh more. Example: values -2, -4, -6 in that order give -2,
                    // then -3, then -4.5.
                    if (!intersect_extrusion.ContainsKey(intersect_t[pos]))
                    {
                        intersect_extrusion[intersect_t[pos]] = first_value;
                    }
                    else
                    {
                        intersect_extrusion[intersect_t[pos]] = 0.5f * (intersect_extrusion[intersect_t[pos]] + first_value);
                    }
                    if (!intersect_extrusion.ContainsKey(intersect_t[pos + 1]))
                    {
                        intersect_extrusion[intersect_t[pos + 1]] = second_value;
                    }
                    else
                    {
                        intersect_extrusion[intersect_t[pos + 1]] = 0.5f * (intersect_extrusion[intersect_t[pos + 1]] + second_value);
                    }
                    if (!intersect_extrusion.ContainsKey(intersect_t[pos + 2]))
                    {
                        intersect_extrusion[intersect_t[pos + 2]] = third_value;
                    }
                    else
                    {
                        intersect_extrusion[intersect_t[pos + 2]] = 0.5f * (intersect_extrusion[intersect_t[pos + 2]] + third_value);
                    }

                    // A triple is residual when any of its vertices links to a mesh-0 triangle
                    // listed in model_residual_tri_idx. The checks stop at the first match, and
                    // then all three vertices are marked.
                    bool is_residual = false;
                    Voxel.jointInt_split(curr_plane_param[intersect_t[pos]].link_tri_idx, ref mi, ref ti);
                    if (mi == 0 && residual_tris.Contains(ti))
                    {
                        is_residual = true;
                    }
                    else
                    {
                        Voxel.jointInt_split(curr_plane_param[intersect_t[pos + 1]].link_tri_idx, ref mi, ref ti);
                        if (mi == 0 && residual_tris.Contains(ti))
                        {
                            is_residual = true;
                        }
                        else
                        {
                            Voxel.jointInt_split(curr_plane_param[intersect_t[pos + 2]].link_tri_idx, ref mi, ref ti);
                            if (mi == 0 && residual_tris.Contains(ti))
                            {
                                is_residual = true;
                            }
                        }
                    }
                    if (is_residual)
                    {
                        residual_vertices.Add(intersect_t[pos]);
                        residual_vertices.Add(intersect_t[pos + 1]);
                        residual_vertices.Add(intersect_t[pos + 2]);
                    }
                }

                Vector3 tri_normal = Vector3.zero;
                // These results overwrite plane-mode values from tmp_extrusion for the same
                // vertex. Entries above zero are skipped, and so is a residual vertex whose
                // plane_offset ends above zero; either way any earlier value stays.
                foreach (KeyValuePair<int, float> item in intersect_extrusion)
                {
                    if (item.Value > 0f)
                    {
                        continue;
                    }
                    Voxel.jointInt_split(curr_plane_param[item.Key].link_tri_idx, ref mi, ref ti);
                    MeshData link_mesh = curr_data_list[mi];
                    tri_normal = link_mesh.triNormals[ti];
                    if (residual_vertices.Contains(item.Key))
                    {
                        Vector3[] link_vertices = link_mesh.vertices;
                        int[] link_triangles = link_mesh.triangles;
                        // plane_offset is the signed distance along the unit linked-triangle
                        // normal from the vertex to that triangle's plane, taken at its first
                        // corner in link_mesh.vertices. It is negative when the plane lies behind
                        // the vertex. Vertices not in invisible get 0.2 added, so their plane must
                        // be at least 0.2 behind them.
                        Vector3 to_plane = link_vertices[link_triangles[3 * ti]] - curr_mesh.init_vertices[item.Key];
                        float plane_offset = Vector3.Dot(tri_normal, to_plane);
                        if (!invisible.ContainsKey(item.Key))
                        {
                            plane_offset += 0.2f;
                        }
                        if (plane_offset > 0f)
                        {
                            continue;
                        }
                        // Keeps the larger, shallower of the two values, so a residual vertex
                        // moves no further than plane_offset along the normal. Example: value -3
                        // with plane_offset -1.2 gives -1.2; value -0.5 gives -0.5.
                        if (item.Value <= plane_offset)
                        {
                            invisible_extrusion[item.Key] = plane_offset * tri_normal;
                        }
                        else
                        {
                            invisible_extrusion[item.Key] = item.Value * tri_normal;
                        }
                    }
                    else
                    {
                        invisible_extrusion[item.Key] = item.Value * tri_normal;
                    }
                }
            }

            Debug.Log("===========MeshExtrusion cost ticks:" + (System.DateTime.Now.Ticks - start_ticks) / 10000 + "ms==============");
        }
		else{
			// Each linkIndex entry packs a mesh index and a vertex index in that mesh, split below
			// into mi and bi.
			int[] curr_linkIndex = curr_mesh.linkIndex;
            // Every vertex index used by the remaining triangles; vertices outside it are never moved.
            foreach (var i in curr_triangles)
            {
                tmp_curr_t.Add(i);
            }
            // Unlike plane mode, every other mesh is tested regardless of transparency, and a
            // later mesh overwrites an earlier mesh's result for the same vertex.
            foreach (AutoSkinMesh other_mesh in other_meshs)
            {
                Vector3[] other_vertices = other_mesh.init_vertices;
                int[] other_triangles = other_mesh.init_triangles;
                Dictionary<int, HashSet<int>> other_voxelTriangles = other_mesh.voxelTriangles;

                foreach (KeyValuePair<int, List<int>> item in curr_voxelVertices)
                {
                    int x = 0, y = 0, z = 0, id;
                    List<int> vertices = item.Value;
                    test_tris.Clear();
                    foreach (var vertex_id in vertices)
                    {
                        if (!tmp_curr_t.Contains(vertex_id))
                        {
                            continue;
                        }
                        Voxel.HashDecode(item.Key, ref x, ref y, ref z);

                        for (int i = -1; i < 2; ++i)
                        {
                            for (int j = -1; j < 2; ++j)
                            {
                                for (int k = -1; k < 2; ++k)
                                {

                                    id = (((y + i) + 128) << 16) | ((x + j + 128) << 8) | (z + k + 128);

                                    if (other_voxelTriangles.ContainsKey(id))
                                    {
                                        foreach (var tri_id in other_voxelTriangles[id])
                                        {
                                            test_tris.Add(tri_id);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    }

                    if (test_tris.Count == 0)
                    {
                        continue;
                    }

                    foreach (var vertex_id in vertices)
                    {
                        if (!tmp_curr_t.Contains(vertex_id))
                        {
                            continue;
                        }
                        if (vertex_id >= curr_vertices.Length)
                        {
                            continue;
                        }

                        // Only vertices that are their own vvMap entry are tested. A duplicate
                        // copies its mapped vertex's vector if that vertex already has one.
                        if (curr_vvMap[vertex_id] == vertex_id)
                        {
                            int bi = 0;
                            Voxel.jointInt_split(curr_linkIndex[vertex_id], ref mi, ref bi);
                            Vector3 link_normal = curr_data_list[mi].normals[bi];
                            // If the vertex normal agrees with its linked body normal (dot product
                            // over 0.5, under 60 degrees for unit normals), the vertex casts along
                            // its own normal. It accepts hits from 5 behind up to the vertex
                            // itself. Each accepted hit overwrites the last, so the final
                            // qualifying triangle in test_tris wins: t = -2 gives -3 times the
                            // normal.
                            if (Vector3.Dot(link_normal, curr_normals[vertex_id]) > 0.5f)
                            {
                                foreach (var tri_id in test_tris)
                                {
                                    if (IsLineCrossTriangle(ref curr_vertices[vertex_id], ref curr_normals[vertex_id], ref other_vertices[other_triangles[3 * tri_id]],
                                                            ref other_vertices[other_triangles[3 * tri_id + 1]], ref other_vertices[other_triangles[3 * tri_id + 2]],
                                                            ref u, ref v, ref t) == 1)
                                    {
                                        if (t > -5f && t <= 0.0f)
                                        {
                                            invisible_extrusion[vertex_id] = (t - 1.0f) * curr_normals[vertex_id];
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Otherwise the vertex casts along the linked normal and takes the
                                // first hit from 0.5 behind to 5 ahead, pushing back by t + 1
                                // lengths of that normal: t = 2 gives -3 * link_normal.
                                foreach (var tri_id in test_tris)
                                {
                                    if (IsLineCrossTriangle(ref curr_vertices[vertex_id], ref link_normal, ref other_vertices[other_triangles[3 * tri_id]],
                                                            ref other_vertices[other_triangles[3 * tri_id + 1]], ref other_vertices[other_triangles[3 * tri_id + 2]],
                                                            ref u, ref v, ref t) == 1)
                                    {
                                        if (t >= -0.5f && t < 5.0f)
                                        {
                                            invisible_extrusion[vertex_id] = -(t + 1.0f) * link_normal;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (invisible_extrusion.ContainsKey(curr_vvMap[vertex_id]))
                            {
                                invisible_extrusion[vertex_id] = invisible_extrusion[curr_vvMap[vertex_id]];
                            }
                        }
                    }
                }
            }
            Debug.Log("===========MeshExtrusion cost ticks:" + (System.DateTime.Now.Ticks - start_ticks) / 10000 + "ms==============");
		}


        return invisible_extrusion;
	}

    /// <summary>
    /// Intersects the infinite line through v0 with direction n against triangle (t_v0, t_v1, t_v2)
    /// using edge cross products and barycentric coordinates. Returns 1 on a hit, with u and v as
    /// barycentric weights of t_v1 and t_v2 and the hit point at v0 + t * n. So t counts lengths of
    /// n and is negative behind v0; callers filter t. Returns 0 when the line is parallel within
    /// mEpsilon or misses; u may already be overwritten then and t keeps its old value.
    /// </summary>
    public static int IsLineCrossTriangle(ref Vector3 v0, ref Vector3 n, ref Vector3 t_v0, ref Vector3 t_v1,
                                          ref Vector3 t_v2, ref float u, ref float v, ref float t)
    {
        float det, inv_det;

        //find vectors for two edges of the triangle
        Vector3 edge1 = t_v1 - t_v0;
        Vector3 edge2 = t_v2 - t_v0;

        //begin calculating determinant - also used to calculate U parameter
        Vector3 pvec = Vector3.Cross(n, edge2);

        //if determinant is near zero, ray lies in plane of triangle
        det = Vector3.Dot(pvec, edge1);

        if (det > -mEpsilon && det < mEpsilon)
        {
            return 0;
        }

        inv_det = 1.0f / det;

        //calculate distance from vert0 to ray origin
        Vector3 tvec = v0 - t_v0;

        //calculate U parameter and test bound
        u = Vector3.Dot(tvec, pvec) * inv_det;

        if (u < 0f || u > 1f)
        {
            return 0;
        }

        //prepare the qvec
        Vector3 qvec = Vector3.Cross(tvec, edge1);

        //calculate V parameter and test bound
        v = Vector3.Dot(n, qvec) * inv_det;

        // The sum bound has a 0.000001 slack, so hits right on the edge opposite t_v0 still count;
        // u and v have no slack.
        if (v < 0f || u + v > 1.000001f)
        {
            return 0;
        }

        //calculate t, ray intersects triangle
        t = Vector3.Dot(edge2, qvec) * inv_det;
        return 1;
    }

    /// <summary>
    /// Moves cloth vertices in place along normals computed from cloth_t. For each cloth vertex it
    /// collects line hits against body triangles lying wholly within the cloth's z range. When hits
    /// lie on both sides and the nearest hit ahead is closer than the nearest behind, the vertex
    /// moves just past that front hit. Both vertex arrays must be non-empty, and cloth_n supplies
    /// only a length that must exceed every index in cloth_t.
    /// </summary>
    public static void CorrectClothMeshByBody(Vector3[] body_v, int[] body_t, Vector3[] body_n,
                                             Vector3[] cloth_v, int[] cloth_t, Vector3[] cloth_n)
    {
        float max_x, max_y, max_z, min_x, min_y, min_z, u, v, t;
        u = v = t = 0;
        Vector3[] curr_n = new Vector3[cloth_n.Length];
        // Cloth bounds; the z range limits which body triangles are tested.
        min_x = max_x = cloth_v[0].x;
        min_y = max_y = cloth_v[0].y;
        min_z = max_z = cloth_v[0].z;
        for (int pos = 1; pos < cloth_v.Length; ++pos)
        {
            if (cloth_v[pos].x < min_x)
            {
                min_x = cloth_v[pos].x;
            }
            if (cloth_v[pos].x > max_x)
            {
                max_x = cloth_v[pos].x;
            }

            if (cloth_v[pos].y < min_y)
            {
                min_y = cloth_v[pos].y;
            }
            if (cloth_v[pos].y > max_y)
            {
                max_y = cloth_v[pos].y;
            }

            if (cloth_v[pos].z < min_z)
            {
                min_z = cloth_v[pos].z;
            }
            if (cloth_v[pos].z > max_z)
            {
                max_z = cloth_v[pos].z;
            }
        }

        float body_max_x, body_max_y, body_max_z, body_min_x, body_min_y, body_min_z;
        body_min_x = body_max_x = body_v[0].x;
        body_min_y = body_max_y = body_v[0].y;
        body_min_z = body_max_z = body_v[0].z;
        for (int pos = 1; pos < body_v.Length; ++pos)
        {
            if (body_v[pos].x < body_min_x)
            {
                body_min_x = body_v[pos].x;
            }
            if (body_v[pos].x > body_max_x)
            {
                body_max_x = body_v[pos].x;
            }

            if (body_v[pos].y < body_min_y)
            {
                body_min_y = body_v[pos].y;
            }
            if (body_v[pos].y > body_max_y)
            {
                body_max_y = body_v[pos].y;
            }

            if (body_v[pos].z < body_min_z)
            {
                body_min_z = body_v[pos].z;
            }
            if (body_v[pos].z > body_max_z)
            {
                body_max_z = body_v[pos].z;
            }
        }

        // Every corner of a triangle gets the same cross product, twice the triangle's area along
        // its face normal, negated. Summing gives an area-weighted vertex normal opposite the
        // winding normal. curr_n is computed before any vertex moves, so moves do not change it. A
        // vertex used by no triangle keeps a zero normal, fails the parallel test and never moves.
        for (int pos = 0; pos < cloth_t.Length; pos += 3)
        {
            curr_n[cloth_t[pos]] += -1.0f * Vector3.Cross(cloth_v[cloth_t[pos + 1]] - cloth_v[cloth_t[pos]], cloth_v[cloth_t[pos + 2]] - cloth_v[cloth_t[pos]]);
            curr_n[cloth_t[pos + 1]] += -1.0f * Vector3.Cross(cloth_v[cloth_t[pos + 2]] - cloth_v[cloth_t[pos + 1]], cloth_v[cloth_t[pos]] - cloth_v[cloth_t[pos + 1]]);
            curr_n[cloth_t[pos + 2]] += -1.0f * Vector3.Cross(cloth_v[cloth_t[pos]] - cloth_v[cloth_t[pos + 2]], cloth_v[cloth_t[pos + 1]] - cloth_v[cloth_t[pos + 2]]);
        }

        for (int pos = 0; pos < cloth_v.Length; ++pos)
        {
            List<float> cross_t_list = new List<float>();
            for (int lpos = 0; lpos < body_t.Length; lpos += 3)
            {
                Vector3 first_v = body_v[body_t[lpos]];
                Vector3 second_v = body_v[body_t[lpos + 1]];
                Vector3 third_v = body_v[body_t[lpos + 2]];

                // A body triangle is tested only if all three corners lie within the cloth's z
                // range, bounds included.
                if (first_v.z >= min_z && first_v.z <= max_z &&
                   second_v.z >= min_z && second_v.z <= max_z &&
                   third_v.z >= min_z && third_v.z <= max_z &&
                    IsLineCrossTriangle(ref cloth_v[pos], ref curr_n[pos],
                                      ref first_v, ref second_v, ref third_v,
                                      ref u, ref v, ref t) == 1)
                {
                    cross_t_list.Add(t);
                }
            }
            if (cross_t_list.Count == 0)
            {
                continue;
            }
            cross_t_list.Sort();
            // The vertex is handled only when hits lie on both sides: the smallest t below 0 and
            // the largest at 0 or above.
            if (cross_t_list[0] >= 0 || cross_t_list[cross_t_list.Count - 1] < 0)
            {
                continue;
            }
            float t1 = 0.0f, t2 = 0.0f;
            // Finds the first adjacent pair with opposite signs, so t1 is the last hit behind and
            // t2 the first hit ahead. If the first non-negative hit is exactly 0, no product is
            // negative and the loop ends holding the last pair.
            for (int lpos = 0; lpos < cross_t_list.Count - 1; ++lpos)
            {
                t1 = cross_t_list[lpos];
                t2 = cross_t_list[lpos + 1];
                if (t1 * t2 < 0)
                {
                    break;
                }
            }
            // The vertex moves only when the hit ahead is nearer than the hit behind. t counts in
            // lengths of the summed normal. Example: with a normal of length 2, hits at -3 and 1
            // move it by 2 + mEpsilon along the normal.
            if (Mathf.Abs(t1) > Mathf.Abs(t2))
            {
                cloth_v[pos] = (t2 * curr_n[pos].magnitude + mEpsilon) * curr_n[pos].normalized + cloth_v[pos];
            }
        }
    }
}
