using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Edit panel of one function step: its kind and option values are picked from lists, and OK
/// puts a new step before the closing step or gives an edited step its new values.
/// </summary>
public class MapeditEnemyFuncEditManager : MonoBehaviour {

	private MapeditEnemyFuncFlowManager flowManager;	// フロー管理.
	private GameObject values;		// 値ボタンの親.
	private GameObject itemPrefab;	// ボタンのプレハブ.

	private EnemyFunc func;			// 関数.
	private EnemyFuncItem item;		// 編集中の要素（新規はnull）.
	private EnemyFuncOptionTypeEnum optionType;	// 要素の種類.
	private int subType;			// 選択中のサブタイプ.
	private string[] options;		// 選択中のオプション値.

	/* @brief 編集を開く.
	 * @param aFunc 関数.
	 * @param aItem 編集する要素、新規ならnull.
	 * @param aType 種類.
	 */
	public void OpenEdit ( EnemyFunc aFunc, EnemyFuncItem aItem, EnemyFuncOptionTypeEnum aType ) {
		flowManager = transform.parent.FindChild("FuncFlow").GetComponent<MapeditEnemyFuncFlowManager>();
		values = transform.FindChild("Values").gameObject;
		itemPrefab = (GameObject)Resources.Load("Prefabs/mapedit/FuncItemBase");
		gameObject.SetActive(true);

		func = aFunc;
		item = aItem;
		optionType = aType;
		if ( aItem == null ) {
			SetSubType(0);
		} else {
			subType = aItem.GetSubType();
			options = aItem.optionData == null ? null : (string[])aItem.optionData.Clone();
		}
		ShowValues();
	}

	/* @brief 値の選択.
	 * @param aOption オプション番号、-1は種類.
	 * @param aIndex 選択肢の番号.
	 * @param aText 選択された値.
	 */
	public void SetValue ( int aOption, int aIndex, string aText ) {
		if ( aOption < 0 ) {
			// The kind lists every subtype in enum order, so the index is the subtype.
			SetSubType(aIndex);
		} else {
			options[aOption] = aText;
		}
		ShowValues();
	}

	/* @brief サブタイプを変えてオプションを初期値に.
	 */
	void SetSubType ( int aSubType ) {
		subType = aSubType;
		EnemyFuncOptionTypeEnum[] optType = GetOptionType();
		options = null;
		if ( optType != null ) {
			options = new string[optType.Length];
			for ( int i = 0 ; i < optType.Length ; i++ ) {
				options[i] = func.GetOptionList(optType[i])[0];
			}
		}
	}

	/* @brief 選択中のサブタイプのオプションの種類.
	 */
	EnemyFuncOptionTypeEnum[] GetOptionType () {
		return EnemyFuncItem.CreateFuncItem(optionType, subType, null).GetOptionType();
	}

	/* @brief 種類とオプションのボタンを作り直す.
	 */
	void ShowValues () {
		foreach ( Transform child in values.transform ) {
			Destroy(child.gameObject);
		}
		foreach ( Transform child in transform.FindChild("List") ) {
			Destroy(child.gameObject);
		}
		CreateValue(-1, func.GetOptionList(optionType)[subType], optionType);

		EnemyFuncOptionTypeEnum[] optType = GetOptionType();
		string[] optName = null;
		switch ( optionType ) {
		case EnemyFuncOptionTypeEnum.ProcType:
			optName = EnemyFuncProcItem.GetOptionName((EnemyFuncProcItemTypeEnum)subType);
			break;
		case EnemyFuncOptionTypeEnum.AssignType:
			optName = EnemyFuncAssignItem.GetOptionName((EnemyFuncAssignItemTypeEnum)subType);
			break;
		}
		for ( int i = 0 ; optType != null && i < optType.Length ; i++ ) {
			CreateValue(i, (optName != null && i < optName.Length ? optName[i] + ":" : string.Empty) + options[i], optType[i]);
		}
	}

	/* @brief 値ボタン生成.
	 */
	void CreateValue ( int aOption, string aText, EnemyFuncOptionTypeEnum aType ) {
		GameObject wNew = Instantiate(itemPrefab);
		GameObject wButton = wNew.transform.FindChild("Button").gameObject;
		wButton.transform.FindChild("Text").GetComponent<Text>().text = aText;
		MapeditEnemyFuncEditValueButton wValue = wButton.AddComponent<MapeditEnemyFuncEditValueButton>();
		wValue.Manager = this;
		wValue.Option = aOption;
		wValue.Choices = func.GetOptionList(aType);
		wNew.transform.FindChild("DelButton").gameObject.SetActive(false);
		wNew.transform.SetParent(values.transform);
		wNew.transform.localScale = Vector3.one;
	}

	/* @brief OK.
	 */
	public void CloseOk () {
		if ( item == null ) {
			if ( !func.IsItemMax() ) {
				List<EnemyFuncItem> added = new List<EnemyFuncItem>();
				EnemyFuncItem newItem = EnemyFuncItem.CreateFuncItem(optionType, subType, options);
				func.item.Insert(func.item.Count - 1, newItem);
				added.Add(newItem);
				// A control step is closed by its own Base step, joined to it through pair.
				if ( newItem.type == EnemyFuncItemTypeEnum.Control ) {
					EnemyFuncItem endItem = EnemyFuncItem.CreateFuncItem(EnemyFuncItemTypeEnum.Base, (int)EnemyFuncBaseItemTypeEnum.ControlEnd);
					newItem.pair = endItem;
					endItem.pair = newItem;
					func.item.Insert(func.item.Count - 1, endItem);
					added.Add(endItem);
				}
				flowManager.AddEditItem(added);
			}
		} else {
			if ( item is EnemyFuncControlItem ) ((EnemyFuncControlItem)item).subType = (EnemyFuncControlItemTypeEnum)subType;
			if ( item is EnemyFuncProcItem ) ((EnemyFuncProcItem)item).subType = (EnemyFuncProcItemTypeEnum)subType;
			if ( item is EnemyFuncAssignItem ) ((EnemyFuncAssignItem)item).subType = (EnemyFuncAssignItemTypeEnum)subType;
			item.optionData = options;
			item.obj.transform.FindChild("Text").GetComponent<Text>().text = item.GetName();
		}
		Close();
	}

	/* @brief キャンセル.
	 */
	public void CloseCancel () {
		Close();
	}

	void Close () {
		flowManager.CloseEdit();
		gameObject.SetActive(false);
	}
}
