/*
 * Follows the opening into the title, which appears between 180 and 199 frames in and shows its
 * tap text on 25 of 30 frames, then reaches the menu between 60 and 69 frames after the release.
 */
using Xunit;

public class OpeningTests
{
	[Fact]
	public void OpeningGoesToTitleWhichBlinksShowsVersionAndFadesToMenuOnTap()
	{
		TestUtil.NewGame();
		string output = TestUtil.Run("scene open", "wait 179");
		Assert.DoesNotContain("scene: title", output);
		output = TestUtil.Run("wait 20");
		Assert.Contains("scene: title", output);
		Assert.Equal("v1.0.0", TestUtil.TextAt("Canvas/VerText"));

		int shown = 0;
		for (int i = 0; i < 30; i++)
		{
			TestUtil.Run("wait 1");
			if (TestUtil.TextAt("Canvas/Text") != null) shown++;
		}
		Assert.Equal(25, shown);

		output = TestUtil.Run("mouse 640 360", "wait 1", "mouse up", "wait 59");
		Assert.DoesNotContain("scene: menu", output);
		Assert.Contains("scene: menu", TestUtil.Run("wait 10"));
	}
}
