/*
 * Checks how FileManager and SaveManager keep stages and the user file on disk: the default stage,
 * edits saved through MapManager and EnemyManager, list changes, names with commas, and entries
 * refused when a file or a list line was changed. ReloadLists clears FileManager's cached lists so
 * that each check reads the files again.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StageFileTests
{
	/// <summary>Forgets the lists FileManager read, then reads them again from the save folder.</summary>
	internal static void ReloadLists()
	{
		foreach (string field in new[] { "dataList", "editList" })
		{
			// Sets the private static lists to null by reflection, so that ReadFileList fills them
			// from the files.
			typeof(FileManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		FileManager.ReadFileList();
	}

	[Fact]
	public void DefaultStageKeepsEditedMapAndThemedEnemyThroughSaveAndLoad()
	{
		TestUtil.NewGame();
		EditFileData file = Assert.Single(FileManager.EditList);
		Assert.Equal("マイステージ1", file.name);
		MapChip[,] map = SaveManager.ReadMap(file);
		Assert.Equal(new[] { 64, 16 }, new[] { map.GetLength(0), map.GetLength(1) });
		// The map is 64 by 16 cells, with the bottom five rows all blocks: 320.
		Assert.Equal(64 * 5, map.Cast<MapChip>().Count(c => c == MapChip.Block));
		Assert.Single(map.Cast<MapChip>(), c => c == MapChip.Start);
		Assert.Single(map.Cast<MapChip>(), c => c == MapChip.Goal);

		new GameObject("Manager");
		new GameObject("Main Camera").AddComponent<Camera>();
		MapManager mapManager = new MapManager();
		mapManager.LoadMap(file);
		mapManager.BuildMap(MapChip.Needle, new Vector3(100, 120));
		// A point left of the map changes nothing; only (100,120), which is cell (6,7), is
		// expected to turn into a needle.
		mapManager.BuildMap(MapChip.Needle, new Vector3(-5, 120));
		mapManager.SaveMap(file);
		EnemyManager enemies = new EnemyManager();
		Vector3 pos = new Vector3(40, 90);
		Assert.True(enemies.BuildEnemy(EnemyEnum.Slime, pos));
		enemies.GetEnemyData(pos).SetTheme(EnemyThemeEnum.RoundTrip);
		enemies.SaveEnemy(file);
		FileManager.WriteEditList();

		ReloadLists();
		file = Assert.Single(FileManager.EditList);
		map[6, 7] = MapChip.Needle;
		Assert.Equal(map, SaveManager.ReadMap(file));
		EnemyManager loaded = new EnemyManager();
		loaded.LoadEnemy(file);
		Assert.Equal(enemies.ConvertBinary(), loaded.ConvertBinary());
		EnemyData enemy = loaded.GetEnemyData(pos);
		// The saved position is in cells: (40, 90) divided by 16 and rounded down is (2, 5).
		Assert.Equal(new Vector3(2, 5), enemy.SavePosition);
		Assert.Equal(EnemyEnum.Slime, enemy.Enemy);
		// HP 10 and counter8 at 90 come with the slime and its RoundTrip theme.
		Assert.Equal(10, enemy.Info[EnemyDataInfoEnum.HP].GetNumber());
		Assert.Equal(90, enemy.Data.Find(d => d.var == "counter8").data);
	}

	[Fact]
	public void ListLineIsLeftOutWhenItsFilesOrItsLineNoLongerMatchTheirHash()
	{
		TestUtil.NewGame();
		EditFileData first = FileManager.EditList[0];
		EditFileData second = FileManager.AddEditList("ふたつめ");
		FileManager.AddEditList("みっつめ");
		byte[] bytes = File.ReadAllBytes(first.mapFile);
		// Flipping one bit of the first stage's map file and renaming the second stage in the list
		// file drop both entries, so only the third stays.
		bytes[bytes.Length - 1] ^= 1;
		File.WriteAllBytes(first.mapFile, bytes);
		string listFile = Application.persistentDataPath + "/edit/list";
		File.WriteAllText(listFile, File.ReadAllText(listFile).Replace("ふたつめ", "ふたつ目"));

		ReloadLists();
		Assert.Equal(new[] { "みっつめ" }, FileManager.EditList.Select(e => e.name));
	}

	[Fact]
	public void EditListAddCopyAndDeleteAreKeptInTheListFile()
	{
		TestUtil.NewGame();
		EditFileData first = FileManager.EditList[0];
		EditFileData added = FileManager.AddEditList("新しい");
		EditFileData copy = FileManager.CopyEditList(first, "コピー");
		// New ids go 1 and then 2 after the default stage's 0.
		Assert.Equal(new ulong[] { 1, 2 }, new[] { added.id, copy.id });
		Assert.Equal(File.ReadAllBytes(first.mapFile), File.ReadAllBytes(copy.mapFile));
		Assert.Equal(MapManager.CreateDefMap(), SaveManager.ReadMap(added));
		FileManager.DeleteEditList(added);
		Assert.False(Directory.Exists(added.folder));

		ReloadLists();
		Assert.Equal(new[] { "0マイステージ1", "2コピー" }, FileManager.EditList.Select(e => e.id + e.name));
		// Deleting id 1 does not bring it back, and the next id is 3.
		Assert.Equal(3ul, FileManager.AddEditList("次").id);
	}

	[Fact]
	public void StageNamesWithCommasStayInBothListsAfterAReload()
	{
		TestUtil.NewGame();
		// A name with commas survives the reload in both lists, whether it was made in the editor
		// or downloaded.
		TestUtil.Run("new 1,2,3", "download 5 1");
		ReloadLists();
		Assert.Equal(new[] { "マイステージ1", "1,2,3" }, FileManager.EditList.Select(e => e.name));
		DataFileData data = Assert.Single(FileManager.DataList);
		Assert.Equal(new[] { "1,2,3", "名無しさん" }, new[] { data.name, data.author });
	}

	[Fact]
	public void UserFileIsReadBackRenamedAndRefusedWhenChangedByHand()
	{
		TestUtil.NewGame();
		string userFile = Application.persistentDataPath + "/user";
		FileManager.RegistUserFile("0123456789abcdef0123", "7", "3");
		FileManager.ChangeUserName("ゆう,しゃ");
		UserInfo.name = "";
		Assert.True(FileManager.ReadUserFile());
		Assert.Equal(new[] { "0123456789abcdef0123", "7" }, new[] { UserInfo.id, UserInfo.srvId });
		// ShowName joins the name, with its comma kept, and the third argument given to
		// RegistUserFile.
		Assert.Equal("ゆう,しゃ/3", UserInfo.ShowName());

		// Changing one value in the user file by hand makes ReadUserFile fail, and so does
		// registering a 5-character id.
		File.WriteAllText(userFile, File.ReadAllText(userFile).Replace(",3,", ",4,"));
		Assert.False(FileManager.ReadUserFile());
		FileManager.RegistUserFile("short", "7", "3");
		Assert.False(FileManager.ReadUserFile());
	}
}
