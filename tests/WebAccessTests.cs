using System.Net;
using System.Net.Sockets;
using Xunit;

namespace DressingRoom.Tests
{
	/// <summary>
	/// The web service's failures behind a dressed garment's tag, through the start.
	/// </summary>
	public class WebAccessTests : IClassFixture<HostFixture>
	{
		readonly HostFixture _room;

		public WebAccessTests(HostFixture room)
		{
			_room = room;
			_room.Send("ISiren ChangeModel {\"type\":1}", "ISiren RemoveAllCloth", "ISiren Clean");
		}

		// The garment is dressed with its tag whatever the service answered, and nothing threw.
		void AssertDressed(string ids, int thrown)
		{
			Assert.Equal("{\"flag\":0,\"ids\":\"" + ids + "\"}", _room.Last("Unity3d: OnAddClothDone:"));
			Assert.Equal(thrown, _room.Count("System."));
		}

		[Fact]
		public void ATagSurvivesAnErrorCodeANetworkErrorAndNoReply()
		{
			string service = WebAccess.Instance.BaseUrl;
			int thrown = _room.Count("System.");
			// The service answers RetCode 1 for an id it does not know.
			_room.Send("ISiren AddCloth " + HostFixture.Cloth(9, "tshirt.txt", 0, 200, 1));
			AssertDressed("[9]", thrown);

			TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
			closed.Start();
			closed.Stop();
			WebAccess.Instance.BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port;
			_room.Send("ISiren AddCloth " + HostFixture.Cloth(1, "jeans.txt", 1, 200, 0));
			AssertDressed("[9,1]", thrown);

			TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			WebAccess.Instance.BaseUrl = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port;
			_room.Send("ISiren AddCloth " + HostFixture.Cloth(2, "shoes.txt", 3, 0, 0), "wait 6");
			silent.Stop();
			WebAccess.Instance.BaseUrl = service;
			AssertDressed("[9,1,2]", thrown);
			Assert.NotNull(_room.Last("RunWebAPI www error!!!"));
		}
	}
}
