/*
 * Translates the option choices of enemy script items between three forms: display names shown in
 * editor lists, compact indices written to save data, and fragments of generated Lua. Three static
 * lists, built once by the static constructor, fix the save numbering for value, relation and
 * arithmetic choices, and GetOptTypeSave and GetStringSave convert through them in both
 * directions. GetValueLua and GetRelationLua map a stored display name back to Lua by matching it
 * against the name functions. The instance part fills combo box lists and needs SetEnemy called
 * first, since it reads the enemy's data list.
 */
using System.Collections.Generic;

/// <summary>
/// EnemyFuncの選択項目で使用するEnum、Listなどを定義しているクラス
/// </summary>
public class EnemyFuncOption
{
    /// <summary>
    /// The index of each entry is its saved number, so the order must stay stable; the value list
    /// has six entries and leaves out the plain numeric value, which therefore has no save index.
    /// </summary>
    static List<EnemyFuncValueEnum> valueSaveType;         //値のタイプセーブデータ変換用
    static List<EnemyFuncIfRelationEnum> relateSaveType;   //判定方法のタイプセーブデータ変換用
    static List<EnemyFuncCalcEnum> calcSaveType;           //四則演算のタイプセーブデータ変換用
    /// <summary>
    /// Set through SetEnemy and read by SetTypeComboBox; it stays null until SetEnemy is called.
    /// </summary>
    EnemyData enemy;

    static EnemyFuncOption()
    {
        List<EnemyFuncValueEnum> tValue = new List<EnemyFuncValueEnum>();
        tValue.Add(EnemyFuncValueEnum.PlayerX);
        tValue.Add(EnemyFuncValueEnum.PlayerY);
        tValue.Add(EnemyFuncValueEnum.EnemyX);
        tValue.Add(EnemyFuncValueEnum.EnemyY);
        tValue.Add(EnemyFuncValueEnum.EnemyStartX);
        tValue.Add(EnemyFuncValueEnum.EnemyStartY);
        valueSaveType = tValue;

        List<EnemyFuncIfRelationEnum> tRelate = new List<EnemyFuncIfRelationEnum>();
        tRelate.Add(EnemyFuncIfRelationEnum.Equal);
        tRelate.Add(EnemyFuncIfRelationEnum.NotEqual);
        tRelate.Add(EnemyFuncIfRelationEnum.Less);
        tRelate.Add(EnemyFuncIfRelationEnum.Greater);
        tRelate.Add(EnemyFuncIfRelationEnum.LessEqual);
        tRelate.Add(EnemyFuncIfRelationEnum.GreaterEqual);
        relateSaveType = tRelate;

        List<EnemyFuncCalcEnum> tCalc = new List<EnemyFuncCalcEnum>();
        tCalc.Add(EnemyFuncCalcEnum.Plus);
        tCalc.Add(EnemyFuncCalcEnum.Minus);
        tCalc.Add(EnemyFuncCalcEnum.Multi);
        tCalc.Add(EnemyFuncCalcEnum.Divide);
        tCalc.Add(EnemyFuncCalcEnum.Pow);
        tCalc.Add(EnemyFuncCalcEnum.Mod);
        calcSaveType = tCalc;
    }

    /// <summary>
    /// 指定の値タイプ名を表示するための名前を取得
    /// </summary>
    /// <param name="aType"></param>
    /// <returns></returns>
    public static string GetValueName(EnemyFuncValueEnum aType)
    {
        switch (aType)
        {
            case EnemyFuncValueEnum.PlayerX         :   return "プレイヤー横位置";
            case EnemyFuncValueEnum.PlayerY         :   return "プレイヤー縦位置";
            case EnemyFuncValueEnum.EnemyX          :   return "敵横位置";
            case EnemyFuncValueEnum.EnemyY          :   return "敵縦位置";
            case EnemyFuncValueEnum.EnemyStartX     :   return "敵横初期位置";
            case EnemyFuncValueEnum.EnemyStartY     :   return "敵縦初期位置";
            // The numeric entry has a display name but no Lua mapping, so GetValueLua returns this
            // name unchanged.
            case EnemyFuncValueEnum.Value           :   return "数値";
        }
        return string.Empty;
    }

    /// <summary>
    /// 指定の値タイプのLua記述を取得
    /// </summary>
    /// <param name="aType"></param>
    /// <returns></returns>
    public static string GetValueLua(EnemyData aEnemy, string aType)
    {
        //変数設定されているもの変換
        string tStr = aEnemy.GetVar(aType);
        // A non-empty result from the enemy's variable lookup wins over the built-in value names
        // below.
        if (tStr != string.Empty)
            return tStr;

        //タイプに添って変換
        for (int i = 0; i < 7; i++)
        {
            // Stored options hold display names, not enum values, so the enum is recovered by
            // trying each of 0 through 6 and comparing names.
            if (GetValueName((EnemyFuncValueEnum)i) == aType)
            {
                switch ((EnemyFuncValueEnum)i)
                {
                    case EnemyFuncValueEnum.PlayerX:
                        return "GetPlayerPosition().x";
                    case EnemyFuncValueEnum.PlayerY:
                        return "GetPlayerPosition().y";
                    case EnemyFuncValueEnum.EnemyX:
                        return "GetPosition().x";
                    case EnemyFuncValueEnum.EnemyY:
                        return "GetPosition().y";
                    case EnemyFuncValueEnum.EnemyStartX:
                        return "GetStartPosition().x";
                    case EnemyFuncValueEnum.EnemyStartY:
                        return "GetStartPosition().y";
                }
            }
        }
        // With no match the string is used verbatim, so literal numbers entered as options reach
        // the Lua code as written.
        return aType;
    }

    /// <summary>
    /// 指定の判定タイプ名を表示するための名前を取得
    /// </summary>
    /// <param name="aType"></param>
    /// <returns></returns>
	public static string GetRelationName(EnemyFuncIfRelationEnum aType)
    {
        switch (aType)
        {
            case EnemyFuncIfRelationEnum.Equal             :   return "と等しい"; 
            case EnemyFuncIfRelationEnum.NotEqual          :   return "と異なる";
            case EnemyFuncIfRelationEnum.Less              :   return "より小さい";
            case EnemyFuncIfRelationEnum.Greater           :   return "より大きい";
            case EnemyFuncIfRelationEnum.LessEqual         :   return "以下";
            case EnemyFuncIfRelationEnum.GreaterEqual      :   return "以上";
        }
        return string.Empty;
    }

    /// <summary>
    /// 指定の判定タイプのLua記述を取得
    /// </summary>
    /// <param name="aType"></param>
    /// <returns></returns>
    public static string GetRelationLua(string aType)
    {
        // Uses the same name matching as GetValueLua over six relations; an unknown name returns
        // string.Empty.
        for (int i = 0; i < 6; i++)
        {
            if (GetRelationName((EnemyFuncIfRelationEnum)i) == aType)
            {
                switch ((EnemyFuncIfRelationEnum)i)
                {
                    case EnemyFuncIfRelationEnum.Equal             :   return "==";
                    // Lua writes inequality as ~= rather than !=.
                    case EnemyFuncIfRelationEnum.NotEqual          :   return "~=";
                    case EnemyFuncIfRelationEnum.Less              :   return "<";
                    case EnemyFuncIfRelationEnum.Greater           :   return ">";
                    case EnemyFuncIfRelationEnum.LessEqual         :   return "<=";
                    case EnemyFuncIfRelationEnum.GreaterEqual      :   return ">=";
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 指定の四則演算のタイプ名を表示するための名前を取得
    /// </summary>
    /// <param name="aType"></param>
    /// <returns></returns>
    public static string GetCalcName(EnemyFuncCalcEnum aType)
    {
        switch (aType)
        {
            // These symbols serve as the editor label and also, inserted unchanged by the
            // assignment item's Calc case, as the Lua operator, so ^ means power and % remainder
            // in the generated code.
            case EnemyFuncCalcEnum.Plus     : return "+";
            case EnemyFuncCalcEnum.Minus    : return "-";
            case EnemyFuncCalcEnum.Multi    : return "*";
            case EnemyFuncCalcEnum.Divide   : return "/";
            case EnemyFuncCalcEnum.Pow      : return "^";
            case EnemyFuncCalcEnum.Mod      : return "%";
        }
        return string.Empty;
    }

    /// <summary>
    /// 指定のオプションEnumの名前からセーブデータ用の値を取得
    /// </summary>
    /// <param name="aType">オプションタイプ</param>
    /// <param name="aString">オプションタイプの名前</param>
    /// <returns></returns>
    public static ushort GetOptTypeSave(EnemyFuncOptionTypeEnum aType, string aString)
    {
        // Returns the position of the list entry whose display name equals aString; for example,
        // the Less relation name gives 2.
        switch (aType)
        {
            case EnemyFuncOptionTypeEnum.Value:
                for (int i = 0; i < valueSaveType.Count; i++)
                    if (EnemyFuncOption.GetValueName(valueSaveType[i]) == aString)
                        return (ushort)i;
                break;
            case EnemyFuncOptionTypeEnum.Relation:
                for (int i = 0; i < relateSaveType.Count; i++)
                    if (GetRelationName(relateSaveType[i]) == aString)
                        return (ushort)i;
                break;
            case EnemyFuncOptionTypeEnum.Calc:
                for (int i = 0; i < calcSaveType.Count; i++)
                    if (GetCalcName(calcSaveType[i]) == aString)
                        return (ushort)i;
                break;
        }
        // 65535 comes back when nothing matches, including option types other than Value, Relation
        // and Calc, and value strings that are variable names or numbers.
        return 65535;
    }

    /// <summary>
    /// セーブ用の値からオプションもととなる文字列を取得
    /// </summary>
    /// <param name="aType">オプションタイプ</param>
    /// <param name="aSubType">取得したいIndex</param>
    /// <returns></returns>
    public static string GetStringSave(EnemyFuncOptionTypeEnum aType, int aSubType)
    {
        switch (aType)
        {
            // aSubType must be a valid index into the matching list; 65535 or any other
            // out-of-range index throws rather than returning an empty string.
            case EnemyFuncOptionTypeEnum.Value   : return GetValueName(valueSaveType[aSubType]);
            case EnemyFuncOptionTypeEnum.Relation: return GetRelationName(relateSaveType[aSubType]);
            case EnemyFuncOptionTypeEnum.Calc    : return GetCalcName(calcSaveType[aSubType]);
        }
        return string.Empty;
    }

    /// <summary>
    /// 指定のリストType名を取得
    /// </summary>
    /// <param name="aType"></param>
    /// <returns></returns>
    public List<string> SetTypeComboBox(EnemyFuncOptionTypeEnum aType)
    {
        // This is fetched for every option type, so enemy must already be set even when the list
        // goes unused.
        List<string> tList = enemy.GetDataList();

        List<string> tName = new List<string>();
        switch (aType)
        {
            case EnemyFuncOptionTypeEnum.ControlType:
                // The loop bounds are hand-written enum counts; values whose name function returns
                // string.Empty are skipped, so the list holds only named subtypes in enum order.
                for (int i = 0; i < 5; i++)
                {
                    string tS = EnemyFuncControlItem.GetTypeNameStatic((EnemyFuncControlItemTypeEnum)i);
                    if (tS != string.Empty)
                        tName.Add(tS);
                }
                break;
            case EnemyFuncOptionTypeEnum.ProcType:
                for (int i = 0; i < 13; i++)
                {
                    string tS = EnemyFuncProcItem.GetTypeNameStatic((EnemyFuncProcItemTypeEnum)i);
                    if (tS != string.Empty)
                        tName.Add(tS);
                }
                break;
            case EnemyFuncOptionTypeEnum.AssignType:
                for (int i = 0; i < 8; i++)
                {
                    string tS = EnemyFuncAssignItem.GetTypeNameStatic((EnemyFuncAssignItemTypeEnum)i);
                    if (tS != string.Empty)
                        tName.Add(tS);
                }
                break;
            case EnemyFuncOptionTypeEnum.Value:
                // Enemy data entries come first, followed by the built-in value names, so a
                // choice's position in this list differs from its enum value.
                tName.AddRange(tList);
                for (int i = 0; i < 7; i++)
                {
                    string tS = EnemyFuncOption.GetValueName((EnemyFuncValueEnum)i);
                    if (tS != string.Empty)
                        tName.Add(tS);
                }
                break;
            case EnemyFuncOptionTypeEnum.SetValue:
                // A target variable can only be one of the enemy's data entries, never a built-in
                // value.
                tName.AddRange(tList);
                break;
            case EnemyFuncOptionTypeEnum.Relation:
                for (int i = 0; i < 6; i++)
                {
                    string tS = EnemyFuncOption.GetRelationName((EnemyFuncIfRelationEnum)i);
                    if (tS != string.Empty)
                        tName.Add(tS);
                }
                break;
            case EnemyFuncOptionTypeEnum.Calc:
                for (int i = 0; i < 6; i++)
                {
                    string tS = EnemyFuncOption.GetCalcName((EnemyFuncCalcEnum)i);
                    if (tS != string.Empty)
                        tName.Add(tS);
                }
                break;
        }
        return tName;
    }

    /// <summary>
    /// データ保存用の敵情報を設定
    /// </summary>
    /// <param name="aEnemy"></param>
    public void SetEnemy(EnemyData aEnemy)
    {
        enemy = aEnemy;
    }
}
