/*
 * Tests ModelData's preprocessing of body meshes. It covers joining vertices that share a position
 * within and across meshes, building triangle normals and vertex-to-triangle neighbours, picking
 * leg vertices inside a rectangle, and testing points against the armpit region. Build gives two
 * small meshes with known duplicates so that each mapping can be checked entry by entry.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
    public class ModelDataTests
    {
        static SkinnedMeshRenderer Renderer(Vector3[] v, int[] t)
        {
            // Normals are left zero, so the triangle normals checked below must come from the
            // positions.
            Mesh mesh = new Mesh { vertices = v, normals = new Vector3[v.Length], triangles = t };
            SkinnedMeshRenderer smr = new GameObject("body").AddComponent<SkinnedMeshRenderer>();
            smr.sharedMesh = mesh;
            return smr;
        }

        // Mesh 0: a quad whose seam vertices 3 and 5 repeat 1 and 2. Mesh 1: vertex 0 repeats mesh 0's vertex 4.
        static ModelData Build(eModelType type)
        {
            Vector3 a = new Vector3(0, 0, 0), b = new Vector3(2, 0, 0), c = new Vector3(0, 2, 0), d = new Vector3(2, 2, 0);
            return new ModelData(new List<SkinnedMeshRenderer> {
                Renderer(new[] { a, b, c, b, d, c }, new[] { 0, 1, 2, 3, 4, 5 }),
                Renderer(new[] { d, new Vector3(9, 9, 9), new Vector3(1, 1, 5) }, new[] { 0, 1, 2 }),
            }, type);
        }

        [Fact]
        public void Preprocess_JoinsDuplicates_AndBuildsNormalsAndNeighbours()
        {
            ModelData md = Build(eModelType.Female);
            int[] expected0 = { 0, 1, 2, 1, 4, 2 };
            // vvMap keys pack mesh and vertex with Voxel.jointInt. Vertices 3 and 5 of mesh 0 map
            // to 1 and 2, the first vertices at the same positions.
            for (int i = 0; i < 6; i++) Assert.Equal(expected0[i], md.vvMap[Voxel.jointInt(0, i)]);
            // Across meshes the join points back to the earlier mesh, here to mesh 0's vertex 4.
            Assert.Equal(Voxel.jointInt(0, 4), md.vvMap[Voxel.jointInt(1, 0)]);
            // A vertex with no duplicate maps to itself.
            Assert.Equal(Voxel.jointInt(1, 1), md.vvMap[Voxel.jointInt(1, 1)]);

            MeshData m0 = md.mesh_list[0];
            // For both triangles, the edge cross product is (0, 0, 4), so both normals are +z.
            Assert.Equal(new[] { new Vector3(0, 0, 1), new Vector3(0, 0, 1) }, m0.triNormals);
            // Seam copies share their first vertex's entry.
            Assert.Equal(new[] { 0, 1, 2, 4 }, new SortedSet<int>(m0.neighborTriTable.Keys));
            // Vertex 1 is in triangle 0 and, through its copy 3, in triangle 1.
            Assert.Equal(new[] { 0, 1 }, new SortedSet<int>(m0.neighborTriTable[1]));
            // Vertex 4 belongs to triangle 1 only.
            Assert.Equal(new[] { 1 }, new SortedSet<int>(m0.neighborTriTable[4]));
            // A vertex joined to another mesh's vertex gets that vertex's cell in its own mesh.
            Assert.Equal(new List<int> { 0 }, md.mesh_list[1].voxelVertices[0x808080]);
        }

        [Fact]
        public void InitLegIndexes_UsesMeshZeroOnly_MinInclusiveMaxExclusive()
        {
            ModelData md = Build(eModelType.Female);
            // x in [0, 2.5), y in [0, 2): mesh 1's vertex 2 at (1, 1) lies inside but is not counted.
            md.InitLegIndexes(new Rect(0f, 0f, 2.5f, 2f));
            // Vertices 2, 4 and 5 sit at y 2, the excluded upper bound, so only 0, 1 and 3 are
            // kept.
            Assert.Equal(new[] { 0, 1, 3 }, new SortedSet<int>(md._leg_vertice_indexes));
        }

        [Fact]
        public void IsInArmpitRegion_ChecksFemaleBothSides_PassesMale()
        {
            ModelData female = Build(eModelType.Female);
            female.SetArmpit(new Vector3(4, 10, 0));
            Vector3[] inside = { new Vector3(3, 6, 0), new Vector3(-5, 6, 0) };
            // Each outside point fails on one axis: x 0 and 7 at a passing height, and y 11 and 5
            // at a passing x.
            Vector3[] outside = { new Vector3(0, 6, 0), new Vector3(7, 6, 0), new Vector3(3, 11, 0), new Vector3(3, 5, 0) };
            foreach (Vector3 p in inside) { Vector3 v = p; Assert.True(female.IsInArmpitRegion(ref v)); }
            foreach (Vector3 p in outside) { Vector3 v = p; Assert.False(female.IsInArmpitRegion(ref v)); }

            ModelData male = Build(eModelType.Male);
            male.SetArmpit(new Vector3(4, 10, 0));
            Vector3 far = new Vector3(0, 100, 0);
            // For a male model every point passes, even one far above the armpit.
            Assert.True(male.IsInArmpitRegion(ref far));
        }
    }
}
