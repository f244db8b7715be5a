/*
 * Drives the immediate-mode demo panel and the UISelector garment list against a running host. The
 * panel test sets the static g_is_demo flag, finds drawn controls by their label text in
 * GUI.drawn, and presses them by sending screen taps to the host. The selector test dresses two
 * garments and checks how Select and Remove move the selector's index.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
	public class DemoPanelTests
	{
		// With g_is_demo set, BodyControl.OnGUI draws BodyManager's selectors and sliders; its model
		// button asks for the other model.
		[Fact]
		public void TheDemoPanelIsDrawnAndItsModelButtonSwitchesModel()
		{
			// The flag is static and outlives the test, so the finally block clears it even when
			// an assertion fails.
			BodyControl.g_is_demo = true;
			try
			{
				using (HostFixture room = new HostFixture())
				{
					Assert.Equal(eModelType.Female, BodyControl.Instance._cur_body._model_type);
					Assert.Contains(GUI.drawn, d => d.Value == "内衣");
					Assert.Contains(GUI.drawn, d => d.Value == "waist");
					// The underwear selector's first item has no cloth here: its colour button waits for it.
					Rect label = GUI.drawn.First(d => d.Value == "内衣").Key;
					// Several controls read 空; the one sharing the underwear label's y is that
					// row's item button.
					Tap(room, GUI.drawn.First(d => d.Value == "空" && d.Key.y == label.y).Key);
					Tap(room, GUI.drawn.First(d => d.Value == "白色").Key);
					Assert.Contains(GUI.drawn, d => d.Value == "白色");
					Tap(room, GUI.drawn.First(d => d.Value == "女人体").Key);
					Assert.Equal(eModelType.Male, BodyControl.Instance._cur_body._model_type);
				}
			}
			finally
			{
				BodyControl.g_is_demo = false;
			}
		}

		static void Tap(HostFixture room, Rect button)
		{
			// GUI rectangles count y from the top, but the tap command counts it from the bottom,
			// so y is flipped with Screen.height. The wait lets the click take effect before the
			// next lookup.
			room.Send("tap " + (int)button.center.x + " " + (int)(Screen.height - button.center.y), "wait 1");
		}

		// Select and Remove keep the selector's index inside its list.
		[Fact]
		public void ASelectorsIndexStaysOnItsGarment()
		{
			using (HostFixture room = new HostFixture())
			{
				room.Send("ISiren ChangeModel {\"type\":1}", "ISiren AddCloth " + HostFixture.Cloth(1, "tshirt.txt", 0, 200, 1), "ISiren AddCloth " + HostFixture.Cloth(3, "shoes.txt", 3, 0, 0), "wait 1");
				Cloth worn = ClothManager._clothes[1];
				UISelector selector = new UISelector("上衣", new Rect(0, 0, 230, 44));
				ClothInfo before = new ClothInfo(2, "other", "other.txt", eModelType.Female, eClothType.Upper, 200, eClothIsTop.Top, 0, new string[] { "a" }, eAutoSkinMeshType.Body);
				selector.Add(before);
				selector.Add(new ClothInfo(1, "T-shirt", worn._url, eModelType.Female, eClothType.Upper, 200, eClothIsTop.Top, 0, new string[] { "a" }, eAutoSkinMeshType.Body));
				selector.Select(worn);
				// Removing the item listed before the worn one shifts the list, and the next
				// assertion shows the index still follows the worn garment.
				selector.Remove(before);
				Assert.Same(worn, selector.GetCurrentItem());
				// The shoes are not in this list, so selecting them leaves no current item and the
				// index reads -1.
				selector.Select(ClothManager._clothes[3]);
				Assert.Equal(-1, selector.GetCurrentIndex());
			}
		}
	}
}
