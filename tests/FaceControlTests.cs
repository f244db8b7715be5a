/*
 * Runs FaceControl, the face editor, on a scene built by hand rather than from the start. Build
 * wires sliders and popups to send their messages back to the FaceControl, gives it textures,
 * skins and hairs, and then runs one engine frame to start it. The tests drive it with SendMessage
 * and read back the sliders, the morph channels, the face material and the hair children.
 */
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
	public class FaceControlTests
	{
		/// <summary>
		/// Each popup's message name ends with one of these, in the order of the six part panels.
		/// </summary>
		static readonly string[] Popups = { "EyeBrow", "Eye", "Ear", "Nose", "Face", "Mouse" };

		static T Make<T>(string name, Transform parent = null) where T : Component
		{
			T c = new GameObject(name, typeof(T)).GetComponent<T>();
			c.transform.parent = parent;
			return c;
		}

		// A face editor on its own tree: six panels of two sliders (channels pI_sJ_high/low), two
		// textures per part, three skins, two hairs, one popup per part; started by one frame.
		static FaceControl Build(eFaceUIMode mode, out MegaMorph morph)
		{
			// Stored preferences are cleared so values saved by an earlier test do not reach this
			// one.
			PlayerPrefs.DeleteAll();
			FaceControl fc = Make<FaceControl>("FaceControl");
			fc._ui_mode = mode;
			fc._cur_face_morph = morph = Make<MegaMorph>("morph", new GameObject("head").transform);
			fc._part_parents = new GameObject[6];
			fc._popup_selects = new UIPopupList[6];
			for (int i = 0; i < 6; i++)
			{
				fc._part_parents[i] = new GameObject("part" + i);
				for (int j = 0; j < 2; j++)
				{
					UISlider s = Make<UISlider>("s" + j, fc._part_parents[i].transform);
					s.eventReceiver = fc.gameObject;
					s.functionName = "OnChangeFacePart";
					// Each slider carries the names of its high and low morph channels, so the
					// morph can be read back under these names.
					s.change_face_part_high = "p" + i + "_s" + j + "_high";
					s.change_face_part_low = "p" + i + "_s" + j + "_low";
				}
				fc._popup_selects[i] = Make<UIPopupList>("popup" + i);
				fc._popup_selects[i].eventReceiver = fc.gameObject;
				fc._popup_selects[i].functionName = "OnSelectionChange" + Popups[i];
			}
			fc._female_eyebrow_textures = fc._female_eye_textures = fc._female_mouse_textures = fc._female_nose_textures =
				new Texture[] { new Texture2D(1, 1), new Texture2D(1, 1) };
			fc._female_skin_colors = new[] { Color.red, Color.green, Color.blue };
			fc._female_skin_contrast = new[] { 1f, 2f, 3f };
			fc._face_renderer = Make<MeshRenderer>("face");
			fc._body_renderer = Make<MeshRenderer>("body");
			fc._huxu_slider = Make<UISlider>("huxu");
			fc._hair_p = new GameObject("hair").transform;
			new GameObject("hair0").transform.parent = fc._hair_p;
			new GameObject("hair1").transform.parent = fc._hair_p;
			fc._tweenmode_parent = new GameObject("tween");
			fc._selectmode_parent = new GameObject("select");
			// Nothing is started until this frame, so every field above must be set before it
			// runs.
			EngineLoop.Frame();
			return fc;
		}

		static UISlider Slider(FaceControl fc, int part, int index)
		{
			return fc._part_parents[part].transform.GetChild(index).GetComponent<UISlider>();
		}

		[Fact]
		public void SaveHeadThenLoadHeadRestoresSlidersTexturesSkinAndHair()
		{
			EngineLoop.Reset();
			MegaMorph morph;
			FaceControl fc = Build(eFaceUIMode.SlideTween, out morph);
			Material face = fc._face_renderer.material;
			Slider(fc, 1, 0).sliderValue = 0.8f;
			fc.SendMessage("OnChangeEyeTexture");
			fc.SendMessage("OnChooseFemaleSkin");
			fc.SendMessage("OnChooseFemaleHair");
			fc.SendMessage("SaveHead");

			Slider(fc, 1, 0).sliderValue = 0.1f;
			// Every choice is changed again after the save, so LoadHead has to bring each one back
			// rather than simply leave it as it was.
			foreach (string change in new[] { "OnChangeEyeTexture", "OnChooseFemaleSkin", "OnChooseFemaleHair", "LoadHead" })
				fc.SendMessage(change);

			Assert.Equal(0.8f, Slider(fc, 1, 0).sliderValue);
			// Both tests fit a high-channel percent of (v − 0.5) × 200: a value of 0.8 gives 60,
			// and 0.6 gives 20.
			Assert.Equal(60f, morph.GetChannel("p1_s0_high").Percent, 3);
			Assert.Equal(1f, face.GetFloat("_AddYan"));
			Assert.Same(fc._female_eye_textures[0], face.GetTexture("_AddTexYan"));
			// After the load, the first skin colour, red, is in use, and only the second hair is
			// shown.
			Assert.Equal(Color.red, face.color);
			Assert.True(fc._hair_p.GetChild(1).gameObject.activeSelf);
			Assert.False(fc._hair_p.GetChild(0).gameObject.activeSelf);
		}

		[Fact]
		public void CatalogueSelectionSetsTheOptionsSlidersAndSaveFacePartPosts()
		{
			EngineLoop.Reset();
			DressingRoomWebService service = new DressingRoomWebService(HostFixture.DataDir(), 0);
			// Start returns the service's base address, and WebAccess sends its requests there.
			Make<WebAccess>("WebAccess").BaseUrl = service.Start();
			try
			{
				MegaMorph morph;
				FaceControl fc = Build(eFaceUIMode.Select, out morph);
				// In Select mode the popup options come from the service, so the engine loop runs
				// until the eye popup lists 大眼 or the 10-second limit passes.
				Assert.True(EngineLoop.RunUntil(() => fc._popup_selects[1].items.Contains("大眼"), 10f));

				// Choosing the option sets both eye sliders, to 0.8 and 0.6, and through them the
				// morph channels.
				fc._popup_selects[1].selection = "大眼";
				Assert.Equal(0.8f, Slider(fc, 1, 0).sliderValue);
				Assert.Equal(0.6f, Slider(fc, 1, 1).sliderValue);
				Assert.Equal(60f, morph.GetChannel("p1_s0_high").Percent, 3);
				Assert.Equal(20f, morph.GetChannel("p1_s1_high").Percent, 3);

				fc.SendMessage("SaveFacePart");
				Assert.True(EngineLoop.RunUntil(() => service.SavedFaceParts.Count > 0, 10f));
				// The service keeps each posted body; the key names part 1's slider 0, followed by
				// its value.
				Assert.Contains("\"f_face_1_0\":0.8,", service.SavedFaceParts[0]);
			}
			finally
			{
				// The service is stopped in finally so that a failed assertion does not leave it
				// running.
				service.Stop();
			}
		}
	}
}
