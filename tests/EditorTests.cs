using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
	const string Msg = "Main Camera/MsgCanvas(Clone)/Panel/";

	/// <summary>Lines that tap the centre of a map cell, at the editor camera's current position.</summary>
	public static string[] Tap(int aX, int aY)
	{
		return new[] { Mouse(aX * 16 + 8, aY * 16 + 8), "wait 1", "mouse up", "wait 1" };
	}

	/// <summary>A mouse line at the screen pixel of a world point (ortho size 90 on 1280x720).</summary>
	public static string Mouse(float aX, float aY)
	{
		Vector3 cam = Camera.main.transform.position;
		return "mouse " + Mathf.RoundToInt((aX - cam.x) * 4 + 640) + " " + Mathf.RoundToInt((aY - cam.y) * 4 + 360);
	}

	/// <summary>Opens the block list and picks its row n (chips 0..9, enemies 10..12).</summary>
	public static void Choose(int aRow)
	{
		TestUtil.Run("click Canvas/Block", "wait 1", "click Main Camera/BlockList/Panel/View/ItemBase(Clone)[" + aRow + "]/Button", "wait 1");
	}

	static MapChip[,] SavedMap() { return SaveManager.ReadMap(StaticData.editFile); }

	[Fact]
	public void OperationBlockListBuildEnemyLimitAndDeleteToggle()
	{
		TestUtil.NewGame();
		TestUtil.Run("edit 0", "wait 1");
		Assert.Null(Player.Find("Canvas/Toggle"));
		TestUtil.Run("click Canvas/Operation");
		Assert.Equal("設置", TestUtil.TextAt("Canvas/Operation/Text"));
		Assert.NotNull(Player.Find("Canvas/Toggle"));
		TestUtil.Run("click Canvas/Operation");
		Assert.Equal("移動", TestUtil.TextAt("Canvas/Operation/Text"));
		Assert.Contains("Sounds/button_ok", AudioSource.Played);

		// In Move a tap on the map builds nothing.
		TestUtil.Run(Tap(13, 6));
		TestUtil.Run("click Canvas/Block", "wait 1");
		Assert.Null(Player.Find("Canvas/Test"));
		string[] rows = Enumerable.Range(0, 14).Select(i => TestUtil.TextAt("Main Camera/BlockList/Panel/View/ItemBase(Clone)[" + i + "]/Button/Text")).Where(t => t != null).ToArray();
		Assert.Equal("削除,いしブロック,スタート,ゴール,上下バネ,左右バネ,アイスブロック,とげとげ,左移動,右移動,スライム,ゴースト,ロケット", string.Join(",", rows));
		TestUtil.Run("click Main Camera/BlockList/Panel/View/ItemBase(Clone)[6]/Button", "wait 1");
		Assert.Null(Player.Find("Main Camera/BlockList"));
		Assert.Equal("アイスブロック", TestUtil.TextAt("Canvas/Block/Text"));
		Assert.Equal("設置", TestUtil.TextAt("Canvas/Operation/Text"));

		// Build: two ice chips; a tap over the bottom button panel is not the map.
		TestUtil.Run(Tap(10, 6).Concat(Tap(11, 6)).Concat(Tap(12, 1)).ToArray());
		// The delete toggle erases.
		TestUtil.Run("click Canvas/Toggle");
		TestUtil.Run(Tap(11, 6));

		// Enemies: 50 fit, the 51st gives the limit message, which locks the map until closed.
		// (Move and back to Build turns delete off; choosing from the list while in Build keeps it.)
		TestUtil.Run("click Canvas/Operation", "click Canvas/Operation");
		Choose(11);
		Assert.Equal("ゴースト", TestUtil.TextAt("Canvas/Block/Text"));
		for (int i = 0; i < 50; i++) TestUtil.Run(Tap(i % 20, 7 + i / 20));
		Assert.Null(Player.Find(Msg + "Message"));
		TestUtil.Run(Tap(15, 9));
		Assert.Equal("これ以上敵を配置できません。", TestUtil.TextAt(Msg + "Message"));
		Assert.Null(Player.Find("Canvas/Save"));
		TestUtil.Run("click " + Msg + "Button", "wait 1");
		Assert.Null(Player.Find(Msg + "Message"));

		TestUtil.Run("click Canvas/Save");
		MapChip[,] map = SavedMap();
		Assert.Equal(new[] { MapChip.IceBlock, MapChip.None, MapChip.Block, MapChip.None }, new[] { map[10, 6], map[11, 6], map[12, 1], map[13, 6] });
		EnemyManager enemies = new EnemyManager();
		SaveManager.ReadEnemy(StaticData.editFile, enemies);
		Assert.Equal(EnemyEnum.Ghost, enemies.GetEnemyData(new Vector3(9 * 16, 9 * 16)).Enemy);
		Assert.Null(enemies.GetEnemyData(new Vector3(15 * 16, 9 * 16)));
		Assert.True(enemies.IsEnemyMax());
	}

	static void SaveShows(string aMessage)
	{
		TestUtil.Run("click Canvas/Save", "wait 1");
		Assert.Equal(aMessage, TestUtil.TextAt(Msg + "Message"));
		Assert.Null(Player.Find("Canvas/Save"));
		TestUtil.Run("click " + Msg + "Button", "wait 1");
		Assert.Null(Player.Find(Msg + "Message"));
	}

	[Fact]
	public void SaveRefusesAMapWithoutExactlyOneStartAndOneGoal()
	{
		TestUtil.NewGame();
		TestUtil.Run("edit 0", "wait 1");
		Choose(0);
		TestUtil.Run(Tap(5, 5));
		SaveShows("スタートを1つ作ってください。\n");
		Choose(2);
		TestUtil.Run(Tap(5, 5));
		TestUtil.Run(Tap(8, 6));
		SaveShows("スタートは1つだけ作ってください。\n");
		Choose(0);
		TestUtil.Run(Tap(8, 6));

		// In Move a drag moves the camera the other way, a quarter unit a pixel: to the goal at x 60.
		TestUtil.Run("click Canvas/Operation");
		for (int i = 0; i < 3; i++)
		{
			TestUtil.Run("mouse 1200 400", "wait 1", "mouse 600 400", "wait 1", "mouse 0 450", "wait 1", "mouse up", "wait 1");
		}
		Assert.Equal(new Vector3(1060, 52.5f, -10), Camera.main.transform.position);
		TestUtil.Run("click Canvas/Operation");
		Choose(0);
		TestUtil.Run(Tap(60, 5));
		SaveShows("ゴールを1つ作ってください。\n");
		Choose(3);
		TestUtil.Run(Tap(61, 5));
		TestUtil.Run(Tap(62, 5));
		SaveShows("ゴールは1つだけ作ってください。\n");
		Choose(0);
		TestUtil.Run(Tap(62, 5));
		TestUtil.Run("click Canvas/Save", "wait 1");
		Assert.Null(Player.Find(Msg + "Message"));
		MapChip[,] map = SavedMap();
		Assert.Equal(new[] { MapChip.Start, MapChip.None, MapChip.None, MapChip.Goal, MapChip.None }, new[] { map[5, 5], map[8, 6], map[60, 5], map[61, 5], map[62, 5] });
	}

	[Fact]
	public void QuitAsksAndLeavesUnsavedTestSavesAndStartsTheTestPlay()
	{
		TestUtil.NewGame();
		TestUtil.ToMenu();
		TestUtil.Run("edit 0", "wait 1");
		Choose(6);
		TestUtil.Run(Tap(10, 6));
		TestUtil.Run("click Canvas/Quit");
		Assert.Equal("保存していないデータは失われます。\n終了してよろしいですか？", TestUtil.TextAt("Canvas/ConfPanel/Message/Text"));
		TestUtil.Run(Tap(11, 6));
		TestUtil.Run("click Canvas/ConfPanel/CancelButton");
		Assert.Null(Player.Find("Canvas/ConfPanel"));
		Assert.Contains("Sounds/button_cancel", AudioSource.Played);
		TestUtil.Run(Tap(12, 6));
		TestUtil.Run("click Canvas/Save");
		Assert.Equal(new[] { MapChip.None, MapChip.IceBlock }, new[] { SavedMap()[11, 6], SavedMap()[12, 6] });

		// Opened a second time, OK goes to the menu once (one listener each); what was not saved is lost.
		TestUtil.Run(Tap(13, 6));
		AudioSource.Played.Clear();
		TestUtil.Run("click Canvas/Quit", "click Canvas/ConfPanel/OkButton");
		Assert.Equal(new[] { "Sounds/button_ok", "Sounds/button_load" }, AudioSource.Played);
		Assert.Single(TestUtil.Run("wait 130").Split('\n'), l => l.Trim() == "scene: menu");
		TestUtil.Run("edit 0", "wait 1");
		Assert.Equal(MapChip.None, SavedMap()[13, 6]);

		// Test checks the map as Save does, then saves and fades to the test-play.
		Choose(0);
		TestUtil.Run(Tap(5, 5));
		TestUtil.Run("click Canvas/Test", "wait 1");
		Assert.Equal("スタートを1つ作ってください。\n", TestUtil.TextAt(Msg + "Message"));
		Assert.DoesNotContain("scene:", TestUtil.Run("click " + Msg + "Button", "wait 60"));
		Choose(2);
		TestUtil.Run(Tap(5, 6));
		AudioSource.Played.Clear();
		TestUtil.Run("click Canvas/Test");
		Assert.Equal(new[] { "Sounds/button_load" }, AudioSource.Played);
		Assert.Equal(MapChip.Start, SavedMap()[5, 6]);
		Assert.DoesNotContain("scene: action", TestUtil.Run("wait 25"));
		Assert.Contains("scene: action", TestUtil.Run("wait 10"));
		Assert.Equal(ActionStateEnum.Test, StaticData.actionState);
	}

	[Fact]
	public void AnUploadedStageHasNoTestOrSaveAndQuitsWithoutAsking()
	{
		TestUtil.NewGame();
		TestUtil.ToMenu();
		FileManager.EditList[0].cleard = true;
		TestUtil.Run("edit 0", "wait 1");
		Assert.Null(Player.Find("Canvas/Test"));
		Assert.Null(Player.Find("Canvas/Save"));
		TestUtil.Run("click Canvas/Quit", "wait 1");
		Assert.Null(Player.Find("Canvas/ConfPanel"));
		Assert.Contains("Sounds/button_cancel", AudioSource.Played);
		Assert.Contains("scene: menu", TestUtil.Run("wait 70"));
	}
}
