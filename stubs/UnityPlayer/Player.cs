// The host (stand-in for the Unity player and the device), written for this project: it sets up
// the engine stand-in (save folder, game server host, scenes, prefabs), does what the absent menu
// would do before the first scene, runs frames and reads an input script, one command a line:
//   wait N | hold KEY... | mouse X Y | mouse up | click PATH | press PATH | release PATH
//   enter PATH | exit PATH | show | scene NAME | play DATA_ID | test EDIT_ID | edit EDIT_ID
// PATH names objects from a root, e.g. Canvas/Save; NAME[n] takes the n-th (from 0) of that name.
using System;
using System.IO;
using System.Linq;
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
				StaticData.actionState = ActionStateEnum.Play;
				StaticData.dataFile = FileManager.DataList.Find(d => d.id == ulong.Parse(arg));
				Load("action");
				break;
			case "test":
				StaticData.actionState = ActionStateEnum.Test;
				StaticData.editFile = FileManager.EditList.Find(e => e.id == ulong.Parse(arg));
				Load("action");
				break;
			case "edit":
				StaticData.editFile = FileManager.EditList.Find(e => e.id == ulong.Parse(arg));
				Load("mapedit");
				break;
			default:
				Out.WriteLine("unknown command: " + line);
				break;
		}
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
