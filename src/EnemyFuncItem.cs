using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// EnemyFuncの基底クラス
/// </summary>
public abstract class EnemyFuncItem
{
    /// <summary>
    /// 基本データタイプ
    /// </summary>
    public EnemyFuncItemTypeEnum type;
    /// <summary>
    /// エディタですることはないけど残しておく
    /// </summary>
    public GameObject obj;
    /// <summary>
    /// 今のところエディタですることはないけど残しておく
    /// </summary>
    public RectTransform rect;
    /// <summary>
    /// 今のところエディタですることはないけど残しておく
    /// </summary>
    public Button button;
    /// <summary>
    /// インデント数
    /// </summary>
    public int indent;
    /// <summary>
    /// 繰り返し／条件の終端、始端、エラーの場合は何もしない
    /// </summary>
    public EnemyFuncItem pair;
    /// <summary>
    /// オプション値保持変数
    /// </summary>
    public string[] optionData;
    /// <summary>
    /// 他クラスからサブタイプ取得
    /// </summary>
    /// <returns></returns>
    public abstract int GetSubType();
    /// <summary>
    /// セーブデータから読み込んだ時にデータを読み替え
    /// </summary>
    public abstract void ConvertSubTypeFromSave();
    /// <summary>
    /// セーブ時のサブタイプへ変換
    /// </summary>
    public abstract ushort GetSubTypeSave();
    /// <summary>
    /// オプションの種類を取得
    /// </summary>
    /// <returns></returns>
    public abstract EnemyFuncOptionTypeEnum[] GetOptionType();
    /// <summary>
    /// Func名を取得
    /// </summary>
    public abstract string GetTypeName();
    /// <summary>
    /// Funcの説明文を取得
    /// </summary>
    /// <returns></returns>
    public abstract string GetName();
    /// <summary>
    /// Lua変換時の記述
    /// </summary>
    /// <returns></returns>
    public abstract string GetLua(EnemyData aEnemy);

    /// <summary>
    /// 指定のオプションEnumからEnemyFuncを生成
    /// </summary>
    /// <param name="aType"></param>
    /// <param name="aSubType"></param>
    /// <returns></returns>
    public static EnemyFuncItem CreateFuncItem(EnemyFuncOptionTypeEnum aType, int aSubType, string[] aOpt)
    {
        switch (aType)
        {
            // Maps a combo box category to the item kind; any other option type gives null.
            case EnemyFuncOptionTypeEnum.ControlType    :    return CreateFuncItem(EnemyFuncItemTypeEnum.Control, aSubType, aOpt);
            case EnemyFuncOptionTypeEnum.ProcType       :    return CreateFuncItem(EnemyFuncItemTypeEnum.Proc   , aSubType, aOpt);
            case EnemyFuncOptionTypeEnum.AssignType     :    return CreateFuncItem(EnemyFuncItemTypeEnum.Assign , aSubType, aOpt);
        }
        return null;
    }

    /// <summary>
    /// 指定のItemEnumからEnemyFuncを生成
    /// </summary>
    /// <param name="aType"></param>
    /// <param name="aSubType"></param>
    /// <returns></returns>
    public static EnemyFuncItem CreateFuncItem(EnemyFuncItemTypeEnum aType, int aSubType, string[] aOpt = null)
    {
        switch (aType)
        {
            // aSubType is cast without a range check; an out-of-range number still creates an
            // item, whose name and script come out empty.
            case EnemyFuncItemTypeEnum.Base:    return new EnemyFuncBaseItem   ((EnemyFuncBaseItemTypeEnum   )aSubType, aOpt);
            case EnemyFuncItemTypeEnum.Control: return new EnemyFuncControlItem((EnemyFuncControlItemTypeEnum)aSubType, aOpt);
            case EnemyFuncItemTypeEnum.Proc   : return new EnemyFuncProcItem   ((EnemyFuncProcItemTypeEnum   )aSubType, aOpt);
            case EnemyFuncItemTypeEnum.Assign : return new EnemyFuncAssignItem ((EnemyFuncAssignItemTypeEnum )aSubType, aOpt);
        }
        return null;
    }

    /// <summary>
    /// 指定のItemEnumからオプションEnumを取得
    /// </summary>
    /// <param name="aType"></param>
    /// <returns></returns>
    public static EnemyFuncOptionTypeEnum ConvertToOptionType(EnemyFuncItemTypeEnum aType)
    {
        switch (aType)
        {
            case EnemyFuncItemTypeEnum.Control  :   return EnemyFuncOptionTypeEnum.ControlType;
            case EnemyFuncItemTypeEnum.Proc     :   return EnemyFuncOptionTypeEnum.ProcType;
            case EnemyFuncItemTypeEnum.Assign   :   return EnemyFuncOptionTypeEnum.AssignType;
        }
        // Base and unknown types fall back to ControlType, since there is no Base option category.
        return EnemyFuncOptionTypeEnum.ControlType;
    }

    /// <summary>
    /// UnityObjを消滅
    /// </summary>
    public void Destroy()
    {
        // Needs obj to be set; Unity's Object.Destroy defers removal to the end of the frame.
        Object.Destroy(obj);
    }

    /// <summary>
    /// 指定座標がボタン内かどうか調べる
    /// </summary>
    /// <param name="aPos"></param>
    /// <param name="aX"></param>
    /// <param name="aY"></param>
    /// <returns></returns>
    public bool IsContains(Vector3 aPos, float aX, float aY)
    {
        // Treats aX, aY as the rectangle centre; the edges count as inside. rect must be assigned
        // first.
        if (aX - rect.sizeDelta.x / 2 <= aPos.x && aX + rect.sizeDelta.x / 2 >= aPos.x &&
            aY - rect.sizeDelta.y / 2 <= aPos.y && aY + rect.sizeDelta.y / 2 >= aPos.y)
            return true;
        return false;
    }
}
