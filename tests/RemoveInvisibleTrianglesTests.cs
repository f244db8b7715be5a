/*
 * Exercises MeshCollision's cutting and pushing of garment vertices, using flat grids whose
 * overlap is known. Dress stores a body model for the female type, builds an inner garment and an
 * outer patch, and waits until both AutoSkinMesh objects report IsInitDone. CutInvisibleTriangle,
 * MeshExtrusion and CorrectClothMeshByBody are then called directly, and their results are
 * compared with sets worked out from vertex x positions.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
	public class RemoveInvisibleTrianglesTests
	{
		// Flat grid in the plane z, step 1, facing +z (outside), cols x rows quads from (x0, y0).
		static Mesh Grid(float x0, float y0, int cols, int rows, float z)
		{
			List<Vector3> v = new List<Vector3>();
			List<Vector3> n = new List<Vector3>();
			List<int> t = new List<int>();
			for (int r = 0; r <= rows; r++)
				for (int c = 0; c <= cols; c++)
				{
					v.Add(new Vector3(x0 + c, y0 + r, z));
					n.Add(new Vector3(0f, 0f, 1f));
				}
			for (int r = 0; r < rows; r++)
				for (int c = 0; c < cols; c++)
				{
					// A grid point's index is row × (cols + 1) + col; a and b are a quad's lower
					// corners, and d and e its upper ones.
					int a = r * (cols + 1) + c, b = a + 1, d = a + cols + 1, e = d + 1;
					t.AddRange(new[] { a, d, b, b, d, e });
				}
			return new Mesh { vertices = v.ToArray(), normals = n.ToArray(), triangles = t.ToArray() };
		}

		static AutoSkinMesh Garment(string name, Mesh mesh, string shader)
		{
			GameObject go = new GameObject(name);
			MeshFilter filter = go.AddComponent<MeshFilter>();
			MeshRenderer renderer = go.AddComponent<MeshRenderer>();
			filter.mesh = mesh;
			renderer.material = new Material(Shader.Find(shader));
			return new AutoSkinMesh(filter, eModelType.Female, new List<int>(), eAutoSkinMeshType.Body, null);
		}

		static void WaitBound(params AutoSkinMesh[] meshes)
		{
			Stopwatch watch = Stopwatch.StartNew();
			// Set-up finishes on its own, so polling allows it up to ten seconds; the assertion
			// then fails any mesh that is still not done.
			while (meshes.Any(m => !m.IsInitDone()) && watch.ElapsedMilliseconds < 10000)
				Thread.Sleep(10);
			Assert.All(meshes, m => Assert.True(m.IsInitDone()));
		}

		// Inner garment: x 0..10, y 50..60 at z = 0. Outer patch: x -1.5..5.5, y 49.5..60.5 at
		// z = 1.5 (or outer_z), so it covers the inner columns x = 0..5 and leaves x = 6..10 uncovered.
		static (AutoSkinMesh inner, AutoSkinMesh outer) Dress(string outer_shader, float outer_z = 1.5f)
		{
			GameObject body = new GameObject("body");
			// The body grid spans x −3..13 and y 47..63 at z −1, behind both garments and wider
			// than either.
			body.AddComponent<SkinnedMeshRenderer>().sharedMesh = Grid(-3f, 47f, 16, 16, -1f);
			// The body is stored for the female type before either garment is created, since both
			// garments are made for that type.
			ModelData._model_data[eModelType.Female] = new ModelData(new List<SkinnedMeshRenderer> { body.GetComponent<SkinnedMeshRenderer>() }, eModelType.Female);
			AutoSkinMesh inner = Garment("inner", Grid(0f, 50f, 10, 10, 0f), "Diffuse");
			AutoSkinMesh outer = Garment("outer", Grid(-1.5f, 49.5f, 7, 11, outer_z), outer_shader);
			WaitBound(inner, outer);
			return (inner, outer);
		}

		[Fact]
		public void OpaqueOuterGarmentDropsCoveredTrianglesAndListsPartlyCoveredOnes()
		{
			var (inner, outer) = Dress("Diffuse");
			int[] all = inner.init_triangles;
			Vector3[] v = inner.init_vertices;
			List<int> intersect_t = new List<int>();
			Dictionary<int, float> invisible = new Dictionary<int, float>();

			// The inner grid has 11 by 11 vertices and 200 triangles; the six vertex columns from
			// x 0 to 5 lie under the patch.
			int[] left = MeshCollision.CutInvisibleTriangle(inner, all, new[] { outer }, ref intersect_t, ref invisible);

			// Covered vertices are the columns x <= 5, each 1.5 behind the outer surface.
			Assert.Equal(Enumerable.Range(0, v.Length).Where(i => v[i].x <= 5f), invisible.Keys.OrderBy(i => i));
			// Every covered vertex records −1.5, the distance from the inner grid at z 0 to the
			// patch at z 1.5.
			Assert.All(invisible.Values, d => Assert.Equal(-1.5f, d, 3));

			List<int[]> tris = Enumerable.Range(0, all.Length / 3).Select(i => all.Skip(3 * i).Take(3).ToArray()).ToList();
			// A triangle survives if any vertex is uncovered: the quad columns from x 5 to 10 give
			// 5 × 10 quads, or 100 triangles. The x 5..6 column alone is partly covered, giving 20
			// triangles.
			int[] expected_left = tris.Where(t => t.Any(i => v[i].x > 5f)).SelectMany(t => t).ToArray();
			int[] expected_partial = tris.Where(t => t.Any(i => v[i].x > 5f) && t.Any(i => v[i].x <= 5f)).SelectMany(t => t).ToArray();
			Assert.Equal(200 * 3, all.Length);
			Assert.Equal(100 * 3, left.Length);
			// Survivors keep the order of the input, and each keeps its own vertex order.
			Assert.Equal(expected_left, left);
			Assert.Equal(20 * 3, intersect_t.Count);
			Assert.Equal(expected_partial, intersect_t);
		}

		[Fact]
		public void TransparentOuterGarmentCutsNothing()
		{
			var (inner, outer) = Dress("Alpha/Test");
			List<int> intersect_t = new List<int>();
			Dictionary<int, float> invisible = new Dictionary<int, float>();

			int[] left = MeshCollision.CutInvisibleTriangle(inner, inner.init_triangles, new[] { outer }, ref intersect_t, ref invisible);

			// With the Alpha/Test shader the patch hides nothing, and the input array instance
			// itself comes back.
			Assert.Same(inner.init_triangles, left);
			Assert.Empty(intersect_t);
			Assert.Empty(invisible);
		}

		[Fact]
		public void PointModeExtrusionPushesVerticesBackBehindAPatchTheyPokeThrough()
		{
			// eMode is static, so point mode is set for this test only and reset to plane in
			// finally.
			AutoSkinMesh.eMode = AutoSkinMesh.LinkMode.ePoint;
			try
			{
				// The patch lies 0.5 behind the inner garment, so covered vertices go 1.5 back.
				var (inner, outer) = Dress("Diffuse", -0.5f);
				Vector3[] v = inner.init_vertices;

				// The returned map holds each vertex to move together with its offset.
				Dictionary<int, Vector3> shift = MeshCollision.MeshExtrusion(inner, inner.init_triangles, new[] { outer }, new List<int>(), new Dictionary<int, float>(), new int[0]);

				Assert.Equal(Enumerable.Range(0, v.Length).Where(i => v[i].x <= 5f), shift.Keys.OrderBy(i => i));
				Assert.All(shift.Values, d => Assert.True(Vector3.Distance(new Vector3(0f, 0f, -1.5f), d) < 1e-3f));
			}
			finally
			{
				AutoSkinMesh.eMode = AutoSkinMesh.LinkMode.ePlane;
			}
		}

		[Fact]
		public void ClothBetweenBodySurfacesMovesOntoTheNearerOne()
		{
			// Body surfaces at z = -1 (ahead along the cloth normal, -z) and z = 3 (behind).
			Vector3[] body_v = { new Vector3(-10f, -10f, -1f), new Vector3(30f, -10f, -1f), new Vector3(-10f, 30f, -1f),
				new Vector3(-10f, -10f, 3f), new Vector3(30f, -10f, 3f), new Vector3(-10f, 30f, 3f) };
			int[] body_t = { 0, 1, 2, 3, 4, 5 };
			// A cloth triangle of side 2 at z = 0, so its summed normals are 4 long; the two loose
			// vertices only widen the cloth's z range to take in both surfaces.
			Vector3[] cloth_v = { new Vector3(0f, 0f, 0f), new Vector3(2f, 0f, 0f), new Vector3(0f, 2f, 0f),
				new Vector3(50f, 50f, -10f), new Vector3(50f, 50f, 10f) };
			int[] cloth_t = { 0, 1, 2 };

			// The zeroed arrays match the body and cloth vertex counts.
			MeshCollision.CorrectClothMeshByBody(body_v, body_t, new Vector3[6], cloth_v, cloth_t, new Vector3[5]);

			// The three triangle vertices end on the surface at z −1, one unit away, not on the
			// one at z 3, three units away; the two loose vertices are not checked.
			for (int i = 0; i < 3; i++)
				Assert.Equal(-1f, cloth_v[i].z, 3);
		}
	}
}
