/*
 * Represents one variable-assignment step of an enemy script: a subtype picks plain assignment,
 * arithmetic or one of six trigonometric functions, and optionData holds the operand strings in
 * the slot order that GetOption describes. The static helpers give display names and option
 * layouts for a subtype. The instance overrides use them to build an editor label through GetName
 * and a Lua statement through GetLua, which resolves each operand with
 * EnemyFuncOption.GetValueLua. A private list fixes the numbering used in save data, and
 * GetSubTypeSave and ConvertSubTypeFromSave translate between that numbering and the enum.
 */
using System.Collections.Generic;

/// <summary>
/// EnemyFunc 変数設定検索繰り返し出力の何か
/// </summary>
public class EnemyFuncAssignItem : EnemyFuncItem
{
    /// <summary>
    /// 変数設定の種類
    /// </summary>
    public EnemyFuncAssignItemTypeEnum subType;
    /// <summary>
    /// セーブ時に使う変数設定の種類
    /// </summary>
    List<EnemyFuncAssignItemTypeEnum> saveType;

    /// <summary>
    /// 変数設定用EnemyFunc生成
    /// </summary>
    /// <param name="aSubType">作成する変数設定の種類</param>
    /// <param name="aOpt">変数設定時に使用するオプション</param>
    public EnemyFuncAssignItem(EnemyFuncAssignItemTypeEnum aSubType, string[] aOpt)
    {
        // The position of each subtype in this list is the number written to save data, so
        // inserting or reordering entries changes how items saved earlier are read back.
        List<EnemyFuncAssignItemTypeEnum> tSave = new List<EnemyFuncAssignItemTypeEnum>();
        tSave.Add(EnemyFuncAssignItemTypeEnum.Assign);
        tSave.Add(EnemyFuncAssignItemTypeEnum.Calc);
        tSave.Add(EnemyFuncAssignItemTypeEnum.Sin);
        tSave.Add(EnemyFuncAssignItemTypeEnum.Cos);
        tSave.Add(EnemyFuncAssignItemTypeEnum.Tan);
        tSave.Add(EnemyFuncAssignItemTypeEnum.Asin);
        tSave.Add(EnemyFuncAssignItemTypeEnum.Acos);
        tSave.Add(EnemyFuncAssignItemTypeEnum.Atan);
        saveType = tSave;
        type = EnemyFuncItemTypeEnum.Assign;
        subType = aSubType;
        // The array reference is stored as given; its length must fit the layout GetOption returns
        // for the subtype, because GetName and GetLua index it directly.
        optionData = aOpt;
    }

    /// <summary>
    /// 変数設定の名前を取得
    /// </summary>
    /// <param name="aType">変数設定の種類</param>
    /// <returns></returns>
    public static string GetTypeNameStatic(EnemyFuncAssignItemTypeEnum aType)
    {
        // Any value not listed returns string.Empty, which SetTypeComboBox uses to skip unnamed
        // enum numbers when filling the assignment list.
        switch (aType)
        {
            case EnemyFuncAssignItemTypeEnum.Assign     :   return "設定";
            case EnemyFuncAssignItemTypeEnum.Calc       :   return "四則演算";
            case EnemyFuncAssignItemTypeEnum.Sin        :   return "三角関数sin";
            case EnemyFuncAssignItemTypeEnum.Cos        :   return "三角関数cos";
            case EnemyFuncAssignItemTypeEnum.Tan        :   return "三角関数tan";
            case EnemyFuncAssignItemTypeEnum.Asin       :   return "三角関数asin";
            case EnemyFuncAssignItemTypeEnum.Acos       :   return "三角関数acos";
            case EnemyFuncAssignItemTypeEnum.Atan       :   return "三角関数atan";
        }
        return string.Empty;
    }

    /// <summary>
    /// 変数設定項目名を取得
    /// </summary>
    /// <param name="aType">変数設定の種類</param>
    /// <returns></returns>
    public static string[] GetOptionName(EnemyFuncAssignItemTypeEnum aType)
    {
        // Only the trigonometric subtypes have a field label, a single entry for the angle; Assign
        // and Calc return null, so callers must handle a missing label array.
        switch (aType)
        {
            case EnemyFuncAssignItemTypeEnum.Sin:
            case EnemyFuncAssignItemTypeEnum.Cos:
            case EnemyFuncAssignItemTypeEnum.Tan:
            case EnemyFuncAssignItemTypeEnum.Asin:
            case EnemyFuncAssignItemTypeEnum.Acos:
            case EnemyFuncAssignItemTypeEnum.Atan:
                return new string[] { "角度θ" };
        }
        return null;
    }

    /// <summary>
    /// 変数設定の項目タイプを取得
    /// </summary>
    /// <param name="aType">変数設定の種類</param>
    /// <returns></returns>
    public static EnemyFuncOptionTypeEnum[] GetOption(EnemyFuncAssignItemTypeEnum aType)
    {
        // Describes what each optionData slot holds: Assign and the trigonometric subtypes take a
        // target variable and a value, while Calc adds an operator and a second value, for four
        // slots in all.
        switch (aType)
        {
            case EnemyFuncAssignItemTypeEnum.Assign:
                return new EnemyFuncOptionTypeEnum[] { EnemyFuncOptionTypeEnum.SetValue, EnemyFuncOptionTypeEnum.Value };
            case EnemyFuncAssignItemTypeEnum.Calc:
                return new EnemyFuncOptionTypeEnum[] { EnemyFuncOptionTypeEnum.SetValue, EnemyFuncOptionTypeEnum.Value, EnemyFuncOptionTypeEnum.Calc, EnemyFuncOptionTypeEnum.Value };
            case EnemyFuncAssignItemTypeEnum.Sin:
            case EnemyFuncAssignItemTypeEnum.Cos:
            case EnemyFuncAssignItemTypeEnum.Tan:
            case EnemyFuncAssignItemTypeEnum.Asin:
            case EnemyFuncAssignItemTypeEnum.Acos:
            case EnemyFuncAssignItemTypeEnum.Atan:
                return new EnemyFuncOptionTypeEnum[] { EnemyFuncOptionTypeEnum.SetValue, EnemyFuncOptionTypeEnum.Value };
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
        // Runs after loading, while subType still holds the saved index cast to the enum; a saved
        // 3 becomes Cos. It must run once per loaded item, since a second call reads the converted
        // value as an index again, and an index of 8 or more throws.
        subType = saveType[(int)subType];
    }

    /// <summary>
    /// セーブ時のサブタイプへ変換
    /// </summary>
    /// <returns></returns>
    public override ushort GetSubTypeSave()
    {
        // Inverse of ConvertSubTypeFromSave: Tan gives 4. A subtype absent from the list makes
        // IndexOf return -1, which the cast turns into 65535.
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
    /// 変数設定の説明文を取得
    /// </summary>
    /// <returns></returns>
    public override string GetName()
    {
        // Builds the editor label from the raw option strings without any Lua resolution; for Calc
        // with options a, b, + and 3 the label is a=b+3.
        switch (subType)
        {
            case EnemyFuncAssignItemTypeEnum.Assign      : return optionData[0] + "=" + optionData[1];
            case EnemyFuncAssignItemTypeEnum.Calc        : return optionData[0] + "=" + optionData[1] + optionData[2] + optionData[3];
            case EnemyFuncAssignItemTypeEnum.Sin         : return optionData[0] + "=sin(" + optionData[1] + ")";
            case EnemyFuncAssignItemTypeEnum.Cos         : return optionData[0] + "=cos(" + optionData[1] + ")";
            case EnemyFuncAssignItemTypeEnum.Tan         : return optionData[0] + "=tan(" + optionData[1] + ")";
            case EnemyFuncAssignItemTypeEnum.Asin        : return optionData[0] + "=asin(" + optionData[1] + ")";
            case EnemyFuncAssignItemTypeEnum.Acos        : return optionData[0] + "=acos(" + optionData[1] + ")";
            case EnemyFuncAssignItemTypeEnum.Atan        : return optionData[0] + "=atan(" + optionData[1] + ")";
        }
        return string.Empty;
    }

    /// <summary>
    /// Lua変換時の記述
    /// </summary>
    /// <param name="aEnemy"></param>
    /// <returns></returns>
    public override string GetLua(EnemyData aEnemy)
    {
        switch (subType)
        {
            case EnemyFuncAssignItemTypeEnum.Assign:
                // Both sides go through GetValueLua, so an enemy variable or a known value name
                // becomes its Lua expression, while any other text, such as a literal number, is
                // emitted as written.
                return EnemyFuncOption.GetValueLua(aEnemy, optionData[0]) + " = " + EnemyFuncOption.GetValueLua(aEnemy, optionData[1]);
            case EnemyFuncAssignItemTypeEnum.Calc:
                // The operator in optionData[2] is inserted as stored between spaces; operands
                // resolving to p, q and r with operator * give p = q * r.
                return EnemyFuncOption.GetValueLua(aEnemy, optionData[0]) + " = " + EnemyFuncOption.GetValueLua(aEnemy, optionData[1]) + " " + optionData[2] + " " + EnemyFuncOption.GetValueLua(aEnemy, optionData[3]);
            case EnemyFuncAssignItemTypeEnum.Sin:
                // The trigonometric cases differ only in the capitalised function name wrapped
                // around the one resolved argument, for example y = Sin(t).
                return EnemyFuncOption.GetValueLua(aEnemy, optionData[0]) + " = Sin(" + EnemyFuncOption.GetValueLua(aEnemy, optionData[1]) + ")";
            case EnemyFuncAssignItemTypeEnum.Cos:
                return EnemyFuncOption.GetValueLua(aEnemy, optionData[0]) + " = Cos(" + EnemyFuncOption.GetValueLua(aEnemy, optionData[1]) + ")";
            case EnemyFuncAssignItemTypeEnum.Tan:
                return EnemyFuncOption.GetValueLua(aEnemy, optionData[0]) + " = Tan(" + EnemyFuncOption.GetValueLua(aEnemy, optionData[1]) + ")";
            case EnemyFuncAssignItemTypeEnum.Asin:
                return EnemyFuncOption.GetValueLua(aEnemy, optionData[0]) + " = Asin(" + EnemyFuncOption.GetValueLua(aEnemy, optionData[1]) + ")";
            case EnemyFuncAssignItemTypeEnum.Acos:
                return EnemyFuncOption.GetValueLua(aEnemy, optionData[0]) + " = Acos(" + EnemyFuncOption.GetValueLua(aEnemy, optionData[1]) + ")";
            case EnemyFuncAssignItemTypeEnum.Atan:
                return EnemyFuncOption.GetValueLua(aEnemy, optionData[0]) + " = Atan(" + EnemyFuncOption.GetValueLua(aEnemy, optionData[1]) + ")";
        }
        return string.Empty;
    }
}
