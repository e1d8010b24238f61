using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

// The game and the engine stand-in keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine and an empty save folder, as a new user.</summary>
public static class TestUtil
{
	public static StringWriter Output = new StringWriter();

	/// <summary>A fresh game on a new save folder (or aFolder again); with aMenu, the menu's start.</summary>
	public static string NewGame(bool aMenu = true, string aFolder = null)
	{
		string dir = aFolder ?? Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Output = new StringWriter();
		Player.Out = Output;
		Player.Setup(dir, "127.0.0.1");
		foreach (string field in new[] { "dataList", "editList", "userFile" })
		{
			typeof(FileManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		UserInfo.name = "名無しさん";
		WebSocketManager.ClearGetData();
		AudioSource.Played.Clear();
		if (aMenu) Player.MenuStart();
		return dir;
	}

	/// <summary>From the opening through the title to the menu, as a user starting the game.</summary>
	public static void ToMenu()
	{
		Run("scene open", "wait 200", "mouse 640 360", "wait 1", "mouse up", "wait 130");
	}

	/// <summary>After the countdown, walk right along the default stage and jump onto its goal.</summary>
	public static readonly string[] ToGoal = { "wait 181", "hold RightArrow", "wait 540", "hold RightArrow S", "wait 30", "hold RightArrow", "wait 30", "hold" };

	/// <summary>Edit stage 0 changed through the editor's own classes and saved.</summary>
	public static void EditStage(Action<MapManager, EnemyManager> aEdit)
	{
		var manager = new GameObject("Manager");
		var map = new MapManager();
		var enemy = new EnemyManager();
		map.LoadMap(FileManager.EditList[0]);
		enemy.LoadEnemy(FileManager.EditList[0]);
		aEdit(map, enemy);
		map.SaveMap(FileManager.EditList[0]);
		enemy.SaveEnemy(FileManager.EditList[0]);
		FileManager.WriteEditList();
		UnityEngine.Object.Destroy(manager);
	}

	/// <summary>Runs host input lines; returns what the host printed meanwhile.</summary>
	public static string Run(params string[] aLines)
	{
		int start = Output.GetStringBuilder().Length;
		foreach (string line in aLines) Player.Command(line);
		return Output.ToString().Substring(start);
	}

	/// <summary>Runs frames until aDone holds for what the host printed meanwhile, at most aFrames;
	/// a server's reply takes real time, which a fixed count of frames can't promise.</summary>
	public static string Until(Func<string, bool> aDone, int aFrames = 600)
	{
		int start = Output.GetStringBuilder().Length;
		for (int i = 0; i < aFrames && !aDone(Output.ToString().Substring(start)); i++) Player.Command("wait 1");
		return Output.ToString().Substring(start);
	}

	/// <summary>The position of the object drawn with this material (the player, an enemy).</summary>
	public static Vector3 PositionOf(string aMaterial, int aIndex = 0)
	{
		var objs = Engine.Objects.FindAll(o => o.activeInHierarchy && o.GetComponent<MeshRenderer>() != null
			&& o.GetComponent<MeshRenderer>().material.name == aMaterial);
		return objs[aIndex].transform.position;
	}

	/// <summary>The text of the active Text object at a host path, or null.</summary>
	public static string TextAt(string aPath)
	{
		GameObject obj = Player.Find(aPath);
		return obj == null ? null : obj.GetComponent<UnityEngine.UI.Text>().text;
	}
}
