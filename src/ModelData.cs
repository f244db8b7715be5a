/*
 * Bakes each SkinnedMeshRenderer's current pose into a MeshData copy. Per mesh, it precomputes
 * unit triangle normals and a table of the triangles around each distinct position. One vvMap
 * spans all meshes and sends every vertex to the first vertex with the same position. Voxelization
 * runs last on the finished list and vvMap. The object also keeps a leg vertex set and an armpit
 * point for later calls to fill and query.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One body mesh baked for fitting: its arrays, per-triangle normals, the triangles around each
/// vertex and the voxel cells of its vertices.
/// </summary>
public class MeshData
{
	public Vector3[] vertices;
	public Vector3[] normals;
	public int[] triangles;
	public Vector3[] triNormals;
	public Dictionary<int, HashSet<int>> neighborTriTable;
	public Dictionary<int, List<int>> voxelVertices;
}

public class ModelData
{
	public List<MeshData> mesh_list;

	/// <summary>
	/// Indices into mesh_list[0].vertices, filled by InitLegIndexes and null until then.
	/// </summary>
	public HashSet<int> _leg_vertice_indexes;

	public Vector3 _vertex_armpit = Vector3.zero;

    /// <summary>
    /// Keys are Voxel.jointInt(mesh index, vertex index); each maps to the joined id of the first
    /// vertex, in mesh_list order, with an equal position.
    /// </summary>
    public Dictionary<int, int> vvMap;

    private eModelType eMType;
    private bool bInit = false;
	/// <summary>
	/// Baking captures the renderer's pose at construction time. bInit turns true only after
	/// preprocessing and voxelization finish.
	/// </summary>
	public ModelData(List<SkinnedMeshRenderer> smr_list, eModelType eType)
	{
        eMType = eType;
		mesh_list = new List<MeshData>();

		foreach (SkinnedMeshRenderer smr in smr_list)
		{

			Mesh bake_mesh = new Mesh();
			smr.BakeMesh(bake_mesh);
			MeshData mesh_data = new MeshData();
			mesh_data.vertices = new Vector3[bake_mesh.vertices.Length];
			bake_mesh.vertices.CopyTo(mesh_data.vertices, 0);
			mesh_data.normals = new Vector3[bake_mesh.normals.Length];
			bake_mesh.normals.CopyTo(mesh_data.normals, 0);
			mesh_data.triangles = new int[bake_mesh.triangles.Length];
			bake_mesh.triangles.CopyTo(mesh_data.triangles, 0);
			mesh_data.triNormals = new Vector3[bake_mesh.triangles.Length / 3];
			// The arrays are copied, so the baked mesh is not kept.
			Object.Destroy(bake_mesh);
			mesh_data.neighborTriTable = new Dictionary<int, HashSet<int>>();
			mesh_data.voxelVertices = new Dictionary<int, List<int>>();
			mesh_list.Add(mesh_data);
		}
        long start_ticks = System.DateTime.Now.Ticks;
        vvMap = new Dictionary<int, int>();
		MeshPreprocess();	
        Debug.Log("Model MeshPreprocess cost ticks:" + (System.DateTime.Now.Ticks - start_ticks) / 10000 + "ms");
        bInit = true;
	}

    /// <summary>
    /// Static, so one map keyed by model type is shared by all instances.
    /// </summary>
    public static Dictionary<eModelType, ModelData> _model_data = new Dictionary<eModelType, ModelData>();
	private void MeshPreprocess()
	{
        int vertex_joined;
        Vector3 edge1, edge2;

        // cur_unique_vertex spans all meshes and records each position's first joined id.
        // cur_v_mapv and curr_v_first are reset per mesh and give the in-mesh first index for each
        // position. Positions merge only when they are equal as dictionary keys.
        Dictionary<Vector3, int> cur_unique_vertex = new Dictionary<Vector3, int>();
        Dictionary<int, int> cur_v_mapv = new Dictionary<int, int>();
        Dictionary<Vector3, int> curr_v_first = new Dictionary<Vector3, int>();

		int mesh_index = 0;
		int vertex_id = 0;
		foreach (MeshData mesh in mesh_list)
		{
            cur_v_mapv.Clear();
            curr_v_first.Clear();
			vertex_id = 0;
			foreach (Vector3 curr_v in mesh.vertices)
			{
				vertex_joined = Voxel.jointInt(mesh_index, vertex_id);
				if (!curr_v_first.ContainsKey(curr_v))
				{
					curr_v_first[curr_v] = vertex_id;
					cur_v_mapv[vertex_id] = vertex_id;
                    if (!cur_unique_vertex.ContainsKey(curr_v))
                    {
                        cur_unique_vertex[curr_v] = vertex_joined;
                        vvMap[vertex_joined] = vertex_joined;
                    }
                    else
                    {
                        vvMap[vertex_joined] = cur_unique_vertex[curr_v];
                    }			
				}
				else
				{
                    cur_v_mapv[vertex_id] = curr_v_first[curr_v];
                    vvMap[vertex_joined] = cur_unique_vertex[curr_v];
				}
				vertex_id++;
			}

            Vector3[] curr_vertices = mesh.vertices;
            int[] curr_triangles = mesh.triangles;
            Vector3[] curr_triNormals = mesh.triNormals;
            Dictionary<int, HashSet<int>> curr_neighborTriTable = mesh.neighborTriTable;
			int tricounter = 0, trinum = 0;
			// Walks the triangles three indices at a time. It stores the normalized cross of the
			// two edges from the first corner, then files the triangle number under each corner's
			// in-mesh first index, so duplicate positions share one neighbour set.
			while (tricounter < curr_triangles.Length)
			{
                edge1 = curr_vertices[curr_triangles[tricounter + 1]] - curr_vertices[curr_triangles[tricounter]];
                edge2 = curr_vertices[curr_triangles[tricounter + 2]] - curr_vertices[curr_triangles[tricounter]];
                curr_triNormals[trinum] = Vector3.Normalize(Vector3.Cross(edge1, edge2));
                if (!curr_neighborTriTable.ContainsKey(cur_v_mapv[curr_triangles[tricounter]]))
                {
                    curr_neighborTriTable[cur_v_mapv[curr_triangles[tricounter]]] = new HashSet<int>();
                }
                curr_neighborTriTable[cur_v_mapv[curr_triangles[tricounter]]].Add(trinum);
                if (!curr_neighborTriTable.ContainsKey(cur_v_mapv[curr_triangles[tricounter + 1]]))
                {
                    curr_neighborTriTable[cur_v_mapv[curr_triangles[tricounter + 1]]] = new HashSet<int>();
                }
                curr_neighborTriTable[cur_v_mapv[curr_triangles[tricounter + 1]]].Add(trinum);
                if (!curr_neighborTriTable.ContainsKey(cur_v_mapv[curr_triangles[tricounter + 2]]))
                {
                    curr_neighborTriTable[cur_v_mapv[curr_triangles[tricounter + 2]]] = new HashSet<int>();
                }
                curr_neighborTriTable[cur_v_mapv[curr_triangles[tricounter + 2]]].Add(trinum);

				tricounter += 3;
				trinum++;
			}
			mesh_index++;
		}
		
		{
			// Runs after every mesh is processed, so it sees the complete vvMap.
			Voxel.Voxelization(mesh_list, vvMap);
		}
	}

	/// <summary>
	/// Collects indices of mesh-0 vertices whose x and y fall in leg_rect, min inclusive and max
	/// exclusive. z is ignored, and each call replaces the previous set.
	/// </summary>
	public void InitLegIndexes(Rect leg_rect)
	{
		int index = 0;
		_leg_vertice_indexes = new HashSet<int>();
		foreach (Vector3 v in mesh_list[0].vertices)
		{
			if (v.x >= leg_rect.xMin && v.x < leg_rect.xMax && v.y >= leg_rect.yMin && v.y < leg_rect.yMax)
			{
				_leg_vertice_indexes.Add(index);
			}
			index++;
		}
	}

    public bool IsInited()
    {
        return bInit;
    }
    public eModelType GetModelType()
    {
        return eMType;
    }

	public void SetArmpit(Vector3 v)
	{
		_vertex_armpit = v;
	}

    /// <summary>
    /// For the female type, x must lie from 2 below to 3 above the armpit x, or in the band
    /// mirrored about x = 0. y must lie from 5 below to 1 above, all bounds open. Example: armpit
    /// (10, 50) accepts x in (8, 13) or (-13, -8) with y in (45, 51). Other types always pass.
    /// </summary>
    public bool IsInArmpitRegion(ref Vector3 v)
    {
        if (eMType == eModelType.Female)
        {

            return (v.x > _vertex_armpit.x - 2.0f && v.x < _vertex_armpit.x + 3.0f ||
                    v.x > -1.0f * _vertex_armpit.x - 3.0f && v.x < -1.0f * _vertex_armpit.x + 2.0f) &&
                   (v.y > _vertex_armpit.y - 5.0f && v.y < _vertex_armpit.y + 1.0f);
        }
        else
        {
            return true;
        }
    }
}
