using UnityEngine;

/// <summary>
/// EnemyFuncの基本項目
/// </summary>
public class EnemyFuncBaseItem : EnemyFuncItem
{
    /// <summary>
    /// 基本項目のタイプ
    /// </summary>
    public EnemyFuncBaseItemTypeEnum subType;

    /// <summary>
    /// EnemyFuncの基本項目作成
    /// </summary>
    /// <param name="aType">作成する基本項目のタイプ</param>
    public EnemyFuncBaseItem(EnemyFuncBaseItemTypeEnum aType, string[] aOpt)
    {
        // Base items keep no save mapping; the subtype is stored as its raw enum value.
        type = EnemyFuncItemTypeEnum.Base;
        subType = aType;
        optionData = aOpt;
    }

    /// <summary>
    /// 他クラスからサブタイプ取得
    /// </summary>
    /// <returns></returns>
    public override int GetSubType()
    {
        return (int)subType;
    }

    /// <summary>
    /// セーブデータから読み込んだ時にデータを読み替え
    /// </summary>
    public override void ConvertSubTypeFromSave()
    {
    }

    /// <summary>
    /// セーブ時のサブタイプへ変換
    /// </summary>
    /// <returns></returns>
    public override ushort GetSubTypeSave()
    {
        return (ushort)subType;
    }

    /// <summary>
    /// オプションの種類を取得
    /// </summary>
    /// <returns></returns>
    public override EnemyFuncOptionTypeEnum[] GetOptionType()
    {
        // Base items have no selectable options.
        return null;
    }

    /// <summary>
    /// Func名を取得
    /// </summary>
    public override string GetTypeName()
    {
        // Base items have no type name, so they never appear in a type combo box.
        return string.Empty;
    }

    /// <summary>
    /// 基本項目の説明文を取得
    /// </summary>
    /// <returns></returns>
    public override string GetName()
    {
        switch (subType)
        {
            case EnemyFuncBaseItemTypeEnum.Start       : return "開始";
            case EnemyFuncBaseItemTypeEnum.ControlEnd  : return "ここまで";
        }
        return string.Empty;
    }

    /// <summary>
    /// Lua変換時の記述
    /// </summary>
    /// <returns></returns>
    public override string GetLua(EnemyData aEnemy)
    {
        switch (subType)
        {
            // ControlEnd closes the block opened by a control item's "then"; Start emits nothing.
            case EnemyFuncBaseItemTypeEnum.ControlEnd:
                return "end";
        }
        return string.Empty;
    }
}
