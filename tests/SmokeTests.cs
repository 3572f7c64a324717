using UnityEngine;
using Xunit;

public class SmokeTests
{
	[Fact]
	public void Tutorial_taps_score_four()
	{
		GameManager game = Play.StartGame();
		Play.Tap(true); Play.Tap(true); Play.Tap(false); Play.Tap(false);
		Assert.Equal("4", Play.Text("ScoreBoard"));
		Assert.Empty(Debug.errors);
	}
}
