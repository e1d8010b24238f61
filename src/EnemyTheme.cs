/*
 * Provides preset enemy behaviours, called themes, and fills an enemy's settings from one theme
 * choice. A static table pairs each theme with its display label. SetInfo writes HP and collision
 * flags into an info dictionary, and SetData seeds variables in a variable list. SetUpdateFunc and
 * SetStartFunc rebuild two item lists from EnemyFuncItem entries that refer to those variables by
 * name. The values SetData writes are the counters, limits and multipliers those item lists add to
 * or compare against, so a theme's cases in these methods have to change together.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every member is static and the table is read-only, so the class holds no per-enemy state. Each
/// setter writes straight into the collections it is handed. None of them checks lookups, so every
/// key or variable type a theme touches must already be present.
/// </summary>
public class EnemyTheme
{
	#region テーマ

	/// <summary>
	/// テーマ データ
	/// </summary>
	private static readonly Dictionary<EnemyThemeEnum, EnemyThemeData> data = new Dictionary<EnemyThemeEnum, EnemyThemeData>()
	{
		{EnemyThemeEnum.Gravity, new EnemyThemeData(EnemyThemeEnum.Gravity, "重力反映")},
		{EnemyThemeEnum.RoundTrip, new EnemyThemeData(EnemyThemeEnum.RoundTrip, "左右移動")},
		{EnemyThemeEnum.BlockRevers, new EnemyThemeData(EnemyThemeEnum.BlockRevers, "ブロック反転移動")},
		{EnemyThemeEnum.CircleL, new EnemyThemeData(EnemyThemeEnum.CircleL, "左回転移動")},
		{EnemyThemeEnum.CircleR, new EnemyThemeData(EnemyThemeEnum.CircleR, "右回転移動")},
		{EnemyThemeEnum.Wave, new EnemyThemeData(EnemyThemeEnum.Wave, "波移動")},
		{EnemyThemeEnum.Attack, new EnemyThemeData(EnemyThemeEnum.Attack, "プレイヤーに攻撃")},
		{EnemyThemeEnum.AttackL, new EnemyThemeData(EnemyThemeEnum.AttackL, "左に攻撃")},
		{EnemyThemeEnum.AttackR, new EnemyThemeData(EnemyThemeEnum.AttackR, "右に攻撃")},
	};

	/// <summary>
	/// テーマ名リスト
	/// </summary>
	public static List<EnemyThemeData> GetNameList()
	{
		// Copies the table's values into a new list on each call, so callers can add to or remove
		// from the result without changing the table. Entries come out in the dictionary's
		// enumeration order, which Dictionary does not promise to match the order of the
		// initializer.
		var _list = new List<EnemyThemeData>();
		foreach(EnemyThemeEnum _type in data.Keys) {
			// The key comes straight from Keys, so this indexer lookup cannot miss.
			_list.Add(data[_type]);
		}
		// With the nine entries in the table, the list holds nine items.
		return _list;
	}

	/// <summary>
	/// テーマに合わせたパラメータ設定
	/// </summary>
	public static void SetInfo(EnemyThemeEnum aType, Dictionary<EnemyDataInfoEnum, EnemyDataInfoListItem> aInfo)
	{
		// Writes into the existing entries of aInfo instead of replacing them. Each entry is cast
		// to the Num or Bool subtype, so a missing key throws KeyNotFoundException and an entry of
		// another subtype throws InvalidCastException. Only the keys a case names are written, and
		// a theme with no case leaves aInfo unchanged.
		switch(aType) {
		// Gravity is the only theme that sets EnemyColl to true, with HP 10 and BlockColl on.
		case EnemyThemeEnum.Gravity:
			((EnemyDataInfoListItemNum)aInfo[EnemyDataInfoEnum.HP]).value = 10;
			((EnemyDataInfoListItemBool)aInfo[EnemyDataInfoEnum.BlockColl]).value = true;
			((EnemyDataInfoListItemBool)aInfo[EnemyDataInfoEnum.EnemyColl]).value = true;
			break;
		// RoundTrip keeps Gravity's HP 10 and BlockColl, but turns EnemyColl off.
		case EnemyThemeEnum.RoundTrip:
			((EnemyDataInfoListItemNum)aInfo[EnemyDataInfoEnum.HP]).value = 10;
			((EnemyDataInfoListItemBool)aInfo[EnemyDataInfoEnum.BlockColl]).value = true;
			((EnemyDataInfoListItemBool)aInfo[EnemyDataInfoEnum.EnemyColl]).value = false;
			break;
		// BlockRevers uses the lower HP of 5, with BlockColl on and EnemyColl off.
		case EnemyThemeEnum.BlockRevers:
			((EnemyDataInfoListItemNum)aInfo[EnemyDataInfoEnum.HP]).value = 5;
			((EnemyDataInfoListItemBool)aInfo[EnemyDataInfoEnum.BlockColl]).value = true;
			((EnemyDataInfoListItemBool)aInfo[EnemyDataInfoEnum.EnemyColl]).value = false;
			break;
		// CircleL and CircleR share one case, so they get identical settings here. Their
		// difference exists only in SetUpdateFunc.
		case EnemyThemeEnum.CircleL:
		case EnemyThemeEnum.CircleR:
			((EnemyDataInfoListItemNum)aInfo[EnemyDataInfoEnum.HP]).value = 5;
			((EnemyDataInfoListItemBool)aInfo[EnemyDataInfoEnum.BlockColl]).value = false;
			((EnemyDataInfoListItemBool)aInfo[EnemyDataInfoEnum.EnemyColl]).value = false;
			break;
		// Wave is the only case that writes ShowStart. The other cases never reset it, so applying
		// Wave and then another theme to the same dictionary leaves ShowStart true.
		case EnemyThemeEnum.Wave:
			((EnemyDataInfoListItemNum)aInfo[EnemyDataInfoEnum.HP]).value = 10;
			((EnemyDataInfoListItemBool)aInfo[EnemyDataInfoEnum.BlockColl]).value = false;
			((EnemyDataInfoListItemBool)aInfo[EnemyDataInfoEnum.EnemyColl]).value = false;
			((EnemyDataInfoListItemBool)aInfo[EnemyDataInfoEnum.ShowStart]).value = true;
			break;
		// The three attack themes share these values and differ only in the item lists built
		// below.
		case EnemyThemeEnum.Attack:
		case EnemyThemeEnum.AttackL:
		case EnemyThemeEnum.AttackR:
			((EnemyDataInfoListItemNum)aInfo[EnemyDataInfoEnum.HP]).value = 5;
			((EnemyDataInfoListItemBool)aInfo[EnemyDataInfoEnum.BlockColl]).value = true;
			((EnemyDataInfoListItemBool)aInfo[EnemyDataInfoEnum.EnemyColl]).value = false;
			break;
		}
	}

	/// <summary>
	/// テーマに合わせたデータ設定
	/// </summary>
	public static void SetData(EnemyThemeEnum aType, List<EnemyDataVarListItem> aData)
	{
		// Find returns the first entry whose type matches, or null when none does, and then the
		// .data assignment throws NullReferenceException. Any duplicate of a type after the first
		// is not written. Variables a case does not name keep their current values.
		switch(aType) {
		case EnemyThemeEnum.Gravity:
			// Only DY is reset here. The Gravity variable that the update list adds to DY is not
			// written and keeps its existing value.
			aData.Find(d => d.type == EnemyDataVarEnum.DY).data = 0;
			break;
		case EnemyThemeEnum.RoundTrip:
			// Speed 2 is the argument Proc 9 receives in both halves of the RoundTrip update list.
			aData.Find(d => d.type == EnemyDataVarEnum.Speed).data = 2;
			aData.Find(d => d.type == EnemyDataVarEnum.State1).data = 0;
			aData.Find(d => d.type == EnemyDataVarEnum.Counter1).data = 0;
			// Counter8 is the limit compared against Counter1. Counter1 starts at 0 and gains 1
			// per pass, so the first State1 switch happens on the pass where Counter1 reaches 90.
			aData.Find(d => d.type == EnemyDataVarEnum.Counter8).data = 90;
			break;
		case EnemyThemeEnum.BlockRevers:
			aData.Find(d => d.type == EnemyDataVarEnum.Speed).data = 2;
			// State1 0 selects the first of the two BlockRevers blocks. No counter is seeded,
			// because that list switches blocks through Control 1 and Control 2 items instead of a
			// Counter1 comparison.
			aData.Find(d => d.type == EnemyDataVarEnum.State1).data = 0;
			break;
		case EnemyThemeEnum.CircleL:
		case EnemyThemeEnum.CircleR:
			// Speed is the step Counter1 moves on each pass of a circle list. After three passes
			// Counter1 is 12 for CircleL and -12 for CircleR.
			aData.Find(d => d.type == EnemyDataVarEnum.Speed).data = 4;
			aData.Find(d => d.type == EnemyDataVarEnum.Counter1).data = 0;
			// Data8 48 is the multiplier in both position chains. Data1 is not seeded, because the
			// update list recomputes it from Counter1 before each use.
			aData.Find(d => d.type == EnemyDataVarEnum.Data8).data = 48;
			break;
		case EnemyThemeEnum.Wave:
			// Wave moves Counter1 by 3 per pass, downward, giving 0, -3, -6 and so on.
			aData.Find(d => d.type == EnemyDataVarEnum.Speed).data = 3;
			aData.Find(d => d.type == EnemyDataVarEnum.Counter1).data = 0;
			aData.Find(d => d.type == EnemyDataVarEnum.Data7).data = 1;
			// Data7 1 is the argument passed to the first Proc 9 item, and Data8 32 is the
			// multiplier in the single Y chain.
			aData.Find(d => d.type == EnemyDataVarEnum.Data8).data = 32;
			break;
		case EnemyThemeEnum.Attack:
		case EnemyThemeEnum.AttackL:
		case EnemyThemeEnum.AttackR:
			// AtkSpeed 2 is passed to Proc 11 for Attack and to Proc 12 for AttackR. AttackL's
			// start list turns it into -2 in Data1.
			aData.Find(d => d.type == EnemyDataVarEnum.AtkSpeed).data = 2;
			aData.Find(d => d.type == EnemyDataVarEnum.State1).data = 0;
			aData.Find(d => d.type == EnemyDataVarEnum.Counter1).data = 0;
			// Counter7 120 is the Counter1 limit while State1 is 0, and Counter8 60 is the limit
			// while State1 is 1. This gives phases of 120 and 60 counts.
			aData.Find(d => d.type == EnemyDataVarEnum.Counter7).data = 120;
			aData.Find(d => d.type == EnemyDataVarEnum.Counter8).data = 60;
			break;
		}
	}

	/// <summary>
	/// テーマに合わせた更新関数設定
	/// </summary>
	public static void SetUpdateFunc(EnemyThemeEnum aType, EnemyFunc aFunc, List<EnemyDataVarListItem> aData)
	{	
		// Clearing first makes each call rebuild the list instead of appending to a previous
		// theme's items. Each list starts with Base 0 and gets a Proc 0 item after the switch.
		// Variable names are read now and stored as strings, so the items refer to variables by
		// the names they had when the list was built.
		aFunc.item.Clear();
		aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 0, null));
		switch(aType) {
		case EnemyThemeEnum.Gravity:
			// The operands DY, DY, Plus and Gravity store DY + Gravity into DY, and Proc 10 then
			// receives DY. If Gravity held 1, DY would run 1, 2, 3 until the Assign 0 inside the
			// Control 4 block writes "0" back.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.DY).name, aData.Find(d => d.type == EnemyDataVarEnum.DY).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Plus), aData.Find(d => d.type == EnemyDataVarEnum.Gravity).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 10, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.DY).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 4, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.DY).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			break;
		case EnemyThemeEnum.RoundTrip:
			// Counter1 + 1 is stored before any State1 test, so the count advances in both phases.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Plus), "1"}));
			// Each Control 0 item takes a left operand, a right operand and a relation name, here
			// State1, "0" and Equal. Two such blocks follow, one for State1 0 with Proc 7 and one
			// for State1 1 with Proc 8.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "0", EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.Equal)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 7, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 9, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Speed).name}));
			// Nested inside the State1 0 block: once Counter1 >= Counter8, Counter1 goes back to 0
			// and State1 becomes 1.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter8).name, EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.GreaterEqual)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "1"}));
			// Each Control item here is later followed by one Base 1 item after its body. This
			// Base 1 closes the nested check, and the one after Proc 0 closes the outer State1
			// block. Every case in this method keeps that pairing.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 0, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			// The mirror block does the same with Proc 8, returning State1 to 0 after another
			// Counter8 counts.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "1", EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.Equal)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 8, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 9, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Speed).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter8).name, EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.GreaterEqual)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 0, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			break;
		case EnemyThemeEnum.BlockRevers:
			// Has the same two-block shape as RoundTrip. The nested checks are a Control 1 and a
			// Control 2 item without operands, so Counter1 is neither counted nor compared.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "0", EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.Equal)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 7, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 9, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Speed).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "1"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 0, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "1", EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.Equal)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 8, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 9, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Speed).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 2, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 0, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			break;
		case EnemyThemeEnum.CircleL:
			// Data1 is scratch space computed twice per pass. It is derived from Counter1 by
			// Assign 3, multiplied by Data8 and offset by EnemyStartX for Proc 3. Then Assign 2
			// derives it again from Counter1, it is multiplied and offset by EnemyStartY, and Proc
			// 4 receives it. Proc 3 must run before the second derivation overwrites Data1.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 3, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Multi), aData.Find(d => d.type == EnemyDataVarEnum.Data8).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Plus), EnemyFuncOption.GetValueName(EnemyFuncValueEnum.EnemyStartX)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 3, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 2, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Multi), aData.Find(d => d.type == EnemyDataVarEnum.Data8).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Plus), EnemyFuncOption.GetValueName(EnemyFuncValueEnum.EnemyStartY)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 4, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name}));
			// Counter1 advances only after both Proc items, so the first pass uses Counter1 0 and
			// the next pass uses 4.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Plus), aData.Find(d => d.type == EnemyDataVarEnum.Speed).name}));
			break;
		case EnemyThemeEnum.CircleR:
			// This case is identical to CircleL except for the final item, which subtracts Speed
			// instead of adding it.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 3, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Multi), aData.Find(d => d.type == EnemyDataVarEnum.Data8).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Plus), EnemyFuncOption.GetValueName(EnemyFuncValueEnum.EnemyStartX)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 3, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 2, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Multi), aData.Find(d => d.type == EnemyDataVarEnum.Data8).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Plus), EnemyFuncOption.GetValueName(EnemyFuncValueEnum.EnemyStartY)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 4, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name}));
			// Minus makes Counter1 run 0, -4, -8, so the Assign 3 and Assign 2 derivations see a
			// falling value.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Minus), aData.Find(d => d.type == EnemyDataVarEnum.Speed).name}));
			break;
		case EnemyThemeEnum.Wave:
			// Wave first calls Proc 9 with Data7 and then runs only the Y half of the circle
			// chain. There is no EnemyStartX step or Proc 3 item.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 9, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data7).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 2, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Multi), aData.Find(d => d.type == EnemyDataVarEnum.Data8).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Plus), EnemyFuncOption.GetValueName(EnemyFuncValueEnum.EnemyStartY)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 4, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name}));
			// Counter1 falls by Speed, which is 3 as seeded by SetData.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Minus), aData.Find(d => d.type == EnemyDataVarEnum.Speed).name}));
			break;
		case EnemyThemeEnum.Attack:
			// Counter1 + 1 is stored on every pass, whatever the value of State1.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Plus), "1"}));
			// While State1 is 0, Proc 5 runs each pass. Once Counter1 >= Counter7, Proc 11
			// receives AtkSpeed, Counter1 resets and State1 becomes 1.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "0", EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.Equal)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 5, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter7).name, EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.GreaterEqual)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 11, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.AtkSpeed).name}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "1"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 0, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			// While State1 is 1, Proc 6 runs. After Counter8 counts, Counter1 resets and State1
			// returns to 0, which starts the next cycle.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "1", EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.Equal)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 6, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter8).name, EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.GreaterEqual)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 0, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			break;
		case EnemyThemeEnum.AttackL:
			// Differs from Attack in two ways: a Proc 7 item at the head runs on every pass, and
			// Proc 12 receives Data1 and "0" instead of Proc 11 receiving AtkSpeed.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 7, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Plus), "1"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "0", EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.Equal)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 5, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter7).name, EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.GreaterEqual)}));
			// SetData does not seed Data1 for attack themes, so this value comes only from the
			// AttackL start list, which stores AtkSpeed times -1.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 12, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "1"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 0, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "1", EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.Equal)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 6, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter8).name, EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.GreaterEqual)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 0, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			break;
		case EnemyThemeEnum.AttackR:
			// AttackR puts Proc 8 at the head.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 8, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Plus), "1"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "0", EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.Equal)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 5, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter7).name, EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.GreaterEqual)}));
			// AttackR passes AtkSpeed itself to Proc 12. With AtkSpeed 2, AttackR passes 2 while
			// AttackL passes Data1, which its start list made -2.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 12, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.AtkSpeed).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "1"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 0, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "1", EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.Equal)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 6, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Control, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, aData.Find(d => d.type == EnemyDataVarEnum.Counter8).name, EnemyFuncOption.GetRelationName(EnemyFuncIfRelationEnum.GreaterEqual)}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Counter1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 0, new string[]{aData.Find(d => d.type == EnemyDataVarEnum.State1).name, "0"}));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 0, null));
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 1, null));
			break;
		}
		// Added whatever the theme, so a theme without a case still gets the two-item list of Base
		// 0 and Proc 0.
		aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 0, null));
	}

	/// <summary>
	/// テーマに合わせた開始時関数設定
	/// </summary>
	public static void SetStartFunc(EnemyThemeEnum aType, EnemyFunc aFunc, List<EnemyDataVarListItem> aData)
	{	
		// Uses the same clear-and-frame pattern as SetUpdateFunc, so each call replaces the
		// previous start list.
		aFunc.item.Clear();
		aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, 0, null));
		// Every listed case except AttackL is empty, so those themes get only the Base 0 and Proc
		// 0 items.
		switch(aType) {
		case EnemyThemeEnum.Gravity:
			break;
		case EnemyThemeEnum.RoundTrip:
			break;
		case EnemyThemeEnum.BlockRevers:
			break;
		case EnemyThemeEnum.CircleL:
		case EnemyThemeEnum.CircleR:
			break;
		case EnemyThemeEnum.Wave:
			break;
		case EnemyThemeEnum.Attack:
		case EnemyThemeEnum.AttackR:
			break;
		case EnemyThemeEnum.AttackL:
			// Stores AtkSpeed times -1 into Data1; with the seeded AtkSpeed of 2 this gives -2.
			// Only the variable names are captured here, so the product is computed from whatever
			// AtkSpeed holds when the start list runs.
			aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Assign, 1, 
				new string[]{aData.Find(d => d.type == EnemyDataVarEnum.Data1).name, aData.Find(d => d.type == EnemyDataVarEnum.AtkSpeed).name, EnemyFuncOption.GetCalcName(EnemyFuncCalcEnum.Multi), "-1"}));
			break;
		}
		// This closing Proc 0 item mirrors the one that ends the update list.
		aFunc.item.Add(EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Proc, 0, null));
	}

	#endregion
}
