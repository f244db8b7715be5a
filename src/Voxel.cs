/*
 * Buckets mesh vertices into cubic cells five units wide, each named by a packed integer hash, and
 * records which triangles touch each cell. HashEncode and HashDecode convert between positions and
 * cell indices; jointInt packs a mesh index with a vertex index so several meshes can share one
 * vertex map. Both Voxelization overloads fill caller-owned dictionaries in place, and a vertex
 * that vvMap sends to another vertex reuses that vertex's cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class Voxel
{
    public const int cubeSize = 5;

    //从浮点坐标到意义哈希的转换
    public static int HashEncode(ref Vector3 v)
    {
        int x, y, z;
        const float ratio = 1.0f / cubeSize;
		const int OFFSET = 128;
		// Each coordinate becomes floor(coord / 5) + 128 in its own byte. For (12, -3, 7): x =
		// 130, y = 127, z = 129, giving 127<<16 | 130<<8 | 129 = 8356481. The fields stay apart
		// only for cell indices -128 to 127, that is coordinates from -640 up to 640.
		x = OFFSET + Mathf.FloorToInt(v.x * ratio);
        y = OFFSET + Mathf.FloorToInt(v.y * ratio);
        z = OFFSET + Mathf.FloorToInt(v.z * ratio);
        return (y << 16) | (x << 8) | z;
    }

	public static void HashDecode(int hashvalue, ref int x, ref int y, ref int z)
	{
		const int mask = 0x000000ff;
		const int OFFSET = 128;
		// Yields cell indices, not positions: 8356481 decodes to x 2, y -1, z 1.
		z = (hashvalue & mask) - OFFSET;
		x = ((hashvalue >> 8) & mask) - OFFSET;
		y = ((hashvalue >> 16) & mask) - OFFSET;
	}

    public static int jointInt(int high_int, int low_int)
    {
        // The low part must fit in 24 bits; jointInt(2, 5) = 33554437, which splits back into 2
        // and 5.
        return high_int << 24 | low_int;
    }

    public static int jointInt_HighParam(int joint_int)
    {
        return joint_int >> 24;
    }

    public static void jointInt_split(int joint_int, ref int high_int, ref int low_int)
    {
        high_int = joint_int >> 24;
        low_int = joint_int & 0x00ffffff;
    }

    // 计算每个Voxel的顶点与三角形
    public static void Voxelization(Vector3[] vertices,
        Dictionary<int, int> vvMap,
        int[] triangles,
        Dictionary<int, List<int>> voxelVertices,
        Dictionary<int, HashSet<int>> voxelTriangles)
    {
        // Filled in vertex order, so vvMap must send each vertex to itself or to an earlier index,
        // and must hold every index.
        int[] _vertexIndexToVoxelHash = new int[vertices.Length];

        int key;
        if (vvMap != null)
        {
            int index = 0;
            foreach (Vector3 vert in vertices)
            {
                // A vertex mapped to itself is hashed from its own position; any other vertex
                // reuses its representative's cell, even if its own position lies elsewhere.
                if (vvMap[index] == index)
                {
                    Vector3 vert2 = vert;
                    key = Voxel.HashEncode(ref vert2);
                    if (!voxelVertices.ContainsKey(key))
                    {
                        voxelVertices[key] = new List<int>();
                    }
                }
                else
                {
                    key = _vertexIndexToVoxelHash[vvMap[index]];
                }
                _vertexIndexToVoxelHash[index] = key;
                voxelVertices[key].Add(index);
                ++index;
            }
        }
        else
        {
            for (int index = 0; index < vertices.Length; ++index)
            {
                key = Voxel.HashEncode(ref vertices[index]);
                _vertexIndexToVoxelHash[index] = key;
                if (!voxelVertices.ContainsKey(key))
                {
                    voxelVertices[key] = new List<int>();
                }
                voxelVertices[key].Add(index);
            }
        }

        if (voxelTriangles != null)
        {
            int tricounter = 0;
            int trinum = 0;
            while (tricounter < triangles.Length)
            {
                key = _vertexIndexToVoxelHash[triangles[tricounter]];
                if (!voxelTriangles.ContainsKey(key)) voxelTriangles[key] = new HashSet<int>();
                // A triangle is listed under the cell of each of its three corners; the HashSet
                // keeps it once when corners share a cell.
                voxelTriangles[key].Add(trinum);

                key = _vertexIndexToVoxelHash[triangles[tricounter + 1]];
                if (!voxelTriangles.ContainsKey(key)) voxelTriangles[key] = new HashSet<int>();
                voxelTriangles[key].Add(trinum);

                key = _vertexIndexToVoxelHash[triangles[tricounter + 2]];
                if (!voxelTriangles.ContainsKey(key)) voxelTriangles[key] = new HashSet<int>();
                voxelTriangles[key].Add(trinum);

                tricounter += 3;
                ++trinum; // 更新下一个三角形
            }
        }
    }

    // 计算每个Voxel的顶点
    public static void Voxelization(List<MeshData> mesh_list, Dictionary<int, int> vvMap)
    {
        // Keyed by jointInt(mesh index, vertex index), matching vvMap's keys; a representative
        // must come earlier in mesh and vertex order so its key is already here.
        Dictionary<int, int> cur_vertexIndexToVoxelHash = new Dictionary<int, int>();

        int key;
        int full_keys;
        if (vvMap != null)
        {
            int list_index = 0;
            int index = 0;
            foreach (MeshData md in mesh_list)
            {
                Dictionary<int, List<int>> voxelVertices = md.voxelVertices;
                index = 0;
                {
                    foreach (Vector3 verts in md.vertices)
                    {
                        full_keys = Voxel.jointInt(list_index, index);
                        key = 0;
                        if (vvMap[full_keys] == full_keys)
                        {
                            Vector3 vert2 = verts;
                            key = Voxel.HashEncode(ref vert2);
                            if (!voxelVertices.ContainsKey(key))
                            {
                                voxelVertices[key] = new List<int>();
                            }
                        }
                        else
                        {
                            key = cur_vertexIndexToVoxelHash[vvMap[full_keys]];
                            // A representative in another mesh has no list in this mesh's
                            // dictionary yet, so one is made here.
                            if (list_index != Voxel.jointInt_HighParam(vvMap[full_keys]))
                            {
                                if (!voxelVertices.ContainsKey(key))
                                {
                                    voxelVertices[key] = new List<int>();
                                }
                            }
                        }
                        cur_vertexIndexToVoxelHash[full_keys] = key;
                        if (!voxelVertices.ContainsKey(key))
                        {
                            Debug.Log(key);
                        }
                        else
                        {
                            voxelVertices[key].Add(index);
                            ++index;
                        }
                    }
                }
                list_index++;
            }
        }
        else
        {
            for (int list_index = 0; list_index < mesh_list.Count; list_index++)
            {
                MeshData md = mesh_list[list_index];
                Vector3[] vertices = md.vertices;
                Dictionary<int, List<int>> voxelVertices = md.voxelVertices;

                for (int i = 0; i < vertices.Length; ++i)
                {
                    full_keys = Voxel.jointInt(list_index, i);
                    key = Voxel.HashEncode(ref md.vertices[i]);
                    cur_vertexIndexToVoxelHash[full_keys] = key;
                    if (!voxelVertices.ContainsKey(key))
                    {
                        voxelVertices[key] = new List<int>();
                    }
                    voxelVertices[key].Add(i);
                }
            }
        }
    }
}
