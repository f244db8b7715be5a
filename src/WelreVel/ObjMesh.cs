/*
 * Reads mesh data from a compact binary form and turns it into Unity objects. Load reads a header
 * of four counts and a (name size, face count) pair per group, and checks that the declared sizes
 * add up to exactly the stream length. It then reads the vertex, normal and uv arrays and each
 * group's name and faces, and checks every face index against the array sizes. Instantiate builds
 * one child GameObject per group under a new parent, merging identical corner triples and
 * mirroring the x axis.
 */
using System;
using System.Text;
using UnityEngine;
using System.IO;
namespace WelreVel
{
    public struct ObjMesh
    {
        public Vector3[] vertices;
        public Vector3[] normals;
        public Vector2[] uv;
        public ObjMeshGroup[] groups;

        public struct ObjMeshHeader
        {
            /// <summary>
            /// The header has four 32-bit counts, so 16 bytes is the smallest valid stream (an
            /// empty mesh).
            /// </summary>
            public const int MinSize = 16;
            public int verticesLength;
            public int normalsLength;
            public int uvLength;
            public int[][] groupsInfo;
            public int groupLength;

            public static ObjMeshHeader Load(BinaryReader reader)
            {
                int verticesLength = reader.ReadInt32();
                int normalsLength = reader.ReadInt32();
                int uvLength = reader.ReadInt32();
                int groupLength = reader.ReadInt32();
                long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
                // Each group pair takes 8 bytes, so a group count above the remaining bytes / 8
                // cannot fit and is rejected before the infos array is allocated.
                if (verticesLength < 0 || normalsLength < 0 || uvLength < 0 || groupLength < 0 || groupLength > remaining / 8)
                {
                    throw new ArgumentException("the size is wrong", "buffers");
                }
                int[][] infos = new int[groupLength][];
                if (groupLength > 0)
                {
                    for (int i = 0; i < groupLength; i++)
                    {
                        int[] data = new int[]{
                    reader.ReadInt32(),
                    reader.ReadInt32()
                   };
                        infos[i] = data;
                    }
                }
                return new ObjMeshHeader()
                {
                    verticesLength = verticesLength,
                    normalsLength = normalsLength,
                    uvLength = uvLength,
                    groupLength = groupLength,
                    groupsInfo = infos
                };
            }

            /// <summary>
            /// Computes the same sum as ComputeBufferSize, but in int arithmetic and without the
            /// negative-size check; Load calls ComputeBufferSize instead.
            /// </summary>
            public int GetBufferSize()
            {
                int buffersize = MinSize;
                buffersize += verticesLength * 3 * 4;
                buffersize += normalsLength * 3 * 4;
                buffersize += uvLength * 2 * 4;
                if (groupsInfo != null)
                {
                    for (int i = 0; i < groupsInfo.Length; i++)
                    {
                        buffersize += 4 + 4;
                        int[] datas = groupsInfo[i];
                        buffersize += datas[0];
                        buffersize += 3 * 3 * 4 * datas[1];
                    }
                }
                return buffersize;
            }
        }
        /// <summary>
        /// Length is compared with the computed total, so the stream must hold exactly one mesh
        /// read from its start; disposing the reader also closes the stream.
        /// </summary>
        public static ObjMesh Load(Stream stream)
        {
            if (stream == null || stream.Length < ObjMeshHeader.MinSize)
            {
                throw new ArgumentException("buffers");
            }
            using (BinaryReader reader = new BinaryReader(stream))
            {
                ObjMesh.ObjMeshHeader header = ObjMesh.ObjMeshHeader.Load(reader);
                if (ComputeBufferSize(header) != stream.Length)
                {
                    throw new ArgumentException("the size is wrong", "buffers");
                }
                return ObjMesh.Load(reader, header);
            }

        }

        /// <summary>
        /// Total expected bytes: 16 for the header, 12 per vertex and per normal, 8 per uv, and per
        /// group 8 for its pair, its name bytes and 36 per face. E.g. 3 vertices, 0 normals, 3 uvs
        /// and one group with a 4-byte name and 1 face give 16+36+0+24+8+4+36 = 124. The sum uses
        /// long so large counts cannot overflow, and a negative group size returns -1, which never
        /// matches a stream length.
        /// </summary>
        private static long ComputeBufferSize(ObjMeshHeader header)
        {
            long buffersize = ObjMeshHeader.MinSize;
            buffersize += (long)header.verticesLength * 3 * 4;
            buffersize += (long)header.normalsLength * 3 * 4;
            buffersize += (long)header.uvLength * 2 * 4;
            if (header.groupsInfo != null)
            {
                for (int i = 0; i < header.groupsInfo.Length; i++)
                {
                    int[] datas = header.groupsInfo[i];
                    if (datas[0] < 0 || datas[1] < 0)
                    {
                        return -1;
                    }
                    buffersize += 4 + 4;
                    buffersize += datas[0];
                    buffersize += 3L * 3 * 4 * datas[1];
                }
            }
            return buffersize;
        }

        /// <summary>
        /// Each face holds three corners of (vertex, uv, normal) indices; the vertex index must be
        /// in range, while the uv and normal indices may also be -1 for "none".
        /// </summary>
        private static void CheckFaces(ObjMeshGroup[] groups, int vcount, int uvcount, int ncount)
        {
            foreach (ObjMeshGroup group in groups)
            {
                foreach (ObjFace face in group.faceData)
                {
                    int[] d = face.data;
                    for (int start = 0; start < 9; start += 3)
                    {
                        if (d[start] < 0 || d[start] >= vcount
                            || d[start + 1] < -1 || d[start + 1] >= uvcount
                            || d[start + 2] < -1 || d[start + 2] >= ncount)
                        {
                            throw new ArgumentException("the index is wrong", "buffers");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads in the same order the sizes were summed: vertices, normals, uvs, then each group's
        /// name and faces. Indices are checked only after everything is read.
        /// </summary>
        private static ObjMesh Load(BinaryReader reader, ObjMeshHeader header)
        {
            Vector3[] vertexdatas = new Vector3[header.verticesLength];
            Vector3[] normaldatas = new Vector3[header.normalsLength];
            Vector2[] uvdatas = new Vector2[header.uvLength];
            ObjMeshGroup[] groups = new ObjMeshGroup[header.groupLength];
            if (header.verticesLength > 0)
            {
                Utils.Read(reader, vertexdatas);
            }
            if (header.normalsLength > 0)
            {
                Utils.Read(reader, normaldatas);
            }

            if (header.uvLength > 0)
            {
                Utils.Read(reader, uvdatas);
            }

            if (header.groupLength > 0)
            {
                for (int i = 0; i < header.groupLength; i++)
                {
                    int[] ginfo = header.groupsInfo[i];
                    int namesize = ginfo[0];
                    int facedatasizse = ginfo[1];
                    groups[i] = ObjMeshGroup.Read(reader, namesize, facedatasizse);
                }
            }
            CheckFaces(groups, header.verticesLength, header.uvLength, header.normalsLength);
            return new ObjMesh()
            {
                vertices = vertexdatas,
                normals = normaldatas,
                uv = uvdatas,
                groups = groups
            };
        }
        /// <summary>
        /// Linear search for an identical (vertex, uv, normal) triple among the first itemscount
        /// items; returns -1 if there is none. This makes building a group quadratic in its corner
        /// count.
        /// </summary>
        private static int FindIndex(int[][] items, int itemscount, int[] item, int start)
        {
            for (int i = 0; i < itemscount; i++)
            {
                int[] _item = items[i];
                if (_item[0] == item[start] && _item[1] == item[start + 1] && _item[2] == item[start + 2])
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Each group gets its own mesh, whose vertices are rebuilt from the distinct triples its
        /// faces use.
        /// </summary>
        public GameObject Instantiate(string name)
        {
            Transform parent = new GameObject(name).transform;
            //循环mesh组
            foreach (ObjMeshGroup group in groups)
            {
                int facedatasLength = group.faceData.Length;
                int itemscount = 0;
                int[][] items = new int[facedatasLength * 3][];
                int[] indexs = new int[items.Length];
                //处理items and indexs
                for (int i = 0; i < facedatasLength; i++)
                {
                    ObjFace face = group.faceData[i];
                    for (int corner = 0; corner < 3; corner++)
                    {

                        // Corners are stored in reverse, e.g. face 1 fills triangle slots 5, 4, 3
                        // for corners 0, 1, 2; because negating x flips handedness, the reversed
                        // winding keeps the triangles facing outward.
                        int index = i * 3 + 2 - corner;
                        int start = corner * 3;
                        // A corner seen before reuses its vertex; a new one is appended, so
                        // itemscount ends up as the number of distinct triples.
                        if ((indexs[index] = FindIndex(items, itemscount, face.data, start)) == -1)
                        {
                            items[itemscount++] = new int[] { face.data[start], face.data[start + 1], face.data[start + 2] };
                            indexs[index] = itemscount - 1;
                        }
                    }
                }

                Vector3[] _vertexdata = new Vector3[itemscount];
                Vector3[] _normaldata = new Vector3[itemscount];
                Vector2[] uvdata = new Vector2[itemscount];
                for (int i = 0; i < itemscount; i++)
                {
                    int[] item = items[i];
                    _vertexdata[i] = this.vertices[item[0]];
                    _vertexdata[i].x = -_vertexdata[i].x;
                    // A uv or normal index of -1 leaves the default zero vector.
                    if (item[1] != -1)
                    {
                        uvdata[i] = this.uv[item[1]];
                    }

                    if (item[2] != -1)
                    {
                        _normaldata[i] = this.normals[item[2]];
                        _normaldata[i].x = -_normaldata[i].x;
                    }
                }

                GameObject obj = new GameObject(group.name, typeof(MeshFilter), typeof(MeshRenderer));
                Mesh mesh = obj.GetComponent<MeshFilter>().mesh;
                mesh.vertices = _vertexdata;
                mesh.uv = uvdata;
                mesh.triangles = indexs;
                // Normals are assigned only when the whole mesh has some; otherwise Unity computes
                // them from the triangles.
                if (normals.Length != 0)
                {
                    mesh.normals = _normaldata;
                }
                else
                {
                    mesh.RecalculateNormals();
                }
                mesh.Optimize();
                // Passing false keeps the mesh data readable on the CPU after upload.
                mesh.UploadMeshData(false);
                mesh.RecalculateBounds();
                obj.transform.parent = parent;
            }
            return parent.gameObject;
        }
    }

    public struct ObjMeshGroup
    {
        public string name;
        public ObjFace[] faceData;

        /// <summary>
        /// Writes the name's UTF-8 bytes and then each face, with no length prefix; the sizes go in
        /// the header pairs.
        /// </summary>
        public void Fill(BinaryWriter writer)
        {
            if (!string.IsNullOrEmpty(name))
            {
                byte[] nameBuffer = Encoding.UTF8.GetBytes(name);
                writer.Write(nameBuffer);
            }
            if (faceData != null && faceData.Length != 0)
            {
                for (int i = 0; i < faceData.Length; i++)
                {
                    faceData[i].Fill(writer);
                }
            }
        }

        public static ObjMeshGroup Read(BinaryReader reader, int namesize, int fsize)
        {
            // The name stays an empty string when namesize is 0.
            string name = string.Empty;
            if (namesize > 0)
            {
                byte[] nameBuffer = reader.ReadBytes(namesize);
                name = Encoding.UTF8.GetString(nameBuffer);
            }
            ObjFace[] faceData = new ObjFace[fsize];
            if (fsize > 0)
            {
                for (int i = 0; i < fsize; i++)
                {
                    faceData[i] = ObjFace.Read(reader);
                }
            }
            return new ObjMeshGroup()
            {
                name = name,
                faceData = faceData
            };
        }
    }

    public struct ObjFace
    {
        /// <summary>
        /// Nine ints: the vertex, uv and normal index for each of the three corners.
        /// </summary>
        int[] _data;

        public ObjFace(int[] data)
        {
            _data = data;
        }

        public int[] data
        {
            get { return _data; }
        }

        public void Fill(BinaryWriter writer)
        {
            for (int i = 0; i < _data.Length; i++)
            {
                writer.Write(_data[i]);
            }
        }

        /// <summary>
        /// A face is always nine 32-bit ints, 36 bytes.
        /// </summary>
        public static ObjFace Read(BinaryReader reader)
        {
            int[] d = new int[9];
            for (int i = 0; i < 9; i++)
            {
                d[i] = reader.ReadInt32();
            }
            return new ObjFace(d);
        }
    }
}
