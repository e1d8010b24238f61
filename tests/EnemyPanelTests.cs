using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NLua;
using UnityEngine;
using Xunit;

public class EnemyPanelTests
{
	const string Panel = "Main Camera/EnemyCanvas/Panel/";
	const string Flow = "Main Camera/EnemyCanvas/FuncFlow/";
	const string Edit = "Main Camera/EnemyCanvas/EditPanel/";
	const string Keys = "Main Camera/EnemyCanvas/NumInput(Clone)/";
	const string Ok = "click Main Camera/EnemyCanvas/EditPanel/Buttons/Ok";
	const string Confirm = "Main Camera/EnemyCanvas/Confirm(Clone)/";

	/// <summary>Lines that tap these keys of the number keypad, then run a frame.</summary>
	static string[] Type(params string[] aKeys)
	{
		return aKeys.Select(k => "click " + Keys + k).Concat(new[] { "wait 1" }).ToArray();
	}

	/// <summary>The line that clicks row n of a list (InfoList, DataList, Values, List...).</summary>
	static string Row(string aList, int aRow)
	{
		return "click " + aList + "/FuncItemBase(Clone)[" + aRow + "]/Button";
	}

	static string RowText(string aList, int aRow)
	{
		return TestUtil.TextAt(aList + "/FuncItemBase(Clone)[" + aRow + "]/Button/Text");
	}

	/// <summary>The texts of the first rows of a list, joined by commas.</summary>
	static string Rows(string aList, int aCount)
	{
		return string.Join(",", Enumerable.Range(0, aCount).Select(i => RowText(aList, i)).Where(t => t != null));
	}

	/// <summary>The flow as shown: each step by height, "indent:text".</summary>
	static string Steps()
	{
		Transform view = Player.Find(Flow + "FlowView").transform;
		return string.Join("|", view.Cast<Transform>().OrderByDescending(t => t.localPosition.y)
			.Select(t => t.localPosition.x / 30 + ":" + t.FindChild("Text").GetComponent<UnityEngine.UI.Text>().text));
	}

	/// <summary>Picks choice n of the edit panel's value row, or types a number when aNumber is set.</summary>
	static void Pick(int aValue, int aChoice, string aNumber = null)
	{
		TestUtil.Run(Row(Edit + "Values", aValue), "wait 1", Row(Edit + "List", aChoice), "wait 1");
		if (aNumber != null) TestUtil.Run(Type(aNumber, "ok"));
	}

	/// <summary>Opens the editor with ghosts on these cells, back in Move.</summary>
	static void Ghosts(params int[] aCells)
	{
		TestUtil.Run("edit 0", "wait 1");
		EditorTests.Choose(11);
		for (int i = 0; i < aCells.Length; i += 2) TestUtil.Run(EditorTests.Tap(aCells[i], aCells[i + 1]));
		TestUtil.Run("click Canvas/Operation");
	}

	static EnemyData At(int aX, int aY)
	{
		return GameObject.Find("Manager").GetComponent<MapeditManager>().GetEnemyData(new Vector3(aX * 16, aY * 16));
	}

	/// <summary>A tap on a flow step at a screen pixel, then a click on its button, as a tap does.</summary>
	static void TapStep(int aX, int aY, int aButton)
	{
		TestUtil.Run("mouse " + aX + " " + aY, "wait 1", "mouse up", "wait 2", "click " + Flow + "FlowView/ProcessBase(Clone)[" + aButton + "]", "wait 1");
	}

	static object Field(object aObj, string aName)
	{
		return aObj.GetType().GetField(aName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(aObj);
	}

	[Fact]
	public void AClickOpensTheEnemyPanelADragMovesItCopyDeleteAndClose()
	{
		TestUtil.NewGame();
		Ghosts(10, 6, 11, 6, 12, 8);
		// A drag moves the enemy on the 16-unit grid and opens nothing.
		TestUtil.Run(EditorTests.Mouse(200, 136), "wait 1", EditorTests.Mouse(203, 150), "wait 1", EditorTests.Mouse(206, 160), "wait 1", "mouse up", "wait 1");
		Assert.Null(Player.Find("Main Camera/EnemyCanvas"));
		Assert.Null(At(12, 8));
		Assert.Equal(new Vector2(12 * 16 + 8, 10 * 16), At(12, 10).GetPosition());

		// A click opens its panel, centred on it, with its info, data and function rows.
		TestUtil.Run(EditorTests.Tap(10, 6));
		TestUtil.Run("wait 1");
		Assert.Null(Player.Find("Canvas"));
		Assert.Equal(new Vector3(168 + 80, 96, -10), Camera.main.transform.position);
		Assert.Equal("体力:10,無敵:OFF,表示されるまで停止:OFF,ブロック当たり判定:ON,敵同士の当たり判定:OFF,色", Rows(Panel + "InfoList", 6));
		Assert.Equal("移動速度:1", RowText(Panel + "DataList", 0));
		Assert.Equal("データ8:0", RowText(Panel + "DataList", 29));
		Assert.Equal("アップデート処理,開始処理", Rows(Panel + "FuncList", 2));

		// Copy: the next free cell to the right (11,6 is taken), and the copy is selected.
		AudioSource.Played.Clear();
		TestUtil.Run("click " + Panel + "Copy", "wait 1");
		Assert.Equal(EnemyEnum.Ghost, At(12, 6).Enemy);
		Assert.Equal(12 * 16 + 8 + 80, Camera.main.transform.position.x);
		// Delete asks; cancel keeps the enemy, OK removes it and closes the panel.
		TestUtil.Run("click " + Panel + "Delete", "wait 1");
		Assert.Equal("選択中の敵を削除します。\n削除してよろしいですか？", TestUtil.TextAt(Confirm + "Message/Text"));
		TestUtil.Run("click " + Confirm + "CancelButton", "wait 1");
		Assert.Null(Player.Find(Confirm + "Message"));
		Assert.NotNull(At(12, 6));
		TestUtil.Run("click " + Panel + "Delete", "wait 1", "click " + Confirm + "OkButton", "wait 1");
		Assert.Null(At(12, 6));
		Assert.Null(Player.Find("Main Camera/EnemyCanvas"));
		Assert.NotNull(Player.Find("Canvas/Save"));
		Assert.Equal(new[] { "Sounds/button_ok", "Sounds/button_cancel", "Sounds/button_cancel", "Sounds/button_cancel", "Sounds/button_ok" }, AudioSource.Played);

		TestUtil.Run(EditorTests.Tap(11, 6));
		TestUtil.Run("wait 1", "click " + Panel + "Close");
		Assert.Null(Player.Find("Main Camera/EnemyCanvas"));
		Assert.Equal("Sounds/button_cancel", AudioSource.Played.Last());
	}

	[Fact]
	public void KeypadAndInfoRowsChangeTheEnemyAndTheStageKeepsThem()
	{
		TestUtil.NewGame();
		Ghosts(10, 6);
		TestUtil.Run(EditorTests.Tap(10, 6));
		TestUtil.Run("wait 1", Row(Panel + "DataList", 0), "wait 1");
		Assert.Equal("1", TestUtil.TextAt(Keys + "Number/Text"));
		TestUtil.Run(Type("Back", "Minus", "2", "5", ".", "5", "Minus"));
		Assert.Equal("-25.5", TestUtil.TextAt(Keys + "Number/Text"));
		TestUtil.Run(Type("ok"));
		Assert.Null(Player.Find(Keys + "ok"));
		Assert.Equal("移動速度:-25.5", RowText(Panel + "DataList", 0));
		// An empty entry keeps the old value.
		TestUtil.Run(Row(Panel + "DataList", 1), "wait 1");
		TestUtil.Run(Type("Back", "ok"));
		Assert.Equal("ジャンプ力:3", RowText(Panel + "DataList", 1));

		// A Bool row toggles; HP takes a number.
		TestUtil.Run(Row(Panel + "InfoList", 1), Row(Panel + "InfoList", 3));
		TestUtil.Run(Row(Panel + "InfoList", 0), "wait 1");
		TestUtil.Run(Type("Back", "Back", "7", "ok"));
		Assert.Equal("体力:7,無敵:ON,表示されるまで停止:OFF,ブロック当たり判定:OFF", Rows(Panel + "InfoList", 4));

		TestUtil.Run("click " + Panel + "Close", "click Canvas/Save");
		Ghosts();
		TestUtil.Run(EditorTests.Tap(10, 6));
		Assert.Equal("体力:7,無敵:ON,表示されるまで停止:OFF,ブロック当たり判定:OFF", Rows(Panel + "InfoList", 4));
		Assert.Equal("移動速度:-25.5", RowText(Panel + "DataList", 0));
	}

	[Fact]
	public void FlowStepsAddedEditedMovedAndRemovedAreSavedAndRunAsLuaInTheTestPlay()
	{
		TestUtil.NewGame();
		TestUtil.ToMenu();
		Ghosts(10, 6);
		TestUtil.Run(EditorTests.Tap(10, 6));
		TestUtil.Run("wait 1", Row(Panel + "FuncList", 0), "wait 1");
		Assert.Null(Player.Find(Panel));
		Assert.Equal("0:開始|0:終了", Steps());

		// A control step: its values from the lists, a number from the keypad; OK adds it with its end.
		TestUtil.Run("click " + Flow + "Control", "wait 1");
		Assert.Equal("もし,移動速度,移動速度,と等しい", Rows(Edit + "Values", 5));
		Pick(1, 36, "5");
		Pick(3, 3);
		Assert.Equal("もし,5,移動速度,より大きい", Rows(Edit + "Values", 5));
		TestUtil.Run(Ok, "wait 1");
		Assert.Null(Player.Find(Edit));
		TestUtil.Run("click " + Flow + "Assign", "wait 1");
		Assert.Equal("設定,移動速度,移動速度", Rows(Edit + "Values", 5));
		Pick(2, 36, "3");
		TestUtil.Run(Ok, "wait 1");
		Assert.Equal("0:開始|0:もし5が移動速度より大きい|0:ここまで|0:移動速度=3|0:終了", Steps());

		// Pan the view through the gap under the first step (a quarter unit a pixel), then drag
		// the assignment (step 3, pixel y 800 - 200*3) into the control block.
		TestUtil.Run("mouse 760 260", "wait 1", "mouse 760 700", "wait 1", "mouse up", "wait 2");
		TestUtil.Run("mouse 760 200", "wait 1", "mouse 760 300", "wait 1", "mouse 760 400", "wait 1", "mouse up", "wait 2");
		Assert.Equal("0:開始|0:もし5が移動速度より大きい|1:移動速度=3|0:ここまで|0:終了", Steps());

		// A tap opens a step with its values: OK changes it, Cancel changes nothing.
		TapStep(760, 600, 2);
		Assert.Equal("もし,5,移動速度,より大きい", Rows(Edit + "Values", 5));
		Pick(3, 5);
		TestUtil.Run(Ok, "wait 1");
		TapStep(880, 400, 4);
		Assert.Equal("設定,移動速度,3", Rows(Edit + "Values", 5));
		Pick(0, 1);
		Assert.Equal("四則演算,移動速度,移動速度,+,移動速度", Rows(Edit + "Values", 5));
		TestUtil.Run("click " + Edit + "Buttons/Cancel", "wait 1");
		Assert.Null(Player.Find(Edit));
		string kept = "0:開始|0:もし5が移動速度以上|1:移動速度=3|0:ここまで|0:終了";
		Assert.Equal(kept, Steps());

		// Saved and opened again, the flow is kept; a loaded control step dragged off goes with its end.
		TestUtil.Run("click " + Flow + "Control", "wait 1");
		Pick(0, 1);
		TestUtil.Run(Ok, "wait 1");
		string added = kept.Replace("0:終了", "0:もし左のブロックに当たったら|0:ここまで|0:終了");
		Assert.Equal(added, Steps());
		TestUtil.Run("click " + Flow + "Close", "click " + Panel + "Close", "click Canvas/Save");
		Ghosts();
		TestUtil.Run(EditorTests.Tap(10, 6));
		TestUtil.Run("wait 1", Row(Panel + "FuncList", 0), "wait 1");
		Assert.Equal(added, Steps());
		TestUtil.Run("mouse 760 260", "wait 1", "mouse 760 700", "wait 1", "mouse up", "wait 2");
		TestUtil.Run("mouse 760 500", "wait 1", "mouse 760 700", "wait 1", "mouse up", "wait 2");
		TestUtil.Run("mouse 760 200", "wait 1", "mouse 400 200", "wait 1", "mouse 20 200", "wait 2", "mouse up", "wait 2");
		Assert.Equal(kept, Steps());

		// The test-play runs it as Lua.
		TestUtil.Run("click " + Flow + "Close", "click " + Panel + "Close", "click Canvas/Test");
		Assert.Contains("function Update()\nif 5 >= speed then\nspeed = 3\nend\nend\n", TestUtil.Run("wait 40"));
		TestUtil.Run("wait 200");
		// The ghost's Lua state (ActionManager.enemy, EnemyManager.enemy[0], EnemyData.lua) ran it.
		object enemies = Field(Field(GameObject.Find("Manager").GetComponent<ActionManager>(), "enemy"), "enemy");
		Lua lua = (Lua)Field(((List<EnemyData>)enemies)[0], "lua");
		Assert.Equal(3.0, Convert.ToDouble(lua["speed"]));
	}
}
