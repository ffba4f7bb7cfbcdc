/*
 * Regression runs of the example as a separate process, on fresh prefs except where a relaunch
 * must read what the first run wrote.
 */
using System.Linq;
using Xunit;

/// <summary>
/// Faults that once gave a wrong result or left a part unreached, each run through the example.
/// </summary>
public class RegressionTests
{
	[Fact]
	public void BackKeyWalksBackThroughTheMenus()
	{
		// The back key leaves the level grid and the settings for the ride menu, pauses a round
		// (s[7]) and resumes it (s[8]).
		string[] s = Play.Run(Play.NewPrefs(), "tap Car 0", "back", "tap Button - Settings", "back", "tap Car 0", "tap Button - Level 01", "back", "back");
		Assert.StartsWith("[Panel - Choose Ride]", s[2]);
		Assert.StartsWith("[Panel - Choose Ride]", s[4]);
		Assert.StartsWith("[Panel - Pause]", s[7]);
		Assert.StartsWith("[Panel - Game]", s[8]);
	}

	[Fact]
	public void MissionOneShowsItsScoreAndStarsInTheGrid()
	{
		string[] s = Play.Run(Play.NewPrefs(), Play.winMission1.Concat(new[] { "tap Button - Menu", "tap Car 0" }).ToArray());
		Assert.Matches("  Button - Level 01, Label - number \"1\", Label - score \"[1-9][0-9]*\", Star 1, Star 2, Star 3\n", s[5]);
	}

	[Fact]
	public void UnlockedCarStaysUnlockedAfterARelaunch()
	{
		string prefs = Play.NewPrefs();
		// The first tap on Car 1 removes its lock (s[1]) and the second opens its levels (s[2]);
		// the relaunch reads the unlock back from the file.
		string[] s = Play.Run(prefs, "tap Car 1", "tap Car 1");
		Assert.Contains("  Car 0\n  Car 1\n  Car 2, Lock\n", s[1]);
		Assert.StartsWith("[Panel - Levels]", s[2]);
		Assert.Contains("  Car 0\n  Car 1\n  Car 2, Lock\n", Play.Run(prefs)[0]);
	}

	[Fact]
	public void BackKeyAfterSettingsOrTheShopDoesTheMenusOwnAction()
	{
		string[] s = Play.Run(Play.NewPrefs(), "tap Car 0", "tap Button - Level 01", "tap Button - Pause", "tap Button - Shop", "tap Button - Back", "back",
			"tap Button - Pause", "tap Button - Menu", "tap Button - Settings", "tap Button - Back", "back", "tap Car 0");
		Assert.StartsWith("[Panel - Game]", s[6]);
		// There are twelve screens: the launch screen and one for each of the first eleven
		// commands, with none for the final tap on Car 0.
		Assert.Equal(12, s.Length);
	}

	[Fact]
	public void ProtectionVideoAfterALockedMissionResumesTheRound()
	{
		// Visiting the locked Level 02 first must not stop the video from resuming the round.
		string[] s = Play.Run(Play.NewPrefs(), "tap Car 0", "tap Button - Level 02", "tap Button - Level 01", "touch 2 960 0", "wait 6",
			"touch 2 1280 360", "tap Button - Watch Video", "wait 2");
		Assert.Contains("Plane flying", s[8]);
	}

	[Fact]
	public void OutOfRangeTheTankRunsDrySooner()
	{
		// 3.6 seconds of steering at (1000, 360) and then 36.4 seconds with no input, 40 in all,
		// must empty the tank.
		string[] s = Play.Run(Play.NewPrefs(), "tap Car 0", "tap Button - Level 01", "touch 2 1000 360", "wait 3.6", "lift 2", "wait 36.4");
		Assert.Contains("[Panel - Video Add Protection]", s[6]);
		Assert.Equal(0f, Play.Plane(s[6])[5]);
	}
}
