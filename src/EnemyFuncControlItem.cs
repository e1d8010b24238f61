/*
 * Represents one conditional step of an enemy script: either a comparison between two values or a
 * test for collision with a block on one side. For the comparison, optionData holds two value
 * strings and a relation name; the collision subtypes take no options. GetName yields an editor
 * label, and GetLua yields the opening line of a Lua if statement whose closing end comes from a
 * separate ControlEnd base item. A private list fixes the numbering used in save data, translated
 * by GetSubTypeSave and ConvertSubTypeFromSave.
 */
using System.Collections.Generic;

/// <summary>
/// EnemyFunc 条件実行繰り返し出力の何か
/// </summary>
public class EnemyFuncControlItem : EnemyFuncItem
{
    /// <summary>
    /// 条件判定の種類
    /// </summary>
    public EnemyFuncControlItemTypeEnum subType;
    /// <summary>
    /// セーブ時に使う条件判定の種類
    /// </summary>
    List<EnemyFuncControlItemTypeEnum> saveType;

    /// <summary>
    /// 条件判定用EnemyFunc生成
    /// </summary>
    /// <param name="aSubType">作成する条件判定の種類</param>
    /// <param name="aOpt">条件判定時に使用するオプション</param>
    public EnemyFuncControlItem(EnemyFuncControlItemTypeEnum aSubType, string[] aOpt)
    {
        // Each subtype's position here is its number in save data, so the entries must keep this
        // order for existing saves to load with the same meaning.
        List<EnemyFuncControlItemTypeEnum> tSave = new List<EnemyFuncControlItemTypeEnum>();
        tSave.Add(EnemyFuncControlItemTypeEnum.IfRelation);
        tSave.Add(EnemyFuncControlItemTypeEnum.IfCollLeft);
        tSave.Add(EnemyFuncControlItemTypeEnum.IfCollRight);
        tSave.Add(EnemyFuncControlItemTypeEnum.IfCollTop);
        tSave.Add(EnemyFuncControlItemTypeEnum.IfCollBottom);
        saveType = tSave;
        type = EnemyFuncItemTypeEnum.Control;
        subType = aSubType;
        optionData = aOpt;
    }

    /// <summary>
    /// 条件の名前を取得
    /// </summary>
    /// <param name="aType">条件判定の種類</param>
    /// <returns></returns>
    public static string GetTypeNameStatic(EnemyFuncControlItemTypeEnum aType)
    {
        switch (aType)
        {
            case EnemyFuncControlItemTypeEnum.IfRelation   :   return "もし";
            case EnemyFuncControlItemTypeEnum.IfCollLeft   :   return "もし左のブロックに当たったら";
            case EnemyFuncControlItemTypeEnum.IfCollRight  :   return "もし右のブロックに当たったら";
            case EnemyFuncControlItemTypeEnum.IfCollTop    :   return "もし上のブロックに当たったら";
            case EnemyFuncControlItemTypeEnum.IfCollBottom :   return "もし下のブロックに当たったら";
        }
        return string.Empty;
    }

    /// <summary>
    /// 条件判定の項目タイプを取得
    /// </summary>
    /// <param name="aType">条件判定の種類</param>
    /// <returns></returns>
    public static EnemyFuncOptionTypeEnum[] GetOption(EnemyFuncControlItemTypeEnum aType)
    {
        // Only IfRelation has options, laid out as left value, right value, relation; the
        // collision tests return null.
        switch (aType)
        {
            case EnemyFuncControlItemTypeEnum.IfRelation:
                return new EnemyFuncOptionTypeEnum[] { EnemyFuncOptionTypeEnum.Value, EnemyFuncOptionTypeEnum.Value, EnemyFuncOptionTypeEnum.Relation };
        }
        return null;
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
        // Runs once after loading, while subType still holds the saved index; a saved 2 becomes
        // IfCollRight, and an index of 5 or more throws.
        subType = saveType[(int)subType];
    }

    /// <summary>
    /// セーブ時のサブタイプへ変換
    /// </summary>
    /// <returns></returns>
    public override ushort GetSubTypeSave()
    {
        // A subtype absent from the list gives IndexOf -1, which the cast turns into 65535.
        return (ushort)saveType.IndexOf(subType);
    }

    /// <summary>
    /// オプションの種類を取得
    /// </summary>
    /// <returns></returns>
    public override EnemyFuncOptionTypeEnum[] GetOptionType()
    {
        return GetOption(subType);
    }

    /// <summary>
    /// Func名を取得
    /// </summary>
    public override string GetTypeName()
    {
        return GetTypeNameStatic(subType);
    }


    /// <summary>
    /// 条件判定の説明文を取得
    /// </summary>
    /// <returns></returns>
    public override string GetName()
    {
        switch (subType)
        {
            // The label joins the two raw value strings and the stored relation name without Lua
            // resolution.
            case EnemyFuncControlItemTypeEnum.IfRelation   :    return "もし" + optionData[0] + "が" + optionData[1] + optionData[2];
            case EnemyFuncControlItemTypeEnum.IfCollLeft   :    return "もし左のブロックに当たったら";
            case EnemyFuncControlItemTypeEnum.IfCollRight  :    return "もし右のブロックに当たったら";
            case EnemyFuncControlItemTypeEnum.IfCollTop    :    return "もし上のブロックに当たったら";
            case EnemyFuncControlItemTypeEnum.IfCollBottom :    return "もし下のブロックに当たったら";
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
            case EnemyFuncControlItemTypeEnum.IfRelation:
                // Here the relation sits between the operands even though it is stored last, so
                // optionData[2] goes through GetRelationLua. Operands resolving to a and 0 with
                // the Greater name give if a > 0 then, and an unrecognised relation name leaves an
                // empty operator.
                return "if " + EnemyFuncOption.GetValueLua(aEnemy, optionData[0]) + " " + EnemyFuncOption.GetRelationLua(optionData[2]) + " " + EnemyFuncOption.GetValueLua(aEnemy, optionData[1]) + " then";
            case EnemyFuncControlItemTypeEnum.IfCollLeft:
                return "if IsCollLeft() then";
            case EnemyFuncControlItemTypeEnum.IfCollRight:
                return "if IsCollRight() then";
            case EnemyFuncControlItemTypeEnum.IfCollTop:
                return "if IsCollTop() then";
            case EnemyFuncControlItemTypeEnum.IfCollBottom:
                return "if IsCollBottom() then";
        }
        return string.Empty;
    }
}
