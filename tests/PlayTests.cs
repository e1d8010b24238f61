/*
 * Plays stages through the host's command lines. It covers a downloaded stage's first clear, with
 * its countdown, rating and server messages, and test plays of stage 0 that check failing, chip
 * effects, touch buttons, pausing, the upload offer and enemies. Stages are changed through
 * TestUtil.EditStage before "test 0", and the results are read from printed scene lines, on-screen
 * texts and mesh positions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	[Fact]
	public void FirstClearOfDownloadedStageRatesSendsAndKeepsTheTime()
	{
		string folder = TestUtil.NewGame();
		var server = new GameServer();
		server.Start();
		try
		{
			TestUtil.ToMenu();
			TestUtil.Run("download 7 0");
			DataFileData data = FileManager.DataList.Find(d => d.id == 7);
			Assert.True(data.enable);

			TestUtil.Run("play 7", "wait 1");
			// The countdown 3, 2, 1 changes every 60 frames, and Go!! shows 180 frames after play
			// starts; the timer starts at 300.
			Assert.Equal("3", TestUtil.TextAt("Canvas/StartText"));
			Assert.Equal("300", TestUtil.TextAt("Canvas/Time"));
			TestUtil.Run("wait 60");
			Assert.Equal("2", TestUtil.TextAt("Canvas/StartText"));
			TestUtil.Run("wait 60");
			Assert.Equal("1", TestUtil.TextAt("Canvas/StartText"));
			TestUtil.Run("wait 59");
			Assert.Equal("Go!!", TestUtil.TextAt("Canvas/StartText"));

			// The countdown has already run out (1+60+60+59 = 180 frames), so ToGoal's first wait
			// is skipped.
			TestUtil.Run(TestUtil.ToGoal.Skip(1).ToArray());
			Assert.NotNull(Player.Find("Canvas/GoalText"));
			TestUtil.Run("wait 150");
			// 150 frames after the goal, the rating dialog is up with its button 5, and the clear
			// and the time are already recorded.
			Assert.NotNull(Player.Find("Canvas/Goal(Clone)/5"));
			Assert.True(data.cleard);
			int time = data.goalTime;
			Assert.InRange(time, 500, 700);

			TestUtil.Run("click Canvas/Goal(Clone)/3");
			TestUtil.Until(o => Player.Find("Canvas/Goal(Clone)") == null);
			Assert.Null(Player.Find("Canvas/Goal(Clone)"));
			// The retry question begins with the best time in seconds, so 600 frames show as
			// 10.000.
			Assert.StartsWith("自己ベスト：" + (time / 60f).ToString("F3"), TestUtil.TextAt("Canvas/Confirm(Clone)/Message/Text"));
			string output = TestUtil.Run("click Canvas/Confirm(Clone)/NoButton") + TestUtil.Until(o => o.Contains("scene: menu"));
			Assert.Contains("scene: menu", output);

			// The server gets clear_rank carrying the 3 from the clicked rating button and the
			// frame time, then update. The last comma field of each message is left out.
			Assert.Equal(new[] { "clear_rank," + UserInfo.id + ",0,7,3," + time, "update," + UserInfo.id + ",0," + UserInfo.name + ",7,1,1,1" },
				server.Received.Select(m => m.Substring(0, m.LastIndexOf(','))));
			// Reopening the same folder shows that the clear and the time were written to disk.
			TestUtil.NewGame(true, folder);
			DataFileData read = FileManager.DataList.Single();
			Assert.True(read.cleard);
			Assert.Equal(time, read.goalTime);
		}
		finally
		{
			server.Stop();
		}
	}
}

public class PlayRuleTests
{
	/// <summary>
	/// Material name of the player's mesh; it hides the Player class, which is therefore written
	/// global::Player here.
	/// </summary>
	const string Player = "Materials/Player";

	static void Cells(MapManager aMap, MapChip aChip, int aX0, int aX1, int aY0, int aY1)
	{
		// Both bounds are inclusive, so Cells(map, c, 8, 10, 0, 4) sets 15 cells.
		for (int x = aX0; x <= aX1; x++)
			for (int y = aY0; y <= aY1; y++) aMap.BuildMap(aChip, new Vector3(x * 16 + 8, y * 16 + 8));
	}

	[Fact]
	public void FallingIntoTheSeaANeedleOrTheTimeRunningOutFailsAndYesRetries()
	{
		TestUtil.NewGame();
		TestUtil.ToMenu();
		// Removes columns 8 to 10 down through ground rows 0 to 4, leaving a pit the player walks
		// into.
		TestUtil.EditStage((map, enemy) => Cells(map, MapChip.None, 8, 10, 0, 4));
		TestUtil.Run("test 0", "wait 181", "hold RightArrow", "wait 60", "hold", "wait 30");
		Assert.NotNull(global::Player.Find("Canvas/FailText"));
		TestUtil.Run("wait 240");
		Assert.Equal("もう一度チャレンジしますか？\n", TestUtil.TextAt("Canvas/Confirm(Clone)/Message/Text"));
		Assert.Contains("scene: action", TestUtil.Run("click Canvas/Confirm(Clone)/YesButton", "wait 40"));

		// The pit is filled again and a needle is put on top of column 8, in the player's path.
		TestUtil.EditStage((map, enemy) => { Cells(map, MapChip.Block, 8, 10, 0, 4); Cells(map, MapChip.Needle, 8, 8, 5, 5); });
		TestUtil.Run("test 0", "wait 181", "hold RightArrow", "wait 30", "hold", "wait 5");
		Assert.NotNull(global::Player.Find("Canvas/FailText"));

		// Timer run-out: there is no fail after 181 + 17997 frames, then the fail comes on the
		// next frame with the time at 0.
		TestUtil.Run("test 0", "wait 181", "wait 17997");
		Assert.Null(global::Player.Find("Canvas/FailText"));
		TestUtil.Run("wait 1");
		Assert.NotNull(global::Player.Find("Canvas/FailText"));
		Assert.Equal("0", TestUtil.TextAt("Canvas/Time"));
	}

	[Fact]
	public void SpringThrowsUpIceSlidesConveyorCarries()
	{
		TestUtil.NewGame();
		TestUtil.ToMenu();
		// A spring at (9,4) in the ground row, ice along columns 12 to 30 and a right conveyor
		// along 40 to 45, all in row 4.
		TestUtil.EditStage((map, enemy) => { Cells(map, MapChip.SpringY, 9, 9, 4, 4); Cells(map, MapChip.IceBlock, 12, 30, 4, 4); Cells(map, MapChip.RightBlock, 40, 45, 4, 4); });
		TestUtil.Run("test 0", "wait 181", "hold RightArrow");
		float top = 0;
		for (int i = 0; i < 80; i++)
		{
			TestUtil.Run("wait 1");
			top = System.Math.Max(top, TestUtil.PositionOf(Player).y);
		}
		Assert.True(top > 80 + 60, "a spring throws higher than a jump: " + top);

		// After letting go on the ice, the player keeps sliding over 20 units in 30 frames.
		TestUtil.Run("wait 110", "hold", "wait 1");
		float x = TestUtil.PositionOf(Player).x;
		Assert.InRange(x, 12 * 16, 28 * 16);
		TestUtil.Run("wait 30");
		Assert.True(TestUtil.PositionOf(Player).x > x + 20, "ice keeps the player sliding");

		TestUtil.Run("hold RightArrow");
		while (TestUtil.PositionOf(Player).x < 41 * 16) TestUtil.Run("wait 1");
		TestUtil.Run("hold", "wait 1");
		x = TestUtil.PositionOf(Player).x;
		TestUtil.Run("wait 10");
		Assert.True(TestUtil.PositionOf(Player).x > x + 5, "a conveyor carries the player");
	}

	[Fact]
	public void TouchButtonsActAsKeysButNotDuringTheCountdown()
	{
		TestUtil.NewGame();
		TestUtil.ToMenu();
		// All these touches come within the 181-frame countdown, so the player must stay at the
		// start (88, 96).
		TestUtil.Run("test 0", "wait 2", "press Canvas/Jump", "mouse 10 10", "enter Canvas/Left", "press Canvas/Attack", "wait 100");
		Assert.Equal(new Vector3(88, 96, 0), TestUtil.PositionOf(Player));
		// Past the countdown, Left acts because the mouse is still down and over it, and Jump was
		// released first.
		TestUtil.Run("release Canvas/Jump", "wait 80");
		Assert.True(TestUtil.PositionOf(Player).x < 88, "Left moves while the mouse is held over it");
		TestUtil.Run("exit Canvas/Left", "wait 1");
		float x = TestUtil.PositionOf(Player).x;
		TestUtil.Run("wait 10");
		Assert.Equal(x, TestUtil.PositionOf(Player).x);
		TestUtil.Run("press Canvas/Jump", "wait 10");
		Assert.True(TestUtil.PositionOf(Player).y > 96, "Jump jumps");
		TestUtil.Run("release Canvas/Jump", "mouse up", "press Canvas/Attack", "wait 2");
		Assert.NotNull(global::Player.Find("Attack(Clone)"));
	}

	[Fact]
	public void QuitPausesTheGameAndCancelResumesIt()
	{
		TestUtil.NewGame();
		TestUtil.ToMenu();
		// Quit's dialog freezes the shown time and ignores key input until Cancel is clicked.
		TestUtil.Run("test 0", "wait 200", "click Canvas/Quit", "wait 60");
		string time = TestUtil.TextAt("Canvas/PastTime");
		Assert.NotNull(global::Player.Find("Canvas/Quit(Clone)"));
		TestUtil.Run("hold RightArrow", "wait 60");
		Assert.Equal(time, TestUtil.TextAt("Canvas/PastTime"));
		Assert.Equal(88, TestUtil.PositionOf(Player).x);
		TestUtil.Run("click Canvas/Quit(Clone)/CancelButton", "wait 10");
		Assert.Null(global::Player.Find("Canvas/Quit(Clone)"));
		Assert.NotEqual(time, TestUtil.TextAt("Canvas/PastTime"));
		Assert.True(TestUtil.PositionOf(Player).x > 88);
	}

	[Fact]
	public void TestPlayToTheGoalOffersTheUploadAndNoGoesBackToTheEditor()
	{
		TestUtil.NewGame();
		TestUtil.ToMenu();
		TestUtil.Run("test 0");
		TestUtil.Run(TestUtil.ToGoal);
		TestUtil.Run("wait 155");
		Assert.StartsWith("ステージをゲームサーバへ送信しますか？", TestUtil.TextAt("Canvas/Confirm(Clone)/Message/Text"));
		Assert.Contains("scene: mapedit", TestUtil.Run("click Canvas/Confirm(Clone)/NoButton", "wait 60"));
		Assert.False(FileManager.EditList[0].cleard);
	}

	[Fact]
	public void RoundTripSlimeRunsItsLuaWalksTurnsAndFailsTheStageOnTouch()
	{
		TestUtil.NewGame();
		TestUtil.ToMenu();
		TestUtil.EditStage((map, enemy) =>
		{
			enemy.BuildEnemy(EnemyEnum.Slime, new Vector3(20 * 16, 5 * 16));
			// The RoundTrip theme makes the slime run a Lua script, which is printed when the
			// stage starts.
			enemy.GetEnemyData(new Vector3(20 * 16, 5 * 16)).SetTheme(EnemyThemeEnum.RoundTrip);
		});
		string output = TestUtil.Run("test 0", "wait 180");
		Assert.Contains("function Update()\ncounter1 = counter1 + 1\nif state1 == 0 then\nSetLeftDirection()\nFoward(speed)", output);
		// The slime sits at 328 (20*16+8). After 90 frames it is 180 further left, 2 per frame,
		// and then it turns and comes 90 back in 45 frames.
		Assert.Equal(328, TestUtil.PositionOf("Materials/Enemy").x);
		TestUtil.Run("wait 90");
		Assert.Equal(328 - 180, TestUtil.PositionOf("Materials/Enemy").x);
		TestUtil.Run("wait 45");
		Assert.Equal(328 - 90, TestUtil.PositionOf("Materials/Enemy").x);
		TestUtil.Run("hold RightArrow", "wait 120");
		Assert.NotNull(global::Player.Find("Canvas/FailText"));
	}

	[Fact]
	public void ShotsTakeHpUntilTheEnemyDiesAndAGuardingEnemySendsThemBack()
	{
		TestUtil.NewGame();
		TestUtil.ToMenu();
		TestUtil.EditStage((map, enemy) =>
		{
			enemy.BuildEnemy(EnemyEnum.Slime, new Vector3(12 * 16, 5 * 16));
			((EnemyDataInfoListItemNum)enemy.GetEnemyData(new Vector3(12 * 16, 5 * 16)).Info[EnemyDataInfoEnum.HP]).value = 2;
			enemy.BuildEnemy(EnemyEnum.Slime, new Vector3(18 * 16, 5 * 16));
			enemy.GetEnemyData(new Vector3(18 * 16, 5 * 16)).SetTheme(EnemyThemeEnum.Attack);
		});
		TestUtil.Run("test 0", "wait 181", "hold RightArrow", "wait 20", "hold", "wait 1");
		TestUtil.Run("hold A", "wait 1", "hold", "wait 20");

		// PositionOf takes the first active enemy: after one shot, the 2-HP slime at 200 is still
		// alive.
		Assert.Equal(200, TestUtil.PositionOf("Materials/Enemy").x);
		TestUtil.Run("hold A", "wait 1", "hold", "wait 20");
		// The second shot kills it, so the first active enemy is now the guarding one at 296.
		Assert.Equal(296, TestUtil.PositionOf("Materials/Enemy").x);

		AudioSource.Played.Clear();
		TestUtil.Run("hold A", "wait 1", "hold", "wait 45");
		// The guard plays its sound, sends the shot back to the left and leaves the enemy alive.
		Assert.Contains("Sounds/guard", AudioSource.Played);
		float x = global::Player.Find("Attack(Clone)").transform.position.x;
		TestUtil.Run("wait 5");
		Assert.True(global::Player.Find("Attack(Clone)").transform.position.x < x, "the guarded shot flies back");
		Assert.Equal(296, TestUtil.PositionOf("Materials/Enemy").x);
	}
}
