/*
 * Tests the fitting-room screen through host commands. Garment tags, the measurement tip, the hair
 * list and the camera are each checked by reading DressingRoomUI's fields after the commands and
 * waits finish.
 */
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
	/// <summary>
	/// The fitting-room screen with the web service stand-in: garment tags, measurement tips, the
	/// hair list and the camera.
	/// </summary>
	public class DressingRoomUITests : IClassFixture<HostFixture>
	{
		readonly HostFixture _room;
		readonly DressingRoomUI _ui;

		public DressingRoomUITests(HostFixture room)
		{
			_room = room;
			// The fixture is shared by every test in the class, so each test starts from model
			// type 1 with no garments.
			_room.Send("ISiren ChangeModel {\"type\":1}", "ISiren RemoveAllCloth");
			_ui = DressingRoomUI.Instance;
		}

		[Fact]
		public void ADressedGarmentGetsItsTagAndItsUndressButtonTakesItOff()
		{
			_room.Send("ISiren AddCloth " + HostFixture.Cloth(1, "tshirt.txt", 0, 200, 1), "ISiren AddCloth " + HostFixture.Cloth(3, "shoes.txt", 3, 0, 0), "wait 1");
			// Tags are keyed by the Cloth objects that ClothManager._clothes holds under the ids
			// that were sent.
			ClothDressedSmallControl tag = _ui._cloth_dressed_list[ClothManager._clothes[1]];
			ClothDressedSmallControl other = _ui._cloth_dressed_list[ClothManager._clothes[3]];
			Assert.Equal("Northwind", tag._label_name.text);
			Assert.Equal("价格：99", tag._label_price.text);
			Assert.Equal("Cotton T-shirt", tag._label_desc.text);
			// A first click enlarges the tag fourfold and hides the other tags; a second click
			// shows them again.
			tag.SendMessage("OnClick");
			_room.Send("wait 1");
			Assert.Equal(new Vector3(4, 4, 1), tag._offset_obj.localScale);
			Assert.False(other.gameObject.activeSelf);
			tag.SendMessage("OnClick");
			_room.Send("wait 1");
			Assert.True(other.gameObject.activeSelf);
			tag._close_btn.SendMessage("OnClick");
			_room.Send("wait 1");
			// Closing the tag undresses the garment, so the last add-done log line lists only the
			// shoes, id 3.
			Assert.Equal("{\"flag\":1,\"ids\":\"[3]\"}", _room.Last("Unity3d: OnAddClothDone:"));
			Assert.False(_ui._cloth_dressed_list.ContainsKey(ClothManager._clothes[1]));
			// A destroyed Unity object converts to false, so this checks that the tag itself was
			// destroyed.
			Assert.False(tag);
		}

		[Fact]
		public void AMeasurementBeyondItsLimitShowsItsWarning()
		{
			StatureTipControl tip = _ui._stature_tip;
			// A waist of 95 lies past its limit and 70 within it; the tip echoes the size that was
			// sent.
			_room.Send("ISiren SetStature {\"waist\":\"95\"}");
			Assert.True(tip._warning.activeSelf);
			Assert.Equal("Wide", tip._suggest.text);
			Assert.Equal("95", tip._size.text);
			_room.Send("ISiren SetStature {\"waist\":\"70\"}");
			Assert.True(tip._perfect.activeSelf && !tip._warning.activeSelf);
			Assert.Equal("Normal", tip._suggest.text);
		}

		[Fact]
		public void AHairPickedFromTheListIsDressed()
		{
			// This tap point hits the control that opens the hair list.
			_room.Send("tap 480 403", "wait 1");
			Assert.True(_ui._scroll_items.activeSelf);
			Assert.Equal("Hair 1", _ui._item_container.GetComponentInChildren<SelectItem>()._item_name.text);
			_ui._item_container.GetComponentInChildren<UIButtonMessage>().SendMessage("OnClick");
			_room.Send("wait 1");
			Assert.True(ClothManager._hair_assets[1].GetGameObject().activeSelf);
			_ui._scroll_items.transform.Find("close").SendMessage("OnClick");
			Assert.False(_ui._scroll_items.activeSelf);
		}

		// The tap's third of the screen picks the height; ZoomOut goes back; MoveSide moves the room.
		[Theory]
		[InlineData(600, 150, 250)]
		[InlineData(300, 110, 250)]
		[InlineData(100, 45, 350)]
		public void ZoomMovesTheCameraToTheHeightTheTapPicks(int y, float height, float z)
		{
			// The start position is kept so the test can check that ZoomOut restores it exactly.
			Vector3 orig = _ui._main_camera.transform.position;
			// Taps at y 600, 300 and 100 give camera heights 150, 110 and 45; only the lowest one
			// moves z to 350 instead of 250.
			_room.Send("ISiren ZoomIn {\"x\":480,\"y\":" + y + "}", "wait 1");
			Assert.Equal(height, _ui._main_camera.transform.position.y, 2);
			Assert.Equal(z, _ui._main_camera.transform.position.z, 2);
			_room.Send("ISiren ZoomOut", "wait 1", "ISiren MoveSide {\"move\":-50,\"time\":0.5}", "wait 1");
			Assert.Equal(orig, _ui._main_camera.transform.position);
			Assert.Equal(-50, _ui.transform.position.x, 2);
			// Moving back to zero leaves the shared scene in place for the next test.
			_room.Send("ISiren MoveSide {\"move\":0,\"time\":0}", "wait 1");
		}
	}
}
