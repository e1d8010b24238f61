/*
 * Describes one action step of an enemy script: its kind, the option strings it carries, its label
 * in an editor list and the Lua call it emits. The static tables GetTypeNameStatic, GetOptionName
 * and GetOption are keyed by kind and reused by the instance overrides through subType. Saving and
 * loading go through a fixed order list: GetSubTypeSave writes a position in that list, and after
 * loading ConvertSubTypeFromSave must run before other members read subType; running it again
 * would remap an already converted value.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 敵設定：行動項目.
/// </summary>
public class EnemyFuncProcItem : EnemyFuncItem
{
	/// <summary>
	/// 種類.
	/// </summary>
	public EnemyFuncProcItemTypeEnum	subType;
	
	/// <summary>
	/// データ読み込み用.
	/// </summary>
	private	List<EnemyFuncProcItemTypeEnum>	saveType = null;
	
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	/// <param name="aType">種類.</param>
	/// <param name="aOpt">オプション.</param>
	public EnemyFuncProcItem( EnemyFuncProcItemTypeEnum aType, string[] aOpt )
	{
		// The position of each kind in this list, not its enum value, is what gets saved, so
		// entries may only be appended: End is 0, DirectLeft 1 and AttackStraight 12, and moving
		// one would change what older saved numbers load as.
		List<EnemyFuncProcItemTypeEnum>	work = new List<EnemyFuncProcItemTypeEnum>();
		work.Add( EnemyFuncProcItemTypeEnum.End );
		work.Add( EnemyFuncProcItemTypeEnum.DirectLeft );
		work.Add( EnemyFuncProcItemTypeEnum.DirectRight );
		work.Add( EnemyFuncProcItemTypeEnum.Foward );
		work.Add( EnemyFuncProcItemTypeEnum.Up );
		work.Add( EnemyFuncProcItemTypeEnum.AttackPlayer );
		work.Add( EnemyFuncProcItemTypeEnum.SetPosX );
		work.Add( EnemyFuncProcItemTypeEnum.SetPosY );
		work.Add( EnemyFuncProcItemTypeEnum.Guard );
		work.Add( EnemyFuncProcItemTypeEnum.GuardCancel );
		work.Add( EnemyFuncProcItemTypeEnum.SetStartPosX );
		work.Add( EnemyFuncProcItemTypeEnum.SetStartPosY );
		work.Add( EnemyFuncProcItemTypeEnum.AttackStraight );
		saveType = work;
		// type marks this as a Proc item for the base class; optionData is kept as given, and
		// GetName and GetLua read it by index, so it needs as many entries as GetOption lists for
		// aType.
		type = EnemyFuncItemTypeEnum.Proc;
		subType = aType;
		optionData = aOpt;
	}
	
	/// <summary>
	/// 種類から名称を取得する.
	/// </summary>
	/// <returns>種類から名称を取得する.</returns>
	/// <param name="aType">種類.</param>
	public static string GetTypeNameStatic( EnemyFuncProcItemTypeEnum aType )
	{
		// Plain labels without option values; GetName builds the same labels with the values
		// appended. Kinds not handled here give an empty string.
		switch( aType )
		{
			case EnemyFuncProcItemTypeEnum.End:				return "終了";
			case EnemyFuncProcItemTypeEnum.SetStartPosX:	return "横初期位置設定";
			case EnemyFuncProcItemTypeEnum.SetStartPosY:	return "縦初期位置設定";
			case EnemyFuncProcItemTypeEnum.SetPosX:			return "横位置設定";
			case EnemyFuncProcItemTypeEnum.SetPosY:			return "縦位置設定";
			case EnemyFuncProcItemTypeEnum.Guard:			return "ガード";
			case EnemyFuncProcItemTypeEnum.GuardCancel:		return "ガード解除";
			case EnemyFuncProcItemTypeEnum.DirectLeft:		return "左を向く";
			case EnemyFuncProcItemTypeEnum.DirectRight:		return "右を向く";
			case EnemyFuncProcItemTypeEnum.Foward:			return "前に移動";
			case EnemyFuncProcItemTypeEnum.Up:				return "上に移動";
			case EnemyFuncProcItemTypeEnum.AttackPlayer:	return "プレイヤーに攻撃";
			case EnemyFuncProcItemTypeEnum.AttackStraight:	return "直線攻撃";
			default:										return string.Empty;
		}
	}
	
	/// <summary>
	/// 内容からオプション名称リストを取得する.
	/// </summary>
	/// <returns>内容からオプション名称リストを取得する.</returns>
	/// <param name="aType">種類.</param>
	public static string[] GetOptionName( EnemyFuncProcItemTypeEnum aType )
	{
		// Returns one label per option, in the same order and count as GetOption for the same
		// kind, or null when the kind takes no option.
		switch( aType )
		{
			case EnemyFuncProcItemTypeEnum.End:
			case EnemyFuncProcItemTypeEnum.Guard:
			case EnemyFuncProcItemTypeEnum.GuardCancel:
			case EnemyFuncProcItemTypeEnum.DirectLeft:
			case EnemyFuncProcItemTypeEnum.DirectRight:
				return null;
			case EnemyFuncProcItemTypeEnum.SetStartPosX:
			case EnemyFuncProcItemTypeEnum.SetStartPosY:
			case EnemyFuncProcItemTypeEnum.SetPosX:
			case EnemyFuncProcItemTypeEnum.SetPosY:
				return new string[]{"位置"};
			case EnemyFuncProcItemTypeEnum.Foward:
			case EnemyFuncProcItemTypeEnum.Up:
				return new string[]{"移動距離"};
			case EnemyFuncProcItemTypeEnum.AttackPlayer:
				return new string[]{"攻撃速度"};
			case EnemyFuncProcItemTypeEnum.AttackStraight:
				return new string[]{"攻撃横速度","攻撃縦速度"};
			default:
				return null;
		}
	}
	
	/// <summary>
	/// 内容からオプション種類リストを取得する.
	/// </summary>
	/// <returns>内容からオプション種類リストを取得する.</returns>
	/// <param name="aType">種類.</param>
	public static EnemyFuncOptionTypeEnum[] GetOption( EnemyFuncProcItemTypeEnum aType )
	{
		// The array length is the number of entries optionData must hold: none for End, Guard,
		// GuardCancel and the two direction kinds, one for the position, move and AttackPlayer
		// kinds, two for AttackStraight.
		switch( aType )
		{
			case EnemyFuncProcItemTypeEnum.End:
			case EnemyFuncProcItemTypeEnum.Guard:
			case EnemyFuncProcItemTypeEnum.GuardCancel:
			case EnemyFuncProcItemTypeEnum.DirectLeft:
			case EnemyFuncProcItemTypeEnum.DirectRight:
				return null;
			case EnemyFuncProcItemTypeEnum.SetStartPosX:
			case EnemyFuncProcItemTypeEnum.SetStartPosY:
			case EnemyFuncProcItemTypeEnum.SetPosX:
			case EnemyFuncProcItemTypeEnum.SetPosY:
			case EnemyFuncProcItemTypeEnum.Foward:
			case EnemyFuncProcItemTypeEnum.Up:
			case EnemyFuncProcItemTypeEnum.AttackPlayer:
				return new EnemyFuncOptionTypeEnum[] {
					EnemyFuncOptionTypeEnum.Value,
				};
			case EnemyFuncProcItemTypeEnum.AttackStraight:
				return new EnemyFuncOptionTypeEnum[] {
					EnemyFuncOptionTypeEnum.Value,
					EnemyFuncOptionTypeEnum.Value,
				};
			default:
				return null;
		}
	}
	
	/// <summary>
	/// 種別取得.
	/// </summary>
	/// <returns>種別.</returns>
	public override int GetSubType()
	{
		// Exposes the enum value itself, unlike GetSubTypeSave, which gives the list position.
		return (int)subType;
	}
	
	/// <summary>
	/// データ読み込み変換.
	/// </summary>
	public override void ConvertSubTypeFromSave()
	{
		// Before this call subType holds the saved list position cast to the enum; for example a
		// stored 3 becomes Foward. List indexing throws ArgumentOutOfRangeException for a stored
		// number of 13 or more.
		subType = saveType[ (int)subType ];
	}
	
	/// <summary>
	/// データ保存時の種別取得
	/// </summary>
	/// <returns>種別.</returns>
	public override ushort GetSubTypeSave()
	{
		// IndexOf scans the list; a kind missing from it gives -1, which the ushort cast turns
		// into 65535.
		return (ushort)saveType.IndexOf( subType );
	}
	
	/// <summary>
	/// オプション種別リストを取得する.
	/// </summary>
	/// <returns>オプション種別リスト.</returns>
	public override EnemyFuncOptionTypeEnum[] GetOptionType()
	{
		return GetOption( subType );
	}
	
	/// <summary>
	/// 名前を取得する.
	/// </summary>
	/// <returns>名前.</returns>
	public override string GetTypeName()
	{
		return GetTypeNameStatic( subType );
	}
	
	/// <summary>
	/// 名前を取得する.
	/// </summary>
	/// <returns>名前.</returns>
	public override string GetName()
	{
		// Editor label with option values in parentheses, for example AttackStraight with options
		// "2" and "3" gives 直線攻撃(2,3).
		switch( subType )
		{
			case EnemyFuncProcItemTypeEnum.End:				return "終了";
			case EnemyFuncProcItemTypeEnum.SetStartPosX:	return "横初期位置設定(" + optionData[0] + ")";
			case EnemyFuncProcItemTypeEnum.SetStartPosY:	return "縦初期位置設定(" + optionData[0] + ")";
			case EnemyFuncProcItemTypeEnum.SetPosX:			return "横位置設定(" + optionData[0] + ")";
			case EnemyFuncProcItemTypeEnum.SetPosY:			return "縦位置設定(" + optionData[0] + ")";
			case EnemyFuncProcItemTypeEnum.Guard:			return "ガード";
			case EnemyFuncProcItemTypeEnum.GuardCancel:		return "ガード解除";
			case EnemyFuncProcItemTypeEnum.DirectLeft:		return "左を向く";
			case EnemyFuncProcItemTypeEnum.DirectRight:		return "右を向く";
			case EnemyFuncProcItemTypeEnum.Foward:			return "前に移動(" + optionData[0] + ")";
			case EnemyFuncProcItemTypeEnum.Up:				return "上に移動(" + optionData[0] + ")";
			case EnemyFuncProcItemTypeEnum.AttackPlayer:	return "プレイヤーに攻撃(" + optionData[0] + ")";
			case EnemyFuncProcItemTypeEnum.AttackStraight:	return "直線攻撃(" + optionData[0] + "," + optionData[1] + ")";
			default:										return string.Empty;
		}
	}
	
	/// <summary>
	/// luaを取得する.
	/// </summary>
	/// <returns>lua.</returns>
	/// <param name="aEnemy">敵データ.</param>
	public override string GetLua( EnemyData aEnemy )
	{
		// Builds one line of Lua calling the function for this kind; each option string goes
		// through EnemyFuncOption.GetValueLua with the enemy data before being placed as an
		// argument.
		switch( subType )
		{
			// End emits a bare return, leaving the enclosing Lua function.
			case EnemyFuncProcItemTypeEnum.End:				return "return";
			case EnemyFuncProcItemTypeEnum.SetStartPosX:	return "SetStartPositionX(" + EnemyFuncOption.GetValueLua( aEnemy, optionData[0] ) + ")";
			case EnemyFuncProcItemTypeEnum.SetStartPosY:	return "SetStartPositionY(" + EnemyFuncOption.GetValueLua( aEnemy, optionData[0] ) + ")";
			case EnemyFuncProcItemTypeEnum.SetPosX:			return "SetPositionX("      + EnemyFuncOption.GetValueLua( aEnemy, optionData[0] ) + ")";
			case EnemyFuncProcItemTypeEnum.SetPosY:			return "SetPositionY("      + EnemyFuncOption.GetValueLua( aEnemy, optionData[0] ) + ")";
			case EnemyFuncProcItemTypeEnum.Guard:			return "Guard()";
			case EnemyFuncProcItemTypeEnum.GuardCancel:		return "GuardCancel()";
			case EnemyFuncProcItemTypeEnum.DirectLeft:		return "SetLeftDirection()";
			case EnemyFuncProcItemTypeEnum.DirectRight:		return "SetRightDirection()";
			case EnemyFuncProcItemTypeEnum.Foward:			return "Foward("          + EnemyFuncOption.GetValueLua( aEnemy, optionData[0] ) + ")";
			case EnemyFuncProcItemTypeEnum.Up:				return "Up("              + EnemyFuncOption.GetValueLua( aEnemy, optionData[0] ) + ")";
			case EnemyFuncProcItemTypeEnum.AttackPlayer:	return "AttackPlayer("    + EnemyFuncOption.GetValueLua( aEnemy, optionData[0] ) + ")";
			// AttackStraight alone takes two arguments, horizontal then vertical, matching the
			// option order in GetOptionName.
			case EnemyFuncProcItemTypeEnum.AttackStraight:	return "AttackStraight("  + EnemyFuncOption.GetValueLua( aEnemy, optionData[0] ) + "," + EnemyFuncOption.GetValueLua( aEnemy, optionData[1] ) + ")";
			default:										return string.Empty;
		}
	}
}
