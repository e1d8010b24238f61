/*
 * Checks that the fail banner's slide and fade stop exactly at its place and fully opaque, and
 * that an editor quit confirmed after a cancelled one leads to the menu scene, with its button
 * sound, only once.
 */
using UnityEngine;
using Xunit;

public class SlipTests
{
	[Fact]
	public void FailBannerEndsFullyShownAtItsPlace()
	{
		TestUtil.NewGame();
		TestUtil.ToMenu();
		// Digs through column 8, rows 0 to 4, so that walking right drops the player into the sea.
		TestUtil.EditStage((map, enemy) => { for (int y = 0; y < 5; y++) map.BuildMap(MapChip.None, new Vector3(8 * 16, y * 16)); });
		TestUtil.Run("test 0", "wait 181", "hold RightArrow", "wait 60", "hold", "wait 150");
		GameObject banner = Player.Find("Canvas/FailText");
		Assert.InRange(banner.transform.localPosition.y, -0.001f, 0.001f);
		Assert.Equal(1f, banner.GetComponent<CanvasRenderer>().GetAlpha());
	}

	[Fact]
	public void EditorQuitAfterACancelGoesToTheMenuOnce()
	{
		TestUtil.NewGame();
		TestUtil.ToMenu();
		TestUtil.Run("edit 0", "wait 1", "click Canvas/Quit", "wait 1");
		Assert.Equal("保存していないデータは失われます。\n終了してよろしいですか？", TestUtil.TextAt("Canvas/ConfPanel/Message/Text"));
		TestUtil.Run("click Canvas/ConfPanel/CancelButton", "wait 1");
		Assert.Null(Player.Find("Canvas/ConfPanel"));
		AudioSource.Played.Clear();
		string output = TestUtil.Run("click Canvas/Quit", "wait 1", "click Canvas/ConfPanel/OkButton", "wait 150");
		Assert.Single(output.Split((char)10), l => l == "scene: menu");
		Assert.Single(AudioSource.Played, s => s == "Sounds/button_load");
	}
}
