using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game and the engine stand-in keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine and an empty save folder, as a new user.</summary>
public static class TestUtil
{
	public static StringWriter Output = new StringWriter();

	/// <summary>A fresh game on a new save folder; with aMenu, the menu's start (user, lists).</summary>
	public static string NewGame(bool aMenu = true)
	{
		string dir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
		Output = new StringWriter();
		Player.Out = Output;
		Player.Setup(dir, "127.0.0.1");
		foreach (string field in new[] { "dataList", "editList", "userFile" })
		{
			typeof(FileManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}
		UserInfo.name = "名無しさん";
		StaticData.playCount = 0;
		StaticData.goalCount = 0;
		WebSocketManager.ClearGetData();
		AudioSource.Played.Clear();
		if (aMenu) Player.MenuStart();
		return dir;
	}

	/// <summary>Runs host input lines; returns what the host printed meanwhile.</summary>
	public static string Run(params string[] aLines)
	{
		int start = Output.GetStringBuilder().Length;
		foreach (string line in aLines) Player.Command(line);
		return Output.ToString().Substring(start);
	}

	/// <summary>The text of the active Text object at a host path, or null.</summary>
	public static string TextAt(string aPath)
	{
		GameObject obj = Player.Find(aPath);
		return obj == null ? null : obj.GetComponent<UnityEngine.UI.Text>().text;
	}
}
