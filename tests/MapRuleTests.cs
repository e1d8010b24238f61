/*
 * Checks MapManager's rules on the default stage: the order in which CheckData reports errors,
 * where CheckBlockCollision stops a moving rectangle, where the start and goal positions fall, and
 * how the minimap mesh frames the start. Each map test starts from TestUtil.NewGame's fresh
 * default stage, whose start is cell (5,5) and goal is cell (60,5).
 */
using UnityEngine;
using Xunit;

public class MapRuleTests
{
	/// <summary>The default stage loaded as the editor and the action scene load it.</summary>
	static MapManager LoadDefault()
	{
		TestUtil.NewGame();
		new GameObject("Main Camera").AddComponent<Camera>();
		MapManager map = new MapManager();
		map.LoadMap(FileManager.EditList[0]);
		return map;
	}

	static Vector3 Cell(int x, int y)
	{
		// Centre of a 16-pixel cell, so Cell(10, 5) is (168, 88), with y growing upward.
		return new Vector3(x * 16 + 8, y * 16 + 8);
	}

	[Fact]
	public void CheckDataReportsMissingOrDoubledStartBeforeGoal()
	{
		MapManager map = LoadDefault();
		Assert.Equal(MapCheckEnum.NoError, map.CheckData());
		map.BuildMap(MapChip.Start, Cell(10, 5));
		Assert.Equal(MapCheckEnum.DupStart, map.CheckData());
		map.BuildMap(MapChip.Goal, Cell(20, 5));
		// Start and goal are both doubled here, yet DupStart is reported, and later NoStart wins
		// over NoGoal: start is checked before goal, whether missing or doubled.
		Assert.Equal(MapCheckEnum.DupStart, map.CheckData());
		map.BuildMap(MapChip.None, Cell(10, 5));
		Assert.Equal(MapCheckEnum.DupGoal, map.CheckData());
		map.BuildMap(MapChip.None, Cell(60, 5));
		Assert.Equal(MapCheckEnum.NoError, map.CheckData());
		map.BuildMap(MapChip.None, Cell(20, 5));
		Assert.Equal(MapCheckEnum.NoGoal, map.CheckData());
		map.BuildMap(MapChip.None, Cell(5, 5));
		Assert.Equal(MapCheckEnum.NoStart, map.CheckData());
	}

	[Fact]
	public void BlockCollisionStopsOnBlocksMapEdgesAndTheSea()
	{
		MapManager map = LoadDefault();
		Assert.Null(map.CheckBlockCollision(new Rect(100, 90, 10, 10), new Rect(100, 85, 10, 10)));
		CollisionData coll = map.CheckBlockCollision(new Rect(100, 90, 10, 10), new Rect(100, 75, 10, 10));
		// Falling from y 90 to 75 meets row 4's block in column 6: left 96 is 6*16 and top 80 is
		// 5*16.
		Assert.Equal(new object[] { MapChip.Block, 96f, 80f }, new object[] { coll.info.chip, coll.left, coll.top });

		coll = map.CheckBlockCollision(new Rect(2, 90, 10, 10), new Rect(-3, 90, 10, 10));
		// The side edges collide with no chip, at x 0 and at x 1024 (64 cells of 16), and the top
		// stops at 255.
		Assert.Equal(new object[] { MapChip.None, 0f }, new object[] { coll.info.chip, coll.right });
		coll = map.CheckBlockCollision(new Rect(1010, 90, 10, 10), new Rect(1016, 90, 10, 10));
		Assert.Equal(new object[] { MapChip.None, 1024f }, new object[] { coll.info.chip, coll.left });
		coll = map.CheckBlockCollision(new Rect(100, 240, 10, 10), new Rect(100, 250, 10, 10));
		Assert.Equal(new object[] { MapChip.None, 255f }, new object[] { coll.info.chip, coll.bottom });

		for (int y = 0; y < 5; y++) map.BuildMap(MapChip.None, Cell(30, y));
		Assert.Null(map.CheckBlockCollision(new Rect(483, 20, 10, 10), new Rect(483, 5, 10, 10)));
		coll = map.CheckBlockCollision(new Rect(483, 5, 10, 10), new Rect(483, -5, 10, 10));
		// In the shaft dug through column 30, dropping below y 0 reports top 0 with no block,
		// which is the sea.
		Assert.Equal(new object[] { MapChip.None, 0f, false }, new object[] { coll.info.chip, coll.top, coll.info.block });
	}

	[Fact]
	public void StartAndGoalPositionsStandOnTheirChipsOrFallBackToTheCentre()
	{
		MapManager map = LoadDefault();
		// The x value is the centre of column 5 and the y value is the upper edge of row 5.
		Assert.Equal(new Vector3(88, 96), map.GetStartPos());
		Assert.Equal(new Vector3(968, 96), map.GetGoalPos());
		map.BuildMap(MapChip.None, Cell(5, 5));
		map.BuildMap(MapChip.None, Cell(60, 5));
		// With both chips gone, both positions fall back to the centre of the 1024 by 256 map.
		Assert.Equal(new Vector3(512, 128), map.GetStartPos());
		Assert.Equal(new Vector3(512, 128), map.GetGoalPos());
	}

	[Fact]
	public void MiniMapShowsTheWindowAroundTheStartClampedToTheMap()
	{
		TestUtil.NewGame();
		MapChip[,] chips = SaveManager.ReadMap(FileManager.EditList[0]);
		chips[5, 5] = MapChip.None;
		chips[40, 5] = MapChip.Start;
		Mesh mesh = new Mesh();
		MapManager.CreateMiniMapMesh(mesh, 250, 160, chips);
		Assert.Equal(new[] { 1600, 1600, 2400 }, new[] { mesh.vertices.Length, mesh.uv.Length, mesh.triangles.Length });
		Assert.Equal(new Vector3(0, 10.01f, 0), mesh.vertices[0]);
		Assert.Equal(new Vector2(16, 16) / 1024f, mesh.uv[0]);
		// Quad 197 (vertex 788 / 4) is column 12, row 5, since quads run 16 rows per column. With
		// the window starting at column 28, that is cell (40,5), the start.
		Assert.Equal(new Vector3(120, 60.01f, 0), mesh.vertices[788]);
		Assert.Equal(new Vector2(32, 16) / 1024f, mesh.uv[788]);
		Assert.Equal(new Vector2(0, 16) / 1024f, mesh.uv[20]);
		Assert.Equal(new[] { 788, 789, 790, 790, 791, 788 }, mesh.triangles[1182..1188]);

		chips[40, 5] = MapChip.None;
		chips[62, 14] = MapChip.Start;
		MapManager.CreateMiniMapMesh(mesh, 250, 160, chips);
		Assert.Equal(new Vector3(250.01f, 150, 0), mesh.vertices[1598]);
		// A start at column 62 clamps the window to columns 39 to 63, so its quad is column 23,
		// row 14.
		Assert.Equal(new Vector2(32, 16) / 1024f, mesh.uv[((62 - 39) * 16 + 14) * 4]);
	}
}
