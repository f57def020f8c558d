// The main menu's jobs: the menu and its sub-panels, the links, the video buttons off and on line,
// click sounds and the pause analytics.
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BlankFramework;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MainMenuTests : GameTest
	{
		static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

		[Fact]
		public void TheMenuSlidesInAndItsPanelsOpenAndCloseWithOneClickEach()
		{
			// Scene.Build without Start's five-second wait, so the slide-in can be watched: no
			// MenuContainer at one second, then in place at x 0 four seconds later.
			Scene.Build();
			Do("wait 1");
			Assert.Null(GameObject.Find("MenuContainer"));
			Do("wait 4");
			Assert.Equal(0f, GameObject.Find("MenuContainer").transform.localPosition.x, 2);
			// Each tuple is a button, the panel it opens and that panel's close button.
			foreach (var (button, panel, close) in new[] { ("HelpButton", "HelpPanel", "HelpCloseButton"),
				("InfoButton", "InfoPanel", "InfoCloseButton"), ("VideoButton", "VideoPanel", "VideoCloseButton") })
			{
				int mark = Mark();
				Do("tap " + button, "wait 0.5");
				// Assert.Single with a value counts only lines equal to it: one click sound since
				// the mark, with other lines allowed.
				Assert.Single(Since(mark), "[sound] Click");
				Assert.Equal(0f, GameObject.Find(panel).transform.localPosition.x, 2);
				// While a panel is open the menu container is gone, and closing the panel brings
				// it back.
				Assert.Null(GameObject.Find("MenuContainer"));
				Do("tap " + close, "wait 1");
				Assert.Null(GameObject.Find(panel));
				Assert.NotNull(GameObject.Find("MenuContainer"));
			}
		}

		[Fact]
		public void InfoLinksLeaveThroughThePopupAndMoreOpensTheReferralStoreUntilTheBackKey()
		{
			Start();
			Do("tap InfoButton", "wait 1");
			int mark = Mark();
			Do("tap WebsiteButton");
			Assert.Single(Since(mark), "[sound] Click");   // the link disables itself, yet its click sounds
			Assert.True(Find<LeavingAppPopup>().Open);
			// Nothing is opened before the popup is confirmed.
			Assert.DoesNotContain(Lines, l => l.StartsWith("[url]"));
			Do("tap LeavingConfirm", "tap MoreButton", "tap LeavingConfirm");
			Assert.Contains("[url] http://www.studio.example", Lines);
			Assert.Contains("[activity] com.mobilenetwork.referralstore.DMNReferralStoreActivity", Lines);
			Assert.Null(Find<LeavingAppPopup>());

			// the back key closes the store, which calls the game back; the game stays where it was
			mark = Mark();
			Do("back", "wait 1");
			// Exactly these two orientation lines, in this order.
			Assert.Equal(new[] { "[orientation] LandscapeLeft", "[orientation] AutoRotation" }, Since(mark).Where(l => l.StartsWith("[orientation]")));
			Assert.Contains("[log] Referral Store closed - setting left - UNITY", Since(mark));
			Assert.IsType<MainMenuGameState>(Find<BlankEngine>().CurrentGameState);
			Assert.NotNull(GameObject.Find("InfoPanel/MoreButton"));
		}

		[Fact]
		public void VideoButtonsNeedAConnectionThenLeaveThroughThePopup()
		{
			Start();
			Do("tap VideoButton", "wait 1", "tap TrailerButton");
			Assert.True(Find<InternetConnectionPopup>().Open);
			Do("tap InternetCloseButton");
			// Port 0 lets the system pick a free port, and LocalEndpoint then gives the loopback
			// address with that port. The using stops the listener when the test ends, which makes
			// the pending accept throw and ends Serve.
			using var server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			// Not awaited: the server runs alongside while game frames are stepped.
			_ = Serve(server);
			// Replaces the unreachable port-9 proxy that every test starts with.
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://" + server.LocalEndpoint);
			var clock = Stopwatch.StartNew();
			// Polls for up to 20 seconds of real time, stepping half a second of game time each
			// round.
			while (!NetworkUtil.IsConnectedToInternet && clock.Elapsed.TotalSeconds < 20)
				Do("wait 0.5");
			Assert.True(NetworkUtil.IsConnectedToInternet);
			Do("tap BehindScenesButton", "tap LeavingConfirm");
			Assert.Contains("[url] http://www.youtube.com/watch?v=29lCJjDvgkQ", Lines);
			Assert.Null(Find<InternetConnectionPopup>());
		}

		// A proxy that answers every request with 200 and no body.
		static async Task Serve(TcpListener server)
		{
			try
			{
				while (true)
				{
					// One client at a time; each is closed after its answer.
					using var client = await server.AcceptTcpClientAsync();
					var stream = client.GetStream();
					var buffer = new byte[4096];
					int n = 0, got = 1;
					// Reads until the blank line that ends the headers, or until the client closes
					// (got 0). A full 4096-byte buffer asks for 0 bytes, which also returns 0 and
					// stops the loop.
					while (got > 0 && !Encoding.ASCII.GetString(buffer, 0, n).Contains("\r\n\r\n"))
						n += got = await stream.ReadAsync(buffer, n, buffer.Length - n);
					var answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
					await stream.WriteAsync(answer, 0, answer.Length);
				}
			}
			catch (Exception) { } // stopped
		}

		[Fact]
		public void PauseAndResumeAreLogged()
		{
			Start();
			Do("pause", "resume");
			// LogAppStart is left out, leaving background then foreground and no other LogApp
			// line.
			Assert.Equal(new[] { "[analytics] LogAppBackground", "[analytics] LogAppForeground" },
				Lines.Where(l => l.StartsWith("[analytics] LogApp") && l != "[analytics] LogAppStart"));
		}
	}
}
