/*
 * Exercises the host commands through the shared HostFixture and checks both the reports it
 * collects and the scene objects and static state they change. Most checks read the latest report
 * after a prefix via Last, or compare Count before and after a step to see exactly one more report
 * arrive. Scene objects are looked up by name, such as "AllModel" and "Waiting".
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
	/// <summary>
	/// The host's commands through the start, read back from what ISirenCallObjC reports.
	/// </summary>
	public class SessionTests : IClassFixture<HostFixture>
	{
		readonly HostFixture _room;
		const string Added = "Unity3d: OnAddClothDone:";

		public SessionTests(HostFixture room)
		{
			_room = room;
			// xUnit builds a new instance for each test while the fixture is shared, so this reset
			// to model type 1 with no garments runs before every test; without it, ids left by an
			// earlier test would appear in the id lists.
			_room.Send("ISiren ChangeModel {\"type\":1}", "ISiren RemoveAllCloth", "ISiren Clean");
		}

		static GameObject Find(string name) { return GameObject.Find(name); }

		[Fact]
		public void StartReportsInitAndShow()
		{
			Assert.NotNull(_room.Last("OnUnityInitDone"));
			Assert.NotNull(_room.Last("OnUnityShow"));
			_room.Send("tap 300 200");
			Assert.Equal("{\"x\":300,\"y\":200}", _room.Last("Unity3d: OnScreenTap:"));
		}

		[Fact]
		public void GarmentsAreAddedListedAndRemoved()
		{
			// Sent straight to the host so the load is still pending at the next check: the
			// "Waiting" renderer stays on until "wait 1" lets the load finish.
			_room.Host.Send("ISiren AddCloth " + HostFixture.Cloth(1, "tshirt.txt", 0, 200, 1));
			Assert.True(Find("Waiting").GetComponentInChildren<Renderer>().enabled);
			_room.Send("wait 1");
			Assert.False(Find("Waiting").GetComponentInChildren<Renderer>().enabled);
			// In these reports, flag 0 follows an add, 1 a removal, 2 a list request and 3 a
			// failure; ids is the dressed id list, given as a JSON string nested inside the JSON.
			Assert.Equal("{\"flag\":0,\"ids\":\"[1]\"}", _room.Last(Added));
			// AddClothList takes a count and entries keyed "1" to count, each garment embedded as
			// an escaped JSON string; here two entries for ids 2 and 3.
			string list = "{\"count\":2,\"1\":" + JsonString(HostFixture.Cloth(2, "jacket.txt", 0, 300, 1)) + ",\"2\":" + JsonString(HostFixture.Cloth(3, "shoes.txt", 3, 0, 0)) + "}";
			_room.Send("ISiren AddClothList " + list);
			_room.Send("ISiren GetClothList");
			Assert.Equal("{\"flag\":2,\"ids\":\"[1,2,3]\"}", _room.Last(Added));
			_room.Send("ISiren RemoveCloth {\"id\":1}");
			Assert.Equal("{\"flag\":1,\"ids\":\"[2,3]\"}", _room.Last(Added));
			_room.Send("ISiren RemoveAllCloth");
			Assert.Equal("{\"flag\":1,\"ids\":\"[]\"}", _room.Last(Added));
			_room.Send("ISiren GetClothListFailed");
			Assert.Equal("{\"flag\":3,\"ids\":\"[]\"}", _room.Last(Added));
		}

		/// <summary>
		/// Wraps the JSON in quotes and backslash-escapes each inner quote, so {"a":1} becomes
		/// "{\"a\":1}"; backslashes already present are left as they are.
		/// </summary>
		static string JsonString(string json)
		{
			return "\"" + json.Replace("\"", "\\\"") + "\"";
		}

		[Fact]
		public void LoadsThatFailAreReportedAndUnknownIdsIgnored()
		{
			_room.Send("ISiren AddCloth " + HostFixture.Cloth(7, "missing.txt", 0, 200, 1));
			Assert.Equal("{\"flag\":3,\"ids\":\"[]\"}", _room.Last(Added));
			// Counted first because earlier tests may already have logged the mismatch; garment 8
			// differs from the tshirt only by the added argument 2, and exactly one more mismatch
			// must follow with no garment dressed.
			int refused = _room.Count("NotifyInitDone Not Match Body Type");
			_room.Send("ISiren AddCloth " + HostFixture.Cloth(8, "tshirt.txt", 0, 200, 1, 2));
			Assert.Equal(refused + 1, _room.Count("NotifyInitDone Not Match Body Type"));
			Assert.Equal("{\"flag\":3,\"ids\":\"[]\"}", _room.Last(Added));
			// Removing the unknown id 99 adds no report, so the last one is still the list
			// request's flag 2 with no ids.
			_room.Send("ISiren GetClothList", "ISiren RemoveCloth {\"id\":99}");
			Assert.Equal("{\"flag\":2,\"ids\":\"[]\"}", _room.Last(Added));
			_room.Send("ISiren ChangeFace {\"id\":9,\"url\":\"$BASE/files/missing.txt\"}");
			// A face whose file is missing reports type -1 instead of the face's type 2.
			Assert.Equal("{\"type\":-1}", _room.Last("Unity3d: OnChangeAssetDone:"));
		}

		[Fact]
		public void AStageWaitsForTheGarmentLoadBeforeIt()
		{
			// The body is moved to x=1000 and later put back at the position saved here.
			Transform all = Find("AllModel").transform;
			Vector3 at = all.position;
			string staged = "Unity3d: OnChangeAssetDone:{\"type\":6}";
			int stages = _room.Count(staged);
			// A garment's load waits while the body is away.
			all.position = new Vector3(1000, 0, 0);
			_room.Host.Send("ISiren AddCloth " + HostFixture.Cloth(1, "tshirt.txt", 0, 200, 1));
			_room.Host.Send("ISiren ChangeStage {\"id\":1,\"url\":\"$BASE/files/stage1.png\"}");
			EngineLoop.RunFor(1);
			// While the body is away the load stays in progress with the waiting renderer on, and
			// the stage queued behind it has not reported.
			Assert.True(LoadResource._is_processing && Find("Waiting").GetComponentInChildren<Renderer>().enabled);
			Assert.Equal(stages, _room.Count(staged));
			all.position = at;
			_room.Send("wait 1");
			Assert.Equal("{\"flag\":0,\"ids\":\"[1]\"}", _room.Last(Added));
			// With the body back, the garment is dressed and exactly one stage report arrives.
			Assert.Equal(stages + 1, _room.Count(staged));
			Assert.False(Find("Waiting").GetComponentInChildren<Renderer>().enabled);
		}

		[Fact]
		public void GarmentColoursAreListedAndChanged()
		{
			_room.Send("ISiren AddCloth " + HostFixture.Cloth(2, "jacket.txt", 0, 300, 1), "ISiren GetClothColorList {\"id\":2}");
			// The colour list is the garment id followed by its colour names.
			Assert.Equal("[2,\"cc2222\",\"2244cc\"]", _room.Last("OnGetClothColorList retrn Json:"));
			_room.Send("ISiren ChangeClothColor {\"id\":2,\"color_name\":\"2244cc\"}");
			// The garment's material colour must equal what StringToColor gives for the chosen hex
			// name.
			Assert.Equal(ClothColorControl.StringToColor("2244cc"), ClothManager._clothes[2].GetGameObject().renderer.material.color);
		}

		[Fact]
		public void FaceHairNailsAndStageAreChanged()
		{
			BodyManager body = BodyControl.Instance._cur_body;
			_room.Send("ISiren ChangeFace {\"id\":1,\"url\":\"$BASE/files/face1.txt\"}");
			Assert.Equal("{\"type\":2}", _room.Last("Unity3d: OnChangeAssetDone:"));
			// The face hangs under the body's head; the hair must be active at unit scale; the
			// nails go under hands 0 and 1 for left and right.
			Assert.Equal(body.GetHead(), ClothManager._face_assets[1].GetGameObject().transform.parent);
			_room.Send("ISiren ChangeHair {\"id\":1,\"url\":\"$BASE/files/hair1.txt\"}");
			GameObject hair = ClothManager._hair_assets[1].GetGameObject();
			Assert.True(hair.activeInHierarchy);
			Assert.Equal(Vector3.one, hair.transform.localScale);
			_room.Send("ISiren ChangeNail {\"id\":1,\"url\":\"$BASE/files/nail1.txt\"}");
			Assert.Equal(body.GetHand(0), Find("left_nail").transform.parent);
			Assert.Equal(body.GetHand(1), Find("right_nail").transform.parent);
			_room.Send("ISiren ChangeStage {\"id\":1,\"url\":\"$BASE/files/stage1.png\"}");
			Assert.Equal("{\"type\":6}", _room.Last("Unity3d: OnChangeAssetDone:"));
			// Width 8 must match the width of the stage1.png image as loaded.
			Assert.Equal(8, BodyControl.Instance._cur_stage.GetComponentInChildren<Renderer>().material.mainTexture.width);
		}

		[Fact]
		public void SkinPoseAndTurning()
		{
			BodyManager body = BodyControl.Instance._cur_body;
			_room.Send("ISiren SetSkinColor 1");
			Assert.Equal(body._skin_colors[1], body.transform.Find("body").renderer.material.color);
			_room.Send("ISiren ChangeNextPose");
			Assert.True(body.animation.IsPlaying("pose1"));
			_room.Send("ISiren NextAnim");
			Assert.True(body.animation.IsPlaying("pose2"));
			float start = Time.time;
			_room.Send("ISiren StartTurnAround 90");
			// The yaw should equal speed times elapsed time, e.g. 90 degrees per second over 0.5 s
			// gives 45, compared to one decimal place.
			Assert.Equal(90 * (Time.time - start), body.transform.localEulerAngles.y, 1);
			_room.Send("ISiren StopTurnAround", "wait 1");
			// Stopping and waiting returns the body to its identity rotation.
			Assert.Equal(Quaternion.identity, body.transform.localRotation);
		}

		[Fact]
		public void StageModesBlurQualityAndTShowImage()
		{
			_room.Send("ISiren SetRunMode 1");
			// Run mode 1 creates "CurStage_ChangeStature" and hides the current stage; mode 0
			// removes that object again.
			Assert.NotNull(Find("CurStage_ChangeStature"));
			Assert.False(BodyControl.Instance._cur_stage.activeSelf);
			_room.Send("ISiren SetRunMode 0");
			Assert.Null(Find("CurStage_ChangeStature"));
			_room.Send("ISiren SetBackGroundBlur 3");
			// Blur 3 enables the blur with three iterations; 0 turns the main camera blur off.
			Assert.True(DressingRoomUI.Instance._camera_blur.enabled && DressingRoomUI.Instance._maincamera_blur.iterations == 3);
			_room.Send("ISiren SetBackGroundBlur 0");
			Assert.False(DressingRoomUI.Instance._maincamera_blur.enabled);
			_room.Send("ISiren SetQualityLevel 2");
			Assert.Equal(2, QualitySettings.GetQualityLevel());
			_room.Send("ISiren SetTShowImage $DATA/stage1.png");
			Assert.Equal(8, BodyControl.Instance._TShow_Door_renderer.material.mainTexture.width);
		}

		[Fact]
		public void UnityStateQuitAndCleaning()
		{
			_room.Send("ISiren AddCloth " + HostFixture.Cloth(1, "tshirt.txt", 0, 200, 1), "ISiren SetUnityState true");
			// GameObject.Find sees only active objects, so "AllModel" is not found while the Unity
			// state is true; false brings the body back active.
			Assert.Null(Find("AllModel"));
			_room.Send("ISiren SetUnityState false");
			Assert.True(BodyControl.Instance._cur_body.gameObject.activeInHierarchy);
			_room.Send("ISiren RemoveAllCloth", "ISiren Clean");
			Assert.Empty(ClothManager._clothes);
			int shows = _room.Count("OnUnityShow");
			// QuitUnity leaves no findable "AllModel" and reports "OnUnityShow" exactly once more.
			_room.Send("ISiren QuitUnity", "wait 1");
			Assert.Null(Find("AllModel"));
			Assert.Equal(shows + 1, _room.Count("OnUnityShow"));
			_room.Send("ISiren SetUnityState false");

			string cache = Application.persistentDataPath + "/filecache/";
			Directory.CreateDirectory(cache);
			// The cache folder survives CleanCache on this platform; only with
			// Application.platform switched to Android is it deleted, and the platform is set back
			// before the assert so later tests do not run as Android.
			_room.Send("ISiren CleanCache");
			Assert.True(Directory.Exists(cache));
			Application.platform = RuntimePlatform.Android;
			_room.Send("ISiren CleanCache");
			Application.platform = RuntimePlatform.LinuxPlayer;
			Assert.False(Directory.Exists(cache));
		}
	}
}
