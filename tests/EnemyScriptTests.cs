/*
 * Checks the Lua that ghost themes generate and that EnemyData.ActionInit loads it: the round-trip
 * theme's data and Update text, that initialisation completes for every theme, and the AttackL
 * start script's effect on the resulting Lua state.
 */
using System;
using System.Reflection;
using NLua;
using UnityEngine;
using Xunit;

public class EnemyScriptTests
{
	/// <summary>
	/// Builds a ghost at (40, 90) in a fresh EnemyManager, looks it up again by that same position
	/// and applies the theme.
	/// </summary>
	static EnemyData NewEnemy(EnemyThemeEnum aTheme)
	{
		EnemyManager manager = new EnemyManager();
		manager.BuildEnemy(EnemyEnum.Ghost, new Vector3(40, 90));
		EnemyData enemy = manager.GetEnemyData(new Vector3(40, 90));
		enemy.SetTheme(aTheme);
		return enemy;
	}

	/// <summary>
	/// Reads one of EnemyData's private EnemyFunc fields, such as updateFunc or startFunc, by
	/// reflection.
	/// </summary>
	static EnemyFunc Func(EnemyData aEnemy, string aField)
	{
		return (EnemyFunc)typeof(EnemyData).GetField(aField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(aEnemy);
	}

	[Fact]
	public void RoundTripThemeGivesLuaThatActionInitLoadsAndStarts()
	{
		TestUtil.NewGame();
		new GameObject("Manager");
		EnemyData enemy = NewEnemy(EnemyThemeEnum.RoundTrip);
		Assert.Equal(2, enemy.Data.Find(d => d.var == "speed").data);
		Assert.Equal(90, enemy.Data.Find(d => d.var == "counter8").data);
		Assert.True(enemy.Info[EnemyDataInfoEnum.BlockColl].GetBool());
		string update = Func(enemy, "updateFunc").GenerateLua(enemy);
		Assert.StartsWith("function Update()\ncounter1 = counter1 + 1\nif state1 == 0 then\nSetLeftDirection()\nFoward(speed)\nif counter1 >= counter8 then\n", update);
		Assert.EndsWith("SetRightDirection()\nFoward(speed)\nif counter1 >= counter8 then\ncounter1 = 0\nstate1 = 0\nend\nreturn\nend\nend\n", update);

		// After ActionInit, the captured test output must hold both the Start and the Update
		// functions and no error text.
		enemy.ActionInit();
		string output = TestUtil.Output.ToString();
		Assert.Contains("function Start()\nend\n", output);
		Assert.Contains(update, output);
		Assert.DoesNotContain("Error", output);
	}

	[Fact]
	public void EveryThemeRunsAndAttackLStartScriptNegatesAttackSpeed()
	{
		TestUtil.NewGame();
		new GameObject("Manager");
		foreach (EnemyThemeEnum theme in Enum.GetValues(typeof(EnemyThemeEnum)))
		{
			NewEnemy(theme).ActionInit();
		}
		EnemyData enemy = NewEnemy(EnemyThemeEnum.AttackL);
		Assert.Equal(5, enemy.Info[EnemyDataInfoEnum.HP].GetNumber());
		Assert.Equal("function Start()\ndata1 = atkspeed * -1\nend\n", Func(enemy, "startFunc").GenerateLua(enemy));
		enemy.ActionInit();
		Lua lua = (Lua)typeof(EnemyData).GetField("lua", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(enemy);
		// data1 = atkspeed * -1 giving -2 means the AttackL theme sets atkspeed to 2.
		Assert.Equal(-2.0, Convert.ToDouble(lua["data1"]));
		Assert.Equal(120.0, Convert.ToDouble(lua["counter7"]));
	}
}
