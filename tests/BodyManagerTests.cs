/*
 * Checks how the body reacts to ISiren commands sent through a HostFixture that xUnit shares
 * across this class: stature values and their easing, the foot angle, the T-show, and dressing
 * hair and a hat. xUnit builds a new instance of the class for each test. So before every test,
 * the constructor sets the model back to type 1, removes all clothes and reads the current body
 * from BodyControl.
 */
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
	/// <summary>
	/// The body's measurements, T-show and hair through ISiren, on the start's placeholder body.
	/// </summary>
	public class BodyManagerTests : IClassFixture<HostFixture>
	{
		readonly HostFixture _room;
		readonly BodyManager _body;

		public BodyManagerTests(HostFixture room)
		{
			_room = room;
			_room.Send("ISiren ChangeModel {\"type\":1}", "ISiren RemoveAllCloth");
			// Read after ChangeModel, so this is the body that command left in place.
			_body = BodyControl.Instance._cur_body;
		}

		// The measurements OnStatureChanged last reported.
		string Stature()
		{
			// Putting the key back in front implies that the text from Last starts just after
			// '{"height"'. The result is then the whole JSON object of measurements.
			return "{\"height\"" + _room.Last("{\"height\"");
		}

		float Channel(string name)
		{
			// Percent of the named morph channel on the first MegaMorph under the body, which the
			// stature commands change.
			return _body.GetComponentInChildren<MegaMorph>().GetChannel(name).Percent;
		}

		[Fact]
		public void SetStatureComesBackAndReshapesTheBody()
		{
			_room.Send("ISiren SetStature {\"height\":\"170\",\"chest\":\"90\",\"shoulder\":\"37\"}", "ISiren GetStature");
			JSONObject stature = new JSONObject(Stature());
			Assert.Equal("170", stature["height"].str);
			Assert.Equal("90", stature["chest"].str);
			// Bip01's world y scale is expected to be the height over 165, here 170/165 ≈ 1.030,
			// checked to three decimals.
			Assert.Equal(170f / 165f, _body.transform.Find("Bip01").lossyScale.y, 3);
			Assert.True(_body.transform.Find("Bip01/Bip01 Spine/Bip01 Spine1/Bip01 L Clavicle").localPosition.x > 3);
			Assert.True(Channel("male_body_xiongpang") > 0);
		}

		[Fact]
		public void OneFieldIsInstantAndSeveralEase()
		{
			_room.Host.Send("ISiren SetStature {\"waist\":\"95\"}");
			float fat = Channel("model_female_body_daduzi");
			Assert.True(fat > 0);
			_room.Host.Send("ISiren SetStature {\"waist\":\"70\",\"butt\":\"88\"}");
			// Sent together, the two fields ease in. Right after sending, the belly channel is
			// between 1 and one less than its value at waist 95. After a second of waiting it
			// reaches 0.
			Assert.InRange(Channel("model_female_body_daduzi"), 1, fat - 1);
			_room.Send("wait 1");
			Assert.Equal(0, Channel("model_female_body_daduzi"));
		}

		[Fact]
		public void FootAngleTakesZeroWhereOthersSkipIt()
		{
			Transform foot = _body.transform.Find("Bip01/Bip01 Pelvis/Bip01 L Thigh/Bip01 L Calf/Bip01 L Foot");
			_room.Send("ISiren SetStature {\"footangle\":\"30\"}");
			Assert.Equal(30, foot.localEulerAngles.x, 1);
			_room.Send("ISiren SetStature {\"footangle\":\"0\",\"height\":\"0\"}", "ISiren GetStature");
			// A footangle of zero is applied to the foot and shows in GetStature. A height of zero
			// is left out of the reported measurements.
			Assert.Equal(0, foot.localEulerAngles.x, 1);
			Assert.Contains("\"footangle\":\"0\"", Stature());
			Assert.DoesNotContain("\"height\":\"0\"", Stature());
		}

		[Fact]
		public void TShowEndsOnceWithOnTShowOver()
		{
			Vector3 camera = TShowControl.Instance._camera.position;
			int over = _room.Count("OnTShowOver");
			// A stage that is shown without GoTShow plays no camera clip.
			BodyControl.Instance._TShow_obj.SetActive(true);
			_room.Send("wait 1");
			Assert.False(TShowControl.Instance._camera_anim.isPlaying);
			_room.Send("ISiren GoTShow");
			Assert.True(BodyControl.Instance._TShow_obj.activeSelf);
			// Ten seconds of waiting followed by StopTShow must still give exactly one more
			// OnTShowOver. The camera must end back where it stood before the show.
			_room.Send("wait 10", "ISiren StopTShow");
			Assert.Equal(over + 1, _room.Count("OnTShowOver"));
			Assert.False(BodyControl.Instance._TShow_obj.activeSelf);
			Assert.Equal(camera, TShowControl.Instance._camera.position);
		}

		[Fact]
		public void AFittedHairIsDressedAndTheSpinnerStops()
		{
			_room.Send("ISiren ChangeHair {\"id\":1,\"url\":\"$BASE/files/hair1.txt\"}",
				"ISiren ChangeHair {\"id\":42,\"name\":\"Hair B\",\"url\":\"$BASE/files/hair1.txt\",\"hair_autoskin\":1}");
			GameObject hair = ClothManager._hair_assets[42].GetGameObject();
			Assert.True(hair.activeSelf);
			Assert.Equal("Clothes", hair.transform.parent.name);
			Assert.Equal(Vector3.one, hair.transform.localScale);
			Assert.False(ClothManager._hair_assets[1].GetGameObject().activeSelf);
			Assert.False(WaitingControl._is_busy);
		}

		[Fact]
		public void AHatHidesTheHairUntilItIsTakenOff()
		{
			_room.Send("ISiren ChangeHair {\"id\":1,\"url\":\"$BASE/files/hair1.txt\"}");
			GameObject hair = ClothManager._hair_assets[1].GetGameObject();
			Assert.True(hair.activeSelf);
			_room.Send("ISiren AddCloth " + HostFixture.Cloth(20, "face1.txt", 4, 75, 1));
			Assert.False(hair.activeSelf);
			// The hat is expected to hang under the body's head, not under Clothes, and to hide
			// hair 1 while it is worn.
			Assert.Equal(_body.GetHead(), ClothManager._clothes[20].GetGameObject().transform.parent);
			_room.Send("ISiren RemoveCloth {\"id\":20}");
			Assert.True(hair.activeSelf);
		}
	}
}
