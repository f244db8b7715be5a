/*
 * Checks garment fitting end to end through the host. It covers how an outer garment cuts the
 * triangles of the garment and body under it, how a garment follows a body whose mesh changes, and
 * which of two coinciding garments gets cut. Each test reads its results from ClothManager and the
 * body once the host commands finish.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
	/// <summary>
	/// Garments fitted and cut as LoadResource drives it, through the start.
	/// </summary>
	public class FittingTests : IClassFixture<HostFixture>
	{
		readonly HostFixture _room;

		public FittingTests(HostFixture room)
		{
			_room = room;
			// The shared fixture is reset before each test: model type 1, no garments, then Clean.
			_room.Send("ISiren ChangeModel {\"type\":1}", "ISiren RemoveAllCloth", "ISiren Clean");
		}

		static int Triangles(int id)
		{
			// This is the index count, three per triangle, so a cut shows up as a shorter array.
			return ClothManager._clothes[id].GetGameObject().GetComponent<MeshFilter>().mesh.triangles.Length;
		}

		[Fact]
		public void AnOpaqueGarmentHidesWhatItCoversOfTheOneUnder()
		{
			_room.Send("ISiren AddCloth " + HostFixture.Cloth(1, "tshirt.txt", 0, 200, 1));
			int all = Triangles(1);
			BodyManager body = BodyControl.Instance._cur_body;
			int body_shown = body.GetModelResidualTrianglesIndex().Length;
			_room.Send("ISiren AddCloth " + HostFixture.Cloth(2, "jacket.txt", 0, 300, 1));
			// The jacket on layer 300 covers part of the shirt on layer 200, so the shirt keeps
			// some of its triangles but not all, while the jacket keeps every one of its own.
			Assert.InRange(Triangles(1), 1, all - 1);
			Assert.Equal(ClothManager._clothes[2]._cut_triangle_list[0].init_triangles.Length, Triangles(2));
			Assert.True(body.GetModelResidualTrianglesIndex().Length < body_shown);
			// Removing the jacket restores the shirt's full index list.
			_room.Send("ISiren RemoveCloth {\"id\":2}");
			Assert.Equal(all, Triangles(1));
		}

		[Fact]
		public void AGarmentFollowsTheBodyWhenItsShapeChanges()
		{
			_room.Send("ISiren AddCloth " + HostFixture.Cloth(1, "tshirt.txt", 0, 200, 1));
			// The horizontal distance of vertex 40 from the y axis is compared before and after
			// the refit.
			Vector3 before = ClothManager._clothes[1].GetGameObject().GetComponent<MeshFilter>().mesh.vertices[40];
			// The body mesh takes a wider shape, as its morph would give it.
			Mesh mesh = BodyControl.Instance._cur_body.transform.Find("body").GetComponent<SkinnedMeshRenderer>().sharedMesh;
			Vector3[] vertices = mesh.vertices;
			// Scaling x and z by 1.2 widens the body without changing its height.
			for (int i = 0; i < vertices.Length; i++) vertices[i] = Vector3.Scale(vertices[i], new Vector3(1.2f, 1, 1.2f));
			mesh.vertices = vertices;
			_room.Send("ISiren SetStature {\"waist\":\"72\"}");
			Vector3 after = ClothManager._clothes[1].GetGameObject().GetComponent<MeshFilter>().mesh.vertices[40];
			// The vertex ends 2.4 further from the axis, checked to one decimal place.
			Assert.Equal(new Vector2(before.x, before.z).magnitude + 2.4f, new Vector2(after.x, after.z).magnitude, 1);
			// The shared body mesh is scaled back so that later tests see the unchanged body.
			for (int i = 0; i < vertices.Length; i++) vertices[i] = Vector3.Scale(vertices[i], new Vector3(1 / 1.2f, 1, 1 / 1.2f));
			mesh.vertices = vertices;
		}

		// Which of two coinciding garments lies inside the other, by type, layer and istop.
		[Theory]
		[InlineData(0, 200, 1, 0, 300, 1, true, false)]
		[InlineData(0, 300, 1, 0, 200, 1, false, true)]
		[InlineData(1, 200, 0, 0, 200, 1, true, false)]
		[InlineData(0, 200, 0, 1, 200, 0, true, false)]
		[InlineData(0, 200, 1, 1, 200, 0, false, true)]
		public void CutInsideTrianglesDecidesWhichLiesInside(int type_a, int layer_a, int istop_a, int type_b, int layer_b, int istop_b, bool a_inside, bool b_inside)
		{
			string file = Path.Combine(Path.GetTempPath(), "tube.txt");
			// Both garments use this same ring mesh, so they coincide exactly and only type, layer
			// and istop decide which one is cut.
			Mesh tube = Scene.Rings(100, 130, 14, 7);
			StringBuilder obj = new StringBuilder();
			foreach (Vector3 v in tube.vertices) obj.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "v {0} {1} {2}\n", v.x, v.y, v.z);
			foreach (Vector3 n in tube.normals) obj.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "vn {0} {1} {2}\n", n.x, n.y, n.z);
			int[] t = tube.triangles;
			// OBJ face indices start at 1, and each corner uses the normal with the same index.
			for (int i = 0; i < t.Length; i += 3) obj.AppendFormat("f {0}//{0} {1}//{1} {2}//{2}\n", t[i] + 1, t[i + 1] + 1, t[i + 2] + 1);
			File.WriteAllBytes(file, SimpleEncoder.Encode(Encoding.UTF8.GetBytes(obj.ToString())));
			string url = "file://" + file;
			_room.Send("ISiren AddCloth {\"id\":31,\"url\":\"" + url + "\",\"clothtype\":" + type_a + ",\"modeltype\":1,\"layer\":" + layer_a + ",\"istop\":" + istop_a + "}");
			_room.Send("ISiren AddCloth {\"id\":32,\"url\":\"" + url + "\",\"clothtype\":" + type_b + ",\"modeltype\":1,\"layer\":" + layer_b + ",\"istop\":" + istop_b + "}");
			// A garment that lies inside loses its covered triangles, so fewer indices than the
			// tube has means it was cut. In the rows above, the lower layer goes inside; on equal
			// layers istop 0 goes inside istop 1, and when both are 0, type 0 goes inside type 1.
			Assert.Equal(a_inside, Triangles(31) < t.Length);
			Assert.Equal(b_inside, Triangles(32) < t.Length);
		}
	}
}
