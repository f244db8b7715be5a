/*
 * Runs the three screenshot commands through the shared host fixture and reads what each reports
 * after "OnTakeScreenShotDone:": an upload URL, a file path, or a "1"/"0" flag. Images are decoded
 * to check only their size against the screen.
 */
using System.IO;
using StbImageSharp;
using UnityEngine;
using Xunit;

namespace DressingRoom.Tests
{
	/// <summary>
	/// The three screenshot commands through the start; the screen is the stand-in's blank frame.
	/// </summary>
	public class ScreenshotTests : IClassFixture<HostFixture>
	{
		readonly HostFixture _room;
		const string Done = "OnTakeScreenShotDone:";

		public ScreenshotTests(HostFixture room)
		{
			_room = room;
		}

		/// <summary>
		/// Only width and height are compared; pixels are ignored.
		/// </summary>
		static void AssertScreenJpeg(byte[] bytes)
		{
			ImageResult image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlue);
			Assert.Equal(Screen.width, image.Width);
			Assert.Equal(Screen.height, image.Height);
		}

		[Fact]
		public void TakeScreenShotUploadsAndReportsTheUrl()
		{
			_room.Send("ISiren TakeScreenShot $BASE/upload", "wait 1");
			string url = _room.Last(Done);
			Assert.StartsWith(_room.Host.BaseUrl + "/files/uploads/", url);
			AssertScreenJpeg(new WWW(url).bytes);
			// Without a URL the command still uploads under the same base, and its report must
			// differ from the first URL.
			_room.Send("ISiren TakeScreenShot", "wait 1");
			Assert.NotEqual(url, _room.Last(Done));
			Assert.StartsWith(_room.Host.BaseUrl + "/files/uploads/", _room.Last(Done));
		}

		[Fact]
		public void TakeScreenShotAndroidWritesTheFileAndReportsItsPath()
		{
			_room.Send("ISiren TakeScreenShotAndroid shot.jpg", "wait 1");
			Assert.Equal(Application.persistentDataPath + "/shot.jpg", _room.Last(Done));
			AssertScreenJpeg(File.ReadAllBytes(_room.Last(Done)));
		}

		[Fact]
		public void TakeScreenShotIOSReportsWhetherTheFileCame()
		{
			_room.Send("ISiren TakeScreenShotIOS shot.png", "wait 1");
			Assert.Equal("1", _room.Last(Done));
			// A path into a missing folder must report "0", read after a longer wait than the
			// success case.
			_room.Send("ISiren TakeScreenShotIOS no/such/folder.png", "wait 40");
			Assert.Equal("0", _room.Last(Done));
		}
	}
}
