// The host (stand-in for the Unity player), written for this project: the scenes of this code
// (open, title, menu, action, mapedit) as the objects and components their scripts look up, in an
// order where each Start finds what it needs, and the buttons Unity's inspector would wire. No
// game logic lives here.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Builds each scene's objects in code, unlike Unity, which loads a scene added to the build
	/// settings and logs an error for a name it cannot load; here a name with no case below creates
	/// no objects and reports nothing beyond the printed line.
	/// </summary>
	public static void Build(string aScene)
	{
		Player.Out.WriteLine("scene: " + aScene);
		switch (aScene)
		{
			case "open":
				Camera(null);
				Obj("Manager", null, typeof(OpenManager));
				break;
			case "title":
				Camera(null);
				Obj("Audio", null, typeof(TitleAudio));
				Obj("Manager", null, typeof(TitleManager));
				var titleCanvas = Obj("Canvas", null, typeof(Canvas));
				Txt("Text", titleCanvas, "TOUCH TO START");
				Txt("VerText", titleCanvas, "");
				break;
			case "menu":
				// The menu's scripts are not in this code: only the ad button, wired as the menu's script would.
				Camera(null);
				Btn("UnityAds", Obj("Canvas", null, typeof(Canvas)), null, "広告");
				UnityAdsManager.InitMenu();
				break;
			case "action":
				Camera(typeof(ActionCamera));
				Obj("Audio", null, typeof(ActionAudio));
				Obj("Manager", null, typeof(ActionManager));
				Obj("GoalPoint", null, typeof(SpriteRenderer), typeof(ActionGoalPoint));
				var canvas = Obj("Canvas", null, typeof(Canvas));
				Txt("Time", canvas, "");
				Txt("PastTime", canvas, "");
				Txt("StartText", canvas, "").AddComponent<CanvasRenderer>();
				Txt("GoalText", canvas, "GOAL!!", typeof(CanvasRenderer), typeof(ActionGoalManager)).SetActive(false);
				Txt("FailText", canvas, "FAILED...", typeof(CanvasRenderer), typeof(ActionFailManager)).SetActive(false);
				Btn("Quit", canvas, typeof(QuitButton), "||");
				Obj("Left", canvas, typeof(LeftButton));
				Obj("Jump", canvas, typeof(JumpButton));
				Obj("Attack", canvas, typeof(AttackButton));
				break;
			case "mapedit":
				var cam = Camera(typeof(MapeditCamera));
				Obj("View", Obj("Panel", Obj("BlockList", cam))).transform.parent.parent.gameObject.SetActive(false);
				var enemyCanvas = Obj("EnemyCanvas", cam, typeof(Canvas));
				var panel = Obj("Panel", enemyCanvas);
				Obj("InfoList", panel);
				Obj("DataList", panel);
				Obj("FuncList", panel);
				Btn("Copy", panel, typeof(MapeditEnemyCopyButton), "コピー");
				Btn("Delete", panel, typeof(MapeditEnemyDeleteButton), "削除");
				Btn("Close", panel, typeof(MapeditEnemyCloseButton), "閉じる");
				var flow = Obj("FuncFlow", enemyCanvas, typeof(MapeditEnemyFuncFlowManager));
				Obj("FlowView", flow);
				Btn("Control", flow, typeof(MapeditEnemyFuncCtrlButton), "条件");
				Btn("Assign", flow, typeof(MapeditEnemyFuncAssignButton), "変数");
				var flowClose = Btn("Close", flow, null, "閉じる");
				flow.SetActive(false);
				var edit = Obj("EditPanel", enemyCanvas, typeof(MapeditEnemyFuncEditManager));
				Obj("Values", edit);
				Obj("List", edit);
				var editButtons = Obj("Buttons", edit);
				Btn("Ok", editButtons, typeof(MapeditEnemyFuncEditOkButton), "OK");
				Btn("Cancel", editButtons, typeof(MapeditEnemyFuncEditCancelButton), "キャンセル");
				edit.SetActive(false);
				enemyCanvas.SetActive(false);

				Obj("Audio", null, typeof(MenuAudio));
				var manager = Obj("Manager", null, typeof(MapeditManager)).GetComponent<MapeditManager>();
				flowClose.GetComponent<Button>().onClick.AddListener(manager.CloseEnemyFunc);
				var buttons = Obj("Canvas", null, typeof(Canvas));
				Btn("Test", buttons, typeof(MapeditTestButton), "テスト");
				Btn("Save", buttons, typeof(MapeditSaveButton), "保存");
				Btn("Block", buttons, typeof(MapeditBlockButton), "いしブロック");
				Btn("Operation", buttons, typeof(MapeditOpButton), "移動");
				Obj("Toggle", buttons, typeof(Toggle)).SetActive(false);
				Btn("Quit", buttons, typeof(MapeditQuitButton), "終了");
				var conf = Obj("ConfPanel", buttons);
				Txt("Text", Obj("Message", conf), "");
				Btn("OkButton", conf, null, "OK");
				Btn("CancelButton", conf, null, "キャンセル");
				conf.SetActive(false);
				break;
		}
	}

	static GameObject Camera(Type aScript)
	{
		var cam = Obj("Main Camera", null, typeof(UnityEngine.Camera));
		if (aScript != null) cam.AddComponent(aScript);
		cam.transform.position = new Vector3(aScript == typeof(MapeditCamera) ? 160 : 0, aScript == typeof(MapeditCamera) ? 90 : 0, -10);
		return cam;
	}

	public static GameObject Obj(string aName, GameObject aParent, params Type[] aComponents)
	{
		var obj = new GameObject(aName);
		if (aParent != null) obj.transform.SetParent(aParent.transform, false);
		foreach (var type in aComponents) obj.AddComponent(type);
		return obj;
	}

	public static GameObject Txt(string aName, GameObject aParent, string aText, params Type[] aComponents)
	{
		var obj = Obj(aName, aParent, typeof(Text));
		obj.GetComponent<Text>().text = aText;
		foreach (var type in aComponents) obj.AddComponent(type);
		return obj;
	}

	public static GameObject Btn(string aName, GameObject aParent, Type aScript, string aLabel)
	{
		var obj = Obj(aName, aParent, typeof(Button));
		if (aScript != null) obj.AddComponent(aScript);
		Txt("Text", obj, aLabel);
		return obj;
	}
}
