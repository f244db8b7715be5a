/*
 * Binds each vertex of a garment mesh to a body mesh taken from ModelData, and later re-poses the
 * garment by following the body's baked vertices and normals. The constructor copies the garment's
 * rest geometry and builds the duplicate-vertex map and voxel tables in MeshPreprocess. It then
 * starts a worker thread that runs InitNewMesh, which fills the link data with GetLinkPoint or
 * GetLinkPlane_Ex depending on the static eMode. RefreshMesh does nothing until bInit turns true;
 * after that, each call rebuilds every garment vertex from its linked body vertex or triangle plus
 * a rotated offset, and writes the result back to the mesh. MeshCollisionShift and MeshReset
 * adjust or restore the stored offsets between refreshes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

/// <summary>
/// 自动蒙皮Mesh
/// 利用原始人体mesh(含顶点、法线、三角形数据）以及预先计算处理过的contour (人体的压缩表达)来计算人体碰撞时的实时蒙皮数据
/// </summary>
public class AutoSkinMesh
{
    
    private const int m_Radius = 5;
    
    #region member data
    /// <summary>
    /// Slack added to the squared nearest-vertex distance when GetLinkPlane_Ex discards triangles
    /// whose plane is too far, so a plane at exactly that distance is kept.
    /// </summary>
    private const float mEpsilon = 1e-6f;
    private const int female_crotch_idx = 348;
    /// <summary>
    /// Upper bound on how many voxels the fallback search in GetLinkPlane_Ex adds when none of the
    /// eight corner voxels around a vertex holds body vertices.
    /// </summary>
    private const int Max_Voxels = 8;
    /// <summary>
    /// Mesh taken from the MeshFilter; RefreshMesh writes the posed vertices and normals into it
    /// and MeshReset writes its triangles.
    /// </summary>
    public Mesh _mesh;
    public string name;
    private eModelType eMType;
    private eAutoSkinMeshType eASMType;
    /// <summary>
    /// Body data selected by the model type; its mesh_list, vvMap, leg vertex set and neighbour
    /// tables are read by the link builders and by RefreshMesh.
    /// </summary>
    public ModelData model_data;
    /// <summary>
    /// Indices into model_data.mesh_list that the garment may link to; the constructor keeps only
    /// in-range entries and uses mesh 0 when the given list is empty.
    /// </summary>
    public HashSet<int> model_mesh_set;
    /// <summary>
    /// Rest-pose copies of the garment geometry; the worker reads init_vertices, and RefreshMesh
    /// rotates init_normals on every call.
    /// </summary>
    public Vector3[] init_vertices;
    public Vector3[] init_normals;
    public int[] init_triangles;
    /// <summary>
    /// Output buffers reused by every RefreshMesh call and then assigned to the mesh.
    /// </summary>
    private Vector3[] _refresh_vertices;
    private Vector3[] _refresh_normals;
    /// <summary>
    /// Per garment vertex, a Voxel.jointInt value packing a body mesh index and a vertex index of
    /// that mesh, split again with Voxel.jointInt_split; in plane mode it names the nearest body
    /// vertex, whose normal drives the rotation.
    /// </summary>
    public int[] linkIndex;
    /// <summary>
    /// Per garment vertex, the vector in rest space from its anchor on the body (a vertex in point
    /// mode, the nearest point of a triangle in plane mode) to the vertex; RefreshMesh rotates it
    /// and adds it to the posed anchor.
    /// </summary>
    private Vector3[] linkOffset = null;
    /// <summary>
    /// Baseline copy of linkOffset made on the first MeshCollisionShift, so later shifts and
    /// MeshReset start from the unshifted offsets.
    /// </summary>
    private Vector3[] linkOffset_bak = null;
    //布料mesh顶点对应的蒙皮数据：顶点挂在模型mesh的哪个三角面上，以及顶点到该三角面的距离  
    public PlaneLinkParam[] m_planeParam; 
    public Dictionary<int, List<int>> voxelVertices;  //体素网格编码-->顶点集合，用于提取体素附近的原始mesh顶点，属于int inflate-->vertex-id list
    public Dictionary<int, HashSet<int>> voxelTriangles; //体素网格编码-->三角面集合，用于提取可能包含原始面

    /// <summary>
    /// A canonical index never exceeds its own index, so the link data of the canonical vertex is
    /// ready by the time a duplicate is visited.
    /// </summary>
    public Dictionary<int, int> vvMap;    //原始mesh中可能包含重复顶点，该map用于建立同一顶点到同一个shareIndex的map
    private bool bTransparent = false;
    /// <summary>
    /// Volatile so the thread calling RefreshMesh sees the worker's write; it is set last, after
    /// the link arrays are filled.
    /// </summary>
    private volatile bool bInit = false;       //标示自动蒙皮数据是否计算完毕   

    /// <summary>
    /// Invoked from the worker thread once linking ends, so it runs off Unity's main thread when
    /// started by the constructor.
    /// </summary>
    public InitDone _on_init_done = null;
    /// <summary>
    /// Static, so one value governs every instance; RefreshMesh must see the same mode the worker
    /// linked with, because plane mode reads m_planeParam, which point mode never allocates.
    /// </summary>
    public static LinkMode eMode = LinkMode.ePlane; 
    
    /// <summary>
    /// 下面为新增：布料Z轴转动
    /// </summary>
    private Dictionary<int, float> dragPoints = null;
    /// <summary>
    /// Smallest and largest drag offsets, widened vertex by vertex in GetLinkPlane_Ex; they start
    /// at 0 and 10000 so the first sample above or below them takes over.
    /// </summary>
    private float drag_max_offset = 0;
    private float drag_min_offset = 10000;
    /// <summary>
    /// Height that drag points are pulled to in RefreshMesh.
    /// </summary>
    private float yGround = 9;
    /// <summary>
    /// Rest height at or below which MeshPreprocess records a vertex as a drag point.
    /// </summary>
    private float drag_threshold = 15;
    /// <summary>
    /// Offset length a drag point must exceed before RefreshMesh moves it at all.
    /// </summary>
    private float drag_offset_threshold = 5;
    #endregion

    #region public function
    /// <summary>
    /// Polled to learn when the worker has finished linking; RefreshMesh ignores calls until then.
    /// </summary>
    public bool IsInitDone()
    {
        return bInit;
    }

    public bool IsTransparent()
    {
        return bTransparent;
    }

    public eModelType GetModelType() { return eMType; }
    public eAutoSkinMeshType GetAutoSkinMeshType() { return eASMType; }
    #endregion

    #region Main:构造函数-->自动蒙皮构建代码入口
    /// <summary>
    /// Runs on the calling thread up to MeshPreprocess, then hands linking to a new thread, so the
    /// object returns before its link data exists; callers wait for IsInitDone or the callback.
    /// </summary>
    public AutoSkinMesh(MeshFilter meshf, eModelType eType, List<int> model_mesh_list, eAutoSkinMeshType type, InitDone init_done)
    {
        /// 1.构造成员
        long tick_start = DateTime.Now.Ticks; 
        // MeshFilter.mesh gives this filter its own mesh instance, so the vertex writes in
        // RefreshMesh do not alter a shared asset.
        _mesh = meshf.mesh;  
        name = meshf.gameObject.name;
        eMType = eType;
        eASMType = type;

        model_data = ModelData._model_data[eMType];

        // Each instance keeps its own callback, which its worker calls when it finishes.
        _on_init_done = init_done;

        // The transparency flag depends only on the shader name containing Alpha or Vegetation; it
        // is stored for IsTransparent and plays no part in the skinning.
        if (meshf.renderer.material.shader.name.Contains("Alpha") ||
            meshf.renderer.material.shader.name.Contains("Vegetation")) bTransparent = true;
        else bTransparent = false;

        model_mesh_set = new HashSet<int>();
        // An empty selection falls back to body mesh 0; out-of-range indices in a non-empty list
        // are dropped, which can leave the set empty.
        if (model_mesh_list.Count == 0)
            model_mesh_set.Add(0);
        else{
            foreach (var mi in model_mesh_list)
			{
                if (mi >= 0 && mi < model_data.mesh_list.Count) model_mesh_set.Add(mi);
			}
        }

        // The copies keep the rest pose intact when RefreshMesh later overwrites the mesh data.
        init_vertices = new Vector3[_mesh.vertices.Length];
        _mesh.vertices.CopyTo(init_vertices, 0);
        _refresh_vertices = new Vector3[_mesh.vertices.Length];
        _mesh.vertices.CopyTo(_refresh_vertices, 0);
        init_normals = new Vector3[_mesh.normals.Length];
        _mesh.normals.CopyTo(init_normals, 0);
        _refresh_normals = new Vector3[_mesh.normals.Length];
        _mesh.normals.CopyTo(_refresh_normals, 0);
        init_triangles = new int[_mesh.triangles.Length];
        _mesh.triangles.CopyTo(init_triangles, 0);

        vvMap = new Dictionary<int, int>();
        voxelVertices = new Dictionary<int, List<int>>();
        voxelTriangles = new Dictionary<int, HashSet<int>>();

        // Both link arrays are sized per garment vertex and allocated here, so the worker only has
        // to fill them.
        linkIndex = new int[_mesh.vertices.Length];
        linkOffset = new Vector3[_mesh.vertices.Length];
        
        /// 2.网格预处理：主要是建立顶点spatial hash index->voxelVertices & voxelTriangles
        MeshPreprocess();

        Debug.Log("AutoSkinMesh Initialization cost ticks:" + (DateTime.Now.Ticks - tick_start) / 10000f + "ms #########################");

        #region MultiThread
        // The thread handle is not kept; completion is signalled only through bInit and
        // _on_init_done.
        Thread m_thread = new Thread(InitNewMesh);
        m_thread.Start();  
        #endregion
    }
    #endregion

    #region 网格预处理:主要是建立顶点spatial hash index->voxelVertices & voxelTriangles
    /// <summary>
    /// Groups garment vertices with identical positions, marks low vertices as drag candidates and
    /// voxelizes the mesh. Positions are compared as exact Vector3 dictionary keys, so vertices
    /// that differ by any rounding stay separate. Example: if vertices 3 and 10 share a position,
    /// vvMap[3] = 3 and vvMap[10] = 3.
    /// </summary>
    private void MeshPreprocess() 
    {
        long tick_start = DateTime.Now.Ticks;
        //1.构建顶点shareIndex
        Dictionary<Vector3, int> dupVerticesMap = new Dictionary<Vector3, int>();
        dragPoints = new Dictionary<int, float>();
        Debug.Log("init_vertices length:" + init_vertices.Length + "  ###########################");
        int t_i = 0;
        foreach (Vector3 v in init_vertices)
        {
            //1）顶点shareIndex
            if (!dupVerticesMap.ContainsKey(v))
            {
                dupVerticesMap[v] = t_i;
                vvMap[t_i] = t_i;
            }
            else
            {
                vvMap[t_i] = dupVerticesMap[v];
            }
            // Every vertex with rest y at or below drag_threshold gets a placeholder 0;
            // GetLinkPlane_Ex replaces it with the offset length.
            if (v.y <= drag_threshold) dragPoints.Add(t_i, 0);
            t_i++;
        }

        //2）体素化：计算
        Voxel.Voxelization(init_vertices, vvMap, init_triangles, voxelVertices, voxelTriangles);
        Debug.Log("*******************~~~~~~~AutoSkin MeshPreprocess cost ticks:" + (DateTime.Now.Ticks - tick_start) / 10000L
          + "ms~~~~~~~~***");
    }
    #endregion

    #region Link Point
    /// <summary>
    /// Linear scan for the body vertex nearest to mesh_v among those whose y lies strictly within 5
    /// of mesh_v.y; offset is mesh_v minus that vertex. If no vertex falls in the band, index stays
    /// 0 and offset stays zero.
    /// </summary>
    private static void GetNearestPoint(Vector3 mesh_v, ref Vector3[] body_v, out int index, out Vector3 offset)
    {
        float min_dis = 1000000f, t_dis;
        Vector3 _t_off = Vector3.zero;
        index = 0;
        offset = Vector3.zero;
        for (int i = 0; i < body_v.Length; i++)
        {
            if ((body_v[i].y < mesh_v.y + 5) && (body_v[i].y > mesh_v.y - 5))
            {
                _t_off = mesh_v - body_v[i];
                t_dis = _t_off.magnitude;
                if (t_dis < min_dis)
                {
                    index = i;
                    min_dis = t_dis;
                    offset = _t_off;
                }
            }
        }
    }

    /// <summary>
    /// Point-mode linking. For each canonical garment vertex it scans every vertex of every
    /// selected body mesh inside an inclusive y band of ±5, and keeps the nearest across all
    /// meshes, since min_dis is reset per garment vertex, not per mesh. Duplicates copy their
    /// canonical vertex's link. A vertex with no body vertex in the band keeps the linkIndex and
    /// linkOffset values it already had.
    /// </summary>
    private void GetLinkPoint()
    {
        float min_dis = 1000000f, t_dis;
        Vector3 _t_off = Vector3.zero;
        int mi = 0, vi = 0;

        foreach (Vector3 mesh_v in init_vertices)
        {
            if (vvMap[vi] == vi)
            {
                mi = 0; min_dis = 1000000f;
                foreach (var mmesh in model_data.mesh_list)
                {
                    // Skipped meshes still advance mi, so mi stays equal to the mesh_list index
                    // that jointInt packs.
                    if (!model_mesh_set.Contains(mi)) { mi++; continue; }
                    int bi = 0;
                    foreach (var mbody_v in mmesh.vertices)
                    {
                        if ((mbody_v.y <= mesh_v.y + 5) && (mbody_v.y >= mesh_v.y - 5))
                        {
                            _t_off = mesh_v - mbody_v;
                            t_dis = _t_off.magnitude;
                            if (t_dis < min_dis)
                            {
                                linkIndex[vi] = Voxel.jointInt(mi, bi);
                                linkOffset[vi] = _t_off;
                                min_dis = t_dis;
                            }
                        }
                        bi++;
                    }
                    mi++;
                }
            }
            else
            {
                linkIndex[vi] = linkIndex[vvMap[vi]];
                linkOffset[vi] = linkOffset[vvMap[vi]];
            }
            vi++;
        }
    }
    #endregion
    #region quick sort
    /// <summary>
    /// Sorts list[start..end] in place by ascending Key, so GetLinkPlane_Ex can read the nearest
    /// entry at index 0 and stop at the first entry past its cut-off. The median-of-three pivot is
    /// parked at end during partitioning and swapped into its final slot k afterwards.
    /// </summary>
    static private void QuickSort(List<KeyValuePair<float,int>> list, int start, int end)
    {
        if (end <= start) return;
        int pivotIndex = FindPivot(list, start, end);
        swap(list, pivotIndex, end);
        int k = Partition(list, start, end, list[end].Key);
        swap(list, k, end);
        QuickSort(list, start, k - 1);
        QuickSort(list, k + 1, end);
    }
    /// <summary>
    /// Moves keys below pivotValue to the left and keys above it to the right with two inward
    /// scans, swapping each out-of-place pair, and returns the first index of the right part. The
    /// pivot stored at list[end] halts the forward scan, because its key is not below pivotValue.
    /// </summary>
    static private int Partition(List<KeyValuePair<float, int>> list, int start, int end, float pivotValue)
    {
        start--;
        while (true)
        {
            KeyValuePair<float, int> transfer;
            do { start++; transfer = list[start]; } while (transfer.Key < pivotValue);
            if (start > end) break;
            do { end--; if (end <= 0) break; transfer = list[end]; } while (transfer.Key > pivotValue);
            if (start > end) break;
            swap(list, start, end);
        }
        return start;
    }

    /// <summary>
    /// Returns the index of the median of the first, middle and last keys. A negative product means
    /// that value lies strictly between the other two: head 5, mid 1, tail 9 gives (5-9)*(5-1) =
    /// -16, so start is chosen. Ties give a zero product and fall through to the next test, ending
    /// at mid.
    /// </summary>
    static private int FindPivot(List<KeyValuePair<float, int>> list, int start, int end)
    {

        var headValue = list[start].Key;
        var tailValue = list[end].Key;
        int mid = (start + end) / 2;
        var midValue = list[mid].Key;

        float dhead = (headValue - tailValue) * (headValue - midValue);
        if (dhead < 0) return start;
        float dtail = (tailValue - headValue) * (tailValue - midValue);
        if (dtail < 0) return end;

        return mid;
    }

    static private void swap(List<KeyValuePair<float, int>> list, int a, int b)
    {
        KeyValuePair<float, int> t = list[a];
        list[a] = list[b];
        list[b] = t;
    }
    /// <summary>
    /// Ascending comparison by Key, in the form a Comparison delegate for List.Sort expects.
    /// </summary>
    static private int myCompare(KeyValuePair<float, int> a, KeyValuePair<float, int> b)
    {
        if (a.Key < b.Key) return -1;
        if (a.Key > b.Key) return 1;
        return 0;
    }
    #endregion
    #region Link Plane
    /// <summary>
    /// Plane-mode linking. It first pools the selected body meshes into voxel-to-vertex and
    /// shared-vertex-to-triangle tables, with all ids packed by Voxel.jointInt. Then, for each
    /// canonical garment vertex, it collects body vertices in nearby voxels and takes the nearest
    /// as linkIndex. It gathers the triangles around vertices within 9 squared units of that
    /// nearest one, and keeps the closest point on them as barycentric u, v plus an offset.
    /// Duplicates copy the results, and drag points record their offset length.
    /// </summary>
    private void GetLinkPlane_Ex()
    {
        int j;
        Vector3 P, sV0, sV1, sV2, kDiff, sDir, fProjv, t_pt, t_off, sE0, sE1, sE2;
        float fQ, fDist0, fDist00, fDist1, x, y, u;

        List<MeshData> mesh_list = model_data.mesh_list;
        Dictionary<int, int> model_vvMap = model_data.vvMap; //该map用于将模型网格中可能的重复顶点转换为对应的shareIndex

        Dictionary<int, List<int>> mesh_neighborTriangles = new Dictionary<int, List<int>>();
        SortedList<int, List<int>> search_voxelVertices = new SortedList<int, List<int>>();
        HashSet<int> search_neighborVolume = new HashSet<int>();
        HashSet<int> search_NeighborTriangles = new HashSet<int>();
        List<KeyValuePair<float, int>> list = new List<KeyValuePair<float, int>>();
        float threshold = 2.5f; //当前寻找体素化结果单元的边界， 以体素为单位
        int idx; //spatial hash编码值
        int hmin = 0, hmax = 0, wmin = 0, wmax = 0, dmin = 0, dmax = 0, vx = 0, vy = 0, vz = 0;
        Vector3 voxel_center = Vector3.zero;
        long tick_start = DateTime.Now.Ticks;
        int mi;
        for (mi = 0; mi < model_data.mesh_list.Count; mi++)
        {
            var mesh_t = model_data.mesh_list[mi];
            if (model_mesh_set.Contains(mi) == false) continue;
            // For these garment types, mesh 0 contributes no leg vertices and only triangles with
            // at least one non-leg vertex, so the garment is not anchored on vertices or triangles
            // lying wholly on the legs.
            if (eASMType == eAutoSkinMeshType.BodyPlusUnder || eASMType == eAutoSkinMeshType.BodyPlusUnderPlusUpper)
            {
                if (mi == 0)
                {
                    HashSet<int> _leg_vertice_indexes = model_data._leg_vertice_indexes;
                    int[] triangles_model = model_data.mesh_list[0].triangles;
                    foreach (var v in mesh_t.voxelVertices)
                    {
                        foreach (var vi in v.Value)
                        {
                            if (!_leg_vertice_indexes.Contains(vi))
                            {
                                if (!search_voxelVertices.ContainsKey(v.Key))
                                    search_voxelVertices[v.Key] = new List<int>();
                                search_voxelVertices[v.Key].Add(Voxel.jointInt(mi, vi));
                            }
                        }
                    }
                    foreach (var v in mesh_t.neighborTriTable)
                    {
                        int key = Voxel.jointInt(mi, v.Key);
                        foreach (var t in v.Value)
                        {
                            if (!_leg_vertice_indexes.Contains(triangles_model[3 * t]) ||
                                !_leg_vertice_indexes.Contains(triangles_model[3 * t + 1]) ||
                                !_leg_vertice_indexes.Contains(triangles_model[3 * t + 2]))

                            {
                                // Triangle lists are keyed by the shared index from model_vvMap,
                                // so the triangles around duplicated seam vertices end up in one
                                // list.
                                if (!mesh_neighborTriangles.ContainsKey(model_vvMap[key]))
                                    mesh_neighborTriangles[model_vvMap[key]] = new List<int>();
                                mesh_neighborTriangles[model_vvMap[key]].Add(Voxel.jointInt(mi, t));
                            }
                        }
                    }
                    // Mesh 0 is fully handled here; continue skips the generic pass below so its
                    // data is not added twice.
                    continue;
                }
            }
            foreach (var v in mesh_t.voxelVertices)
            {
                if (!search_voxelVertices.ContainsKey(v.Key))
                    search_voxelVertices[v.Key] = new List<int>();
                foreach (var vi in v.Value)
                {
                    search_voxelVertices[v.Key].Add(Voxel.jointInt(mi, vi));
                }
            }
            foreach (var v in mesh_t.neighborTriTable)
            {
                int key = Voxel.jointInt(mi, v.Key);
                if (!mesh_neighborTriangles.ContainsKey(model_vvMap[key]))
                    mesh_neighborTriangles[model_vvMap[key]] = new List<int>();
                foreach (var t in v.Value)
                {
                    mesh_neighborTriangles[model_vvMap[key]].Add(Voxel.jointInt(mi, t));
                }
            }
        }
        Debug.Log("***~~~~~~~AutoSkin step0 cost ticks:" + (DateTime.Now.Ticks - tick_start) / 10000L
            + "ms~~~~~~~~***");
        long tick_cost_searchNeighbor = 0, tick_cost_search = 0, tick_cost_sort = 0;
        int k = 0;
        foreach (Vector3 mesh_v in init_vertices)
        {
            if (vvMap[k] == k)
            {
                tick_start = DateTime.Now.Ticks;
                float min_dis = 100000f, min_dis_f = 1000000f, t_dis;
                int t = 0;
                search_neighborVolume.Clear();
                search_NeighborTriangles.Clear();
                list.Clear();

                // Probes the eight corners of a 5-unit cube centred on the vertex, stepping ±5
                // along z, y and x from the (-2.5, -2.5, -2.5) corner; each corner's voxel key is
                // kept only if some body vertex lies in it.
                voxel_center = mesh_v;
                voxel_center.x -= threshold; voxel_center.y -= threshold; voxel_center.z -= threshold;
                idx = Voxel.HashEncode(ref voxel_center);
                if (search_voxelVertices.ContainsKey(idx)) search_neighborVolume.Add(idx);
                //计算上下限
                Voxel.HashDecode(idx, ref wmin, ref hmin, ref dmin);
                voxel_center.z += 5f; idx = Voxel.HashEncode(ref voxel_center);
                if (search_voxelVertices.ContainsKey(idx)) search_neighborVolume.Add(idx);
                voxel_center.y += 5f; idx = Voxel.HashEncode(ref voxel_center);
                if (search_voxelVertices.ContainsKey(idx)) search_neighborVolume.Add(idx);
                hmax = ((idx >> 16) & 255) - 128;
                voxel_center.z -= 5f; idx = Voxel.HashEncode(ref voxel_center);
                if (search_voxelVertices.ContainsKey(idx)) search_neighborVolume.Add(idx);
                voxel_center.x += 5f; idx = Voxel.HashEncode(ref voxel_center);
                if (search_voxelVertices.ContainsKey(idx)) search_neighborVolume.Add(idx);
                voxel_center.y -= 5f; idx = Voxel.HashEncode(ref voxel_center);
                if (search_voxelVertices.ContainsKey(idx)) search_neighborVolume.Add(idx);
                voxel_center.z += 5f; idx = Voxel.HashEncode(ref voxel_center);
                if (search_voxelVertices.ContainsKey(idx)) search_neighborVolume.Add(idx);
                voxel_center.y += 5f; idx = Voxel.HashEncode(ref voxel_center);
                if (search_voxelVertices.ContainsKey(idx)) search_neighborVolume.Add(idx);
                // The last corner, (+2.5, +2.5, +2.5) from the vertex, gives the highest indices,
                // including hmax.
                Voxel.HashDecode(idx, ref wmax, ref hmax, ref dmax);

                // When no corner voxel holds body vertices, every occupied voxel within the
                // y-index band hmin..hmax is ranked by squared distance from the vertex to the
                // voxel centre. The band widens by one voxel on each side after every pass that
                // finds none.
                if (search_neighborVolume.Count == 0) //新增，解决近似绝地没有mesh的部分会穿透的问题。
                {
                    Vector3 t_search_center = Vector3.zero;
                    while (list.Count == 0)
                    {
                        foreach (var voxel_v in search_voxelVertices)
                        {
                            idx = voxel_v.Key;
                            Voxel.HashDecode(idx, ref vx, ref vy, ref vz);
                            if (vy <= hmax && vy >= hmin)
                            {
                                t_search_center.x = (vx + 0.5f) * Voxel.cubeSize;
                                t_search_center.y = (vy + 0.5f) * Voxel.cubeSize;
                                t_search_center.z = (vz + 0.5f) * Voxel.cubeSize;
                                    t_dis = Vector3.SqrMagnitude(mesh_v - t_search_center);
                                    list.Add(new KeyValuePair<float, int>(t_dis, idx));                              
                            }
                            // SortedList yields its keys in ascending order; the scan stops at the
                            // first key whose y index is above hmax.
                            if (vy > hmax) break;
                        }
                        hmin--;
                        hmax++;
                    }
                    // Keeps the nearest voxel plus others, up to Max_Voxels in total, whose
                    // squared distance is within 9 of it: a nearest distance of 4 admits others
                    // below 13.
                    QuickSort(list, 0, list.Count - 1);//quick sort
                    int loopcount = Mathf.Min(list.Count, Max_Voxels);
                    search_neighborVolume.Add(list[0].Value);
                    for (j = 1; j < loopcount; j++)
                    {
                        if (list[j].Key < (list[0].Key + 9f))
                            search_neighborVolume.Add(list[j].Value);
                        else break;
                    }
                    list.Clear();
                }

                foreach (int voxelkey in search_neighborVolume)
                {
                    foreach (int v in search_voxelVertices[voxelkey])
                    {
                        // Only canonical body vertices are ranked, so a seam position appears once
                        // in the list.
                        if (model_vvMap[v] != v) continue;
                        Voxel.jointInt_split(v, ref mi, ref t);
                        t_dis = Vector3.SqrMagnitude(mesh_v - mesh_list[mi].vertices[t]);
                        list.Add(new KeyValuePair<float, int>(t_dis, v));
                    }
                }

                tick_cost_search += DateTime.Now.Ticks - tick_start;

                tick_start = DateTime.Now.Ticks;
                // After sorting, list[0] is the nearest body vertex; its squared distance becomes
                // min_dis and its packed id becomes linkIndex.
                QuickSort(list, 0, list.Count - 1);
                min_dis = list[0].Key;
                linkIndex[k] = list[0].Value;

                // Triangles come from every candidate whose squared distance is below min_dis + 9;
                // the sorted order lets the loop stop at the first candidate past that limit.
                foreach (var item in list)
                {
                    if (item.Key < min_dis + 9f)
                    {
                       foreach(var ti in mesh_neighborTriangles[model_vvMap[item.Value]])
                        search_NeighborTriangles.Add(ti);
                    }
                    else break;
                }
                tick_cost_searchNeighbor += DateTime.Now.Ticks - tick_start;
                tick_start = DateTime.Now.Ticks;
                foreach (int vtk in search_NeighborTriangles)
                {
                    Voxel.jointInt_split(vtk, ref mi, ref t);
                    Vector3[] _vertices = mesh_list[mi].vertices;
                    Vector3[] _normals = mesh_list[mi].triNormals;
                    int[] _triangles = mesh_list[mi].triangles;
                    sV0 = _vertices[_triangles[3 * t]]; sV1 = _vertices[_triangles[3 * t + 1]]; sV2 = _vertices[_triangles[3 * t + 2]];
                    // triNormals holds one normal per triangle; fDist0 below is the signed
                    // distance along it, which equals the true plane distance when the normal has
                    // unit length.
                    fProjv = _normals[t];
                    sE0 = sV1 - sV0; sE1 = sV2 - sV0;
                    sE2 = sV2 - sV1;
                    fDist0 = Vector3.Dot(mesh_v - sV0, fProjv);
                    // A triangle whose plane is farther than the nearest vertex (both compared
                    // squared) cannot hold a closer point, since that vertex lies on a gathered
                    // triangle itself; the next test also drops planes farther than the best match
                    // so far.
                    if (fDist0 * fDist0 > min_dis + mEpsilon) continue; 
                    if (fDist0 > min_dis_f || -fDist0 > min_dis_f) continue; //先计算一下黏三角面内部的距离
                    P = mesh_v - (fDist0) * fProjv;
                    // fQ, x and y are twice the signed areas of the whole triangle, of (V0, V1, P)
                    // and of (V0, P, V2), measured along the normal. Writing P = V0 + a·E0 + b·E1
                    // gives a = y/fQ and b = x/fQ, and u is the remaining share for V0. When all
                    // three are non-negative, P lies inside the triangle.
                    fQ = Vector3.Dot(Vector3.Cross(sE0, sE1), fProjv);
                    x = Vector3.Dot(Vector3.Cross(sE0, P - sV0), fProjv);
                    y = Vector3.Dot(Vector3.Cross(P - sV0, sE1), fProjv);
                    u = fQ - x - y;
                    if (x >= 0 && y >= 0 && u >= 0)
                    {
                        // Inside case: u and v are the weights on edges V0→V1 and V0→V2 that
                        // RefreshMesh uses, and the offset is the pure normal displacement.
                        m_planeParam[k].link_tri_idx = vtk;
                        m_planeParam[k].u = y / fQ;
                        m_planeParam[k].v = x / fQ;

                        linkOffset[k] = mesh_v - P;
                        min_dis_f = fDist0 > 0 ? fDist0 : -fDist0;

                        continue;
                    }
                    else//> threshold
                    {
                        #region 点到边界边的距离
                        // Outside case: only the first negative coordinate, in the order x, y, u,
                        // chooses the edge, and the projection onto that edge is clamped to its
                        // ends. Example: edge V0→V1 of length 4 with a projection of 3 gives u =
                        // 0.75, v = 0.
                        if (x < 0)
                        {
                            kDiff = P - sV0; sDir = sE0.normalized;
                            fQ = Vector3.Dot(sE0, sDir);
                            fDist00 = Vector3.Dot(kDiff, sDir);
                            if (fDist00 <= 0) fDist00 = 0;
                            if (fDist00 >= fQ) fDist00 = fQ;
                            t_pt = sV0 + fDist00 * sDir;
                            t_off = mesh_v - t_pt;
                            t_dis = t_off.magnitude;
                            if (t_dis < min_dis_f)
                            {
                                m_planeParam[k].link_tri_idx = vtk;
                                m_planeParam[k].u = fDist00 / fQ;
                                m_planeParam[k].v = 0.0f;
                                linkOffset[k] = t_off;
                                min_dis_f = t_dis;
                            }
                        }
                        else if (y < 0)
                        {
                            kDiff = P - sV0; sDir = sE1.normalized;
                            fQ = Vector3.Dot(sE1, sDir);
                            fDist1 = Vector3.Dot(kDiff, sDir);
                            if (fDist1 <= 0) fDist1 = 0;
                            if (fDist1 >= fQ) fDist1 = fQ;
                            t_pt = sV0 + fDist1 * sDir;
                            t_off = mesh_v - t_pt;
                            t_dis = t_off.magnitude;
                            if (t_dis < min_dis_f)
                            {
                                m_planeParam[k].link_tri_idx = vtk;
                                m_planeParam[k].u = 0.0f;
                                m_planeParam[k].v = fDist1 / fQ;
                                linkOffset[k] = t_off;
                                min_dis_f = t_dis;
                            }
                        }
                        else if (u < 0)
                        {
                            // Edge V1→V2: a point at fraction t from V1 equals V0 + (1-t)·E0 +
                            // t·E1, hence v = t and u = 1 - v.
                            kDiff = P - sV1; sDir = sE2.normalized;
                            fQ = Vector3.Dot(sE2, sDir);
                            fDist00 = Vector3.Dot(kDiff, sDir);
                            if (fDist00 <= 0) fDist00 = 0;
                            if (fDist00 >= fQ) fDist00 = fQ;
                            t_pt = sV1 + fDist00 * sDir;
                            t_off = mesh_v - t_pt;
                            t_dis = t_off.magnitude;
                            if (t_dis < min_dis_f)
                            {
                                m_planeParam[k].link_tri_idx = vtk;
                                m_planeParam[k].v = fDist00 / fQ;
                                m_planeParam[k].u = 1f - m_planeParam[k].v;
                                linkOffset[k] = t_off;
                                min_dis_f = t_dis;
                            }
                        }
                        #endregion
                    }
                }
                tick_cost_sort += DateTime.Now.Ticks - tick_start;
            }
            else
            {
                // Duplicates copy from their canonical vertex, which has a lower index and is
                // already linked.
                m_planeParam[k] = m_planeParam[vvMap[k]];
                linkIndex[k] = linkIndex[vvMap[k]];
                linkOffset[k] = linkOffset[vvMap[k]];
            }
            // Drag offsets come from the final link offset; the min and max span all drag points,
            // duplicates included.
            if (dragPoints.ContainsKey(k))
            {                
                if (vvMap[k] == k) dragPoints[k] = linkOffset[k].magnitude;
                else dragPoints[k] = dragPoints[vvMap[k]];
                if (dragPoints[k] < drag_min_offset) drag_min_offset = dragPoints[k];
                if (dragPoints[k] > drag_max_offset) drag_max_offset = dragPoints[k];
            }
            k++;
        }
        Debug.Log("***~~~~~~~drag_min_offset:" + drag_min_offset + " drag_max_offset:" + drag_max_offset + "~~~~~~~~***");
        Debug.Log("***~~~~~~~AutoSkin step10 cost ticks:" + tick_cost_search / 10000L+ " step11 cost ticks:" + tick_cost_searchNeighbor / 10000L
            + "ms; Step2 cost ticks:"+ tick_cost_sort / 10000L +"ms~~~~~~~~***");
    }
    #endregion

    #region 构建蒙皮-->核心功能函数
    /// <summary>
    /// 布料网格与角色碰撞时的实时蒙皮
    /// </summary>
    public void InitNewMesh()
    { 
        // Link builder run by the worker thread; plane mode allocates m_planeParam here, sized per
        // garment vertex, before GetLinkPlane_Ex fills it.
        long tick_start = DateTime.Now.Ticks;      
        if (eMode == LinkMode.ePoint) GetLinkPoint();
        else
        {
            m_planeParam = new PlaneLinkParam[_refresh_vertices.Length];
            GetLinkPlane_Ex();
        }
        Debug.Log("~~~~~~~~~~~~AutoSkin cost ticks:" + (DateTime.Now.Ticks - tick_start) / 10000L + "ms~~~~~~~~~~~~");

        // bInit is set before the callback, so IsInitDone already reports true inside
        // _on_init_done.
        bInit = true;
        if (_on_init_done != null) _on_init_done();   
    }
    #endregion

    /// <summary>
    /// ePoint anchors a garment vertex to one body vertex; ePlane anchors it to a point on a body
    /// triangle.
    /// </summary>
    public enum LinkMode
    {
        ePoint,
        ePlane,
    }
    /// <summary>
    /// Plane anchor per garment vertex: link_tri_idx packs mesh and triangle index with
    /// Voxel.jointInt, and the anchor is V0 + u·(V1-V0) + v·(V2-V0). Vertices never matched keep
    /// the default 0, 0, 0.
    /// </summary>
    public struct PlaneLinkParam
    {
        public int link_tri_idx;
        public float u; //split distance:
        public float v; //split distance
    }
    /// <summary>
    /// Signature of the completion callback, which is called with no arguments.
    /// </summary>
    public delegate void InitDone();

    /// <summary>
    /// Re-poses the garment from per-mesh arrays of baked body vertices and normals, indexed [mesh
    /// index][vertex index] like model_data.mesh_list. Before bInit is true, or with no mesh, it
    /// changes nothing. In point mode, each vertex follows its body vertex, with its offset turned
    /// by the rotation from the rest normal to the baked normal.
    /// </summary>
    public void RefreshMesh(ref List<Vector3[]> model_bake_mesh_vertices, ref List<Vector3[]> model_bake_mesh_normals)
    {   
        if ((_mesh != null) && bInit)
        {
            Quaternion rotate_off;
            if (eMode == LinkMode.ePoint)
            {
                for (int i = 0; i < _refresh_vertices.Length; i++)
                {
                    int mi = 0, bi = 0;
                    Voxel.jointInt_split(linkIndex[i], ref mi, ref bi);                   
                    Vector3[] normals = model_data.mesh_list[mi].normals;
                    rotate_off = Quaternion.FromToRotation(normals[bi], model_bake_mesh_normals[mi][bi]);
                    _refresh_vertices[i] = model_bake_mesh_vertices[mi][bi] + rotate_off * linkOffset[i];

                    if (_refresh_normals.Length > i && init_normals.Length > i)
                        _refresh_normals[i] = rotate_off * init_normals[i];
                }
            }
            if (eMode == LinkMode.ePlane)
            {
                float drag_permit_offset = 0;
                if (dragPoints.Count > 0)
                {
                    drag_permit_offset = 0.618f*(drag_max_offset - drag_min_offset) + drag_min_offset;
                }
                // One shared orientation, built from the baked normal of vertex 1 of body mesh 0
                // with up as the reference; it pre-rotates rest normals and offsets for every
                // vertex before the per-vertex correction.
                Quaternion rotate_preoff = Quaternion.LookRotation(model_bake_mesh_normals[0][1], Vector3.up);
                
                for (int i = 0; i < _refresh_vertices.Length; i++)
                {
                    int mi = 0, ti = 0, bi = 0;
                    float u, v;
                    u = m_planeParam[i].u;
                    v = m_planeParam[i].v;

                    Voxel.jointInt_split(linkIndex[i], ref mi, ref bi);  
                    Vector3[] normals = model_data.mesh_list[mi].normals;
                    // rotate_off turns the pre-rotated rest normal of the nearest body vertex into
                    // its baked normal; the same rotation is applied to the offset and to the
                    // garment normal.
                    rotate_off = Quaternion.FromToRotation(rotate_preoff * normals[bi], model_bake_mesh_normals[mi][bi]);

                    Voxel.jointInt_split(m_planeParam[i].link_tri_idx, ref mi, ref ti);  //get target triangle index in model       
                    int[] triangles = model_data.mesh_list[mi].triangles;
                    // Normals are written only where both normal arrays have an entry, so a mesh
                    // with fewer normals than vertices is tolerated.
                    if (_refresh_normals.Length > i && init_normals.Length > i)
                    {
                        _refresh_normals[i] = rotate_off * rotate_preoff * init_normals[i];
                    }
                    // The anchor is the same barycentric point on the baked triangle as on the
                    // rest triangle, plus the rotated offset.
                    _refresh_vertices[i] = model_bake_mesh_vertices[mi][triangles[3 * ti]] +
                        u * (model_bake_mesh_vertices[mi][triangles[3 * ti + 1]] - model_bake_mesh_vertices[mi][triangles[3 * ti]])
                        + v * (model_bake_mesh_vertices[mi][triangles[3 * ti + 2]] - model_bake_mesh_vertices[mi][triangles[3 * ti]])
                        + rotate_off * rotate_preoff * linkOffset[i];
                    // Drag points with an offset above drag_permit_offset snap to yGround; others
                    // above drag_offset_threshold blend toward it with weight d = 1 - (1 - r)²,
                    // where r = (offset - min)/(permit - min). Example: min 2, max 12 gives permit
                    // 8.18; offset 6 gives r 0.647 and d 0.875, so y becomes 0.125·y + 0.875·9.
                    if (dragPoints.ContainsKey(i) && dragPoints[i] > drag_offset_threshold)
                    {
                        if (dragPoints[i] > drag_permit_offset)
                        {
                            _refresh_vertices[i].y = yGround;
                            continue;
                        }
                        float d = 1 - (dragPoints[i] - drag_min_offset) / (drag_permit_offset - drag_min_offset);
                        d = 1 - d * d;
                        _refresh_vertices[i].y = (1 - d) * _refresh_vertices[i].y + d * yGround;
                    }
                }
            }
            // Assigning the arrays copies them into the mesh, so the buffers can be reused on the
            // next call.
            _mesh.vertices = _refresh_vertices;
            _mesh.normals = _refresh_normals;
        }
    }

    /// <summary>
    /// Applies per-vertex offset shifts keyed by garment vertex index. The first call snapshots
    /// linkOffset, and every later call restores that snapshot before adding, so shifts replace
    /// rather than accumulate: shifting vertex 7 by (0,1,0) twice leaves it 1 unit up, not 2. An
    /// empty dictionary returns before restoring, so the previous shift stays.
    /// </summary>
    public void MeshCollisionShift(Dictionary<int, Vector3> shiftOffset)
    {
        if (shiftOffset.Count == 0) return;
        if(linkOffset_bak == null)
        {
            linkOffset_bak = new Vector3[linkOffset.Length];
            linkOffset.CopyTo(linkOffset_bak, 0);
        }
        else linkOffset_bak.CopyTo(linkOffset,0);

        foreach(var vo in shiftOffset)
        {
            linkOffset[vo.Key] += vo.Value;
        }
    }
    /// <summary>
    /// Restores the rest triangles and, if a snapshot exists, the unshifted offsets; the snapshot
    /// is kept as the baseline for later shifts.
    /// </summary>
    public void MeshReset()
    {        
        _mesh.triangles = init_triangles;
        if(linkOffset_bak != null)
            linkOffset_bak.CopyTo(linkOffset, 0);
    }
}
