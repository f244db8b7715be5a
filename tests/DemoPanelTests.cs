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
			BodyControl.g_is_demo = true;
			try
			{
				using (HostFixture room = new HostFixture())
				{
					Assert.Equal(eModelType.Female, BodyControl.Instance._cur_body._model_type);
					Assert.Contains(GUI.drawn, d => d.Value == "内衣");
					Assert.Contains(GUI.drawn, d => d.Value == "waist");
					Rect button = GUI.drawn.First(d => d.Value == "女人体").Key;
					room.Send("tap " + (int)button.center.x + " " + (int)(Screen.height - button.center.y), "wait 1");
					Assert.Equal(eModelType.Male, BodyControl.Instance._cur_body._model_type);
				}
			}
			finally
			{
				BodyControl.g_is_demo = false;
			}
		}
	}
}
