/*
 * Starting the game should log the app-start analytics line and show the new-character button.
 */
using System.Linq;
using Xunit;

namespace Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void TheGameStartsOnTheMainMenuWithAnalytics()
		{
			Start();
			Assert.Contains("[analytics] LogAppStart", Lines);
			// The button is matched by the end of its path, so its parent path may differ.
			Assert.Contains(Player.Commands.Look(), t => t.Path.EndsWith("NewCharacterButton"));
		}
	}
}
