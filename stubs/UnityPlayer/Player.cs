// The host (stand-in for the Unity player and the device), written for this project: it sets up
// the engine stand-in (save folder, game server host, scenes, prefabs), does what the absent menu
// would do before the first scene, runs frames and reads an input script, one command a line:
//   wait N | hold KEY... | mouse X Y | mouse up | click PATH | press PATH | release PATH
//   enter PATH | exit PATH | show | scene NAME | play DATA_ID | test EDIT_ID | edit EDIT_ID
//   new NAME | copy EDIT_ID NAME | delete EDIT_ID | deldata DATA_ID | download DATA_ID EDIT_ID | list
// The stage commands are the menu's choices: each calls the game's own classes.
// PATH names objects from a root, e.g. Canvas/Save; NAME[n] takes the n-th (from 0) of that name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
	public static TextWriter Out = Console.Out;

	public static void Main(string[] args)
	{
		string save = "save";
		string server = "127.0.0.1";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--save") save = args[i + 1];
			if (args[i] == "--server") server = args[i + 1];
		}
		Setup(save, server);
		MenuStart();
		// The player starts at the first scene, as the built game does.
		Load("open");
		Run(Console.In);
	}

	/// <summary>A fresh engine on this save folder, its URIs pointed at this server host.</summary>
	public static void Setup(string aSaveFolder, string aServerHost)
	{
		Engine.Reset();
		Engine.ResourceLoader = Prefabs.Load;
		Engine.SceneLoader = Scenes.Build;
		Engine.LogHandler = line => Out.WriteLine(line);
		Directory.CreateDirectory(aSaveFolder);
		Application.persistentDataPath = Path.GetFullPath(aSaveFolder);
		WebSocketManager.ServerRegistURI = new UriBuilder(WebSocketManager.ServerRegistURI) { Host = aServerHost }.Uri.ToString();
		WebSocketManager.ServerGetURI = new UriBuilder(WebSocketManager.ServerGetURI) { Host = aServerHost }.Uri.ToString();
	}

	/// <summary>What the menu would have done: the user file (a new user if none) and the lists.</summary>
	public static void MenuStart()
	{
		if (!FileManager.ReadUserFile())
		{
			FileManager.RegistUserFile(Guid.NewGuid().ToString("N"), "0", "0");
		}
		FileManager.ReadFileList();
	}

	public static void Run(TextReader aInput)
	{
		string line;
		while ((line = aInput.ReadLine()) != null) Command(line);
	}

	public static void Command(string aLine)
	{
		string line = aLine.Trim();
		if (line == "" || line.StartsWith("#")) return;
		int space = line.IndexOf(' ');
		string cmd = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (cmd)
		{
			case "wait":
				for (int i = int.Parse(arg); i > 0; i--)
				{
					Engine.RunFrame();
					// Frames run as fast as they can, but at 60 a second while a coroutine runs,
					// since those wait on real time and the network.
					if (Engine.CoroutinesRunning) Thread.Sleep(1000 / 60);
				}
				break;
			case "hold":
				Input.SetKeys(arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k)));
				break;
			case "mouse":
				if (arg == "up")
				{
					Input.SetMouse(false, Input.mousePosition);
				}
				else
				{
					string[] xy = arg.Split(' ');
					Input.SetMouse(true, new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0));
				}
				break;
			case "click":
				var target = Find(arg);
				var button = target == null ? null : target.GetComponent<Button>();
				var toggle = target == null ? null : target.GetComponent<Toggle>();
				if (button != null && button.enabled) button.onClick.Invoke();
				else if (toggle != null && toggle.enabled) toggle.isOn = !toggle.isOn;
				else Out.WriteLine("click: no active button at " + arg);
				break;
			case "press":
			case "release":
			case "enter":
			case "exit":
				var obj = Find(arg);
				var trigger = obj == null ? null : obj.GetComponent<EventTrigger>();
				if (trigger == null)
				{
					Out.WriteLine(cmd + ": no active event trigger at " + arg);
				}
				else if (cmd == "press") trigger.OnPointerDown(new BaseEventData());
				else if (cmd == "release") trigger.OnPointerUp(new BaseEventData());
				else if (cmd == "enter") trigger.OnPointerEnter(new BaseEventData());
				else trigger.OnPointerExit(new BaseEventData());
				break;
			case "show":
				foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy))
				{
					var text = go.GetComponent<Text>();
					Out.WriteLine("  " + PathOf(go) + " " + go.transform.position + (text == null ? "" : " \"" + text.text.Replace("\n", "\\n") + "\""));
				}
				break;
			case "scene":
				Load(arg);
				break;
			case "play":
				var data = Data(arg);
				if (data == null) break;
				// The counts sent with `update` are this stage's, from the menu's choice on.
				StaticData.actionState = ActionStateEnum.Play;
				StaticData.dataFile = data;
				StaticData.playCount = 0;
				StaticData.goalCount = 0;
				Load("action");
				break;
			case "test":
				var tested = Edit(arg);
				if (tested == null) break;
				StaticData.actionState = ActionStateEnum.Test;
				StaticData.editFile = tested;
				Load("action");
				break;
			case "edit":
				var edit = Edit(arg);
				if (edit == null) break;
				StaticData.editFile = edit;
				Load("mapedit");
				break;
			case "new":
				FileManager.AddEditList(arg);
				break;
			case "copy":
				var from = Edit(arg.Split(' ')[0]);
				if (from != null) FileManager.CopyEditList(from, arg.Substring(arg.IndexOf(' ') + 1));
				break;
			case "delete":
				var gone = Edit(arg);
				if (gone != null) FileManager.DeleteEditList(gone);
				break;
			case "deldata":
				var dropped = Data(arg);
				if (dropped != null) FileManager.DeleteData(dropped);
				break;
			case "download":
				// The server's part stood in: its reply for a stage is edit stage EDIT_ID under the user's name.
				string[] ids = arg.Split(' ');
				var stage = Edit(ids.Length > 1 ? ids[1] : "");
				if (stage == null) break;
				WebSocketManager.ClearGetData();
				WebSocketManager.GetData(ulong.Parse(ids[0]), Reply(Encoding.UTF8.GetBytes(stage.name), Encoding.UTF8.GetBytes(UserInfo.name),
					Encoding.UTF8.GetBytes("0"), SaveManager.ReadMapRaw(stage), SaveManager.ReadEnemyRaw(stage)));
				if (!FileManager.AddDownloadData(WebSocketManager.data[0])) Out.WriteLine("download: data stage " + ids[0] + " is already there");
				break;
			case "list":
				foreach (var e in FileManager.EditList)
				{
					Out.WriteLine("  edit " + e.id + " " + e.name + (e.cleard ? " server " + e.srvid : ""));
				}
				foreach (var d in FileManager.DataList)
				{
					Out.WriteLine("  data " + d.id + " " + d.name + " by " + d.author + " best " + d.goalTime + (d.cleard ? " cleared" : "") + (d.enable ? "" : " deleted"));
				}
				break;
			default:
				Out.WriteLine("unknown command: " + line);
				break;
		}
	}

	static EditFileData Edit(string aId)
	{
		var edit = FileManager.EditList.Find(e => e.id.ToString() == aId);
		if (edit == null) Out.WriteLine("no edit stage " + aId);
		return edit;
	}

	/// <summary>A data stage still there (not deleted) by its id.</summary>
	static DataFileData Data(string aId)
	{
		var data = FileManager.DataList.Find(d => d.enable && d.id.ToString() == aId);
		if (data == null) Out.WriteLine("no data stage " + aId);
		return data;
	}

	/// <summary>A server reply for a stage download: a skipped byte, then length-prefixed fields.</summary>
	public static byte[] Reply(params byte[][] aFields)
	{
		var bytes = new List<byte> { 0 };
		foreach (byte[] field in aFields)
		{
			bytes.AddRange(new[] { (byte)(field.Length >> 24), (byte)(field.Length >> 16), (byte)(field.Length >> 8), (byte)field.Length });
			bytes.AddRange(field);
		}
		return bytes.ToArray();
	}

	static void Load(string aScene)
	{
		Application.LoadLevel(aScene);
		Engine.RunFrame();
	}

	/// <summary>An object active in the hierarchy by its path from a root.</summary>
	public static GameObject Find(string aPath)
	{
		GameObject found = null;
		foreach (string part in aPath.Split('/'))
		{
			string name = part;
			int index = 0;
			int open = part.LastIndexOf('[');
			if (open > 0 && part.EndsWith("]"))
			{
				name = part.Substring(0, open);
				index = int.Parse(part.Substring(open + 1, part.Length - open - 2));
			}
			var list = found == null
				? Engine.Objects.Where(o => o.transform.parent == null)
				: found.transform.Cast<Transform>().Select(t => t.gameObject);
			found = list.Where(o => o.name == name).Skip(index).FirstOrDefault();
			if (found == null) return null;
		}
		return found.activeInHierarchy ? found : null;
	}

	public static string PathOf(GameObject aObj)
	{
		string path = aObj.name;
		for (var t = aObj.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
		return path;
	}
}
