/*
 * Shows an enemy function's steps as a column of buttons inside a view object. The mouse can pan
 * that view, drag steps to new places, drag them out to delete them, and click them to open an
 * edit panel. SetFuncData builds one button per step and indents each step by how many Control
 * steps are open above it. ShowAllItem recomputes that layout from func.item after every change.
 * Update runs on the press flags: a press either starts panning or selects a step, and dragging a
 * selected step reorders func.item through MoveEditItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class MapeditEnemyFuncFlowManager : MonoBehaviour {

	// Constants
	private const float INDENT = 30;		// インデント幅.
	/// <summary>
	/// Negative, so each later row sits lower: row i is placed at y = i * INTERVAL, which puts i =
	/// 3 at -150.
	/// </summary>
	private const float INTERVAL = -50;	// Y間隔.
	
	private const float WIDTH = 350;	// 枠サイズ横.
	private const float HEIGHT = 45;	// 枠サイズ縦.
	
	// Data
	private MapeditCamera camManager;	// カメラ管理.
	private MapeditEnemyFuncEditManager editManager;	// 編集管理.
	
	private GameObject view;			// 表示用オブジェクト.
	
	private GameObject procPrefab;	// 処理プレハブ.
	
	private EnemyFunc func;			// 関数.
	
	/// <summary>
	/// Set while the edit panel is open; Update ignores all input until CloseEdit clears it.
	/// </summary>
	private bool cantEdit;			// 編集不可フラグ.
	private bool moveMouse, editMouse;	// マウス移動フラグ.
	/// <summary>
	/// Stays true while a press lasts, so a press is acted on only in its first frame; Update
	/// clears it once the mouse is up.
	/// </summary>
	private bool pulse;	// 内部状態を保持.
	private Vector3 prevMousePos, nextMousePos;	// 移動開始時点のマウス座標.
	
	private EnemyFuncItem selItem;	// 選択された要素.
	private EnemyFuncItem editItem;	// 編集中の要素.
	private EnemyFuncOptionTypeEnum editItemType;	// 編集中の要素の種類.

	/* @brief 呼出.
	 */
	void Start () {
		Init();
	}
	
	/* @brief 初期化.
	 */
	void Init () {
		camManager = Camera.main.gameObject.GetComponent<MapeditCamera>();
		// Needs a sibling named "EditPanel" under the same parent.
		editManager = transform.parent.FindChild("EditPanel").gameObject.GetComponent<MapeditEnemyFuncEditManager>();
		
		view = transform.FindChild("FlowView").gameObject;
		
		procPrefab = (GameObject)Resources.Load("Prefabs/mapedit/ProcessBase");
		// Init runs again from SetFuncData, so loading a function also resets the pan offset and
		// every press flag.
		view.transform.localPosition = new Vector3(INDENT, 0);
		
		cantEdit = false;
		moveMouse = editMouse = false;
		pulse = false;
	}
	
	/* @brief 更新.
	 */
	void Update () {
		if ( !cantEdit ) {
			// 移動中.
			if ( moveMouse ) {
				if ( InputLib.GetMouseDown() ) {
					// Pans by the movement since the last frame, turned from pixels into camera
					// units: with a camera Width of 20 on a 1000-pixel-wide screen, a 50-pixel
					// move shifts the view by 1.
					prevMousePos = nextMousePos;
					nextMousePos = InputLib.GetMousePos();
					view.transform.Translate(
						(nextMousePos.x - prevMousePos.x) * camManager.Width / Screen.width,
						(nextMousePos.y - prevMousePos.y) * camManager.Height / Screen.height, 0
					);
				} else {
					moveMouse = false;
				}
			// 変更中.
			} else if ( editMouse ) {
				if ( InputLib.GetMouseDown() ) {
					prevMousePos = nextMousePos;
					nextMousePos = InputLib.GetMousePos();
					if ( editItem != null ) {
						editItem.obj.transform.Translate(
							(nextMousePos.x - prevMousePos.x) * camManager.Width / Screen.width,
							(nextMousePos.y - prevMousePos.y) * camManager.Height / Screen.height, 0
						);
						MoveEditItem();
					} else if (selItem != null && selItem != CheckEditItem() ) {
						editItem = selItem;
						// Places the step under the pointer in view-local coordinates, using the
						// same mapping as CheckEditItem.
						editItem.obj.transform.localPosition = (new Vector3((InputLib.GetMousePos().x - Screen.width/2f) * camManager.Width / Screen.width, (InputLib.GetMousePos().y - Screen.height/2f) * camManager.Height / Screen.height)) / view.transform.lossyScale.x
						                                         - view.transform.localPosition;
						// Disabled while dragged, so releasing over it is not taken as a click.
						editItem.button.enabled = false;
						selItem = null;
					}
				} else {
					if ( editItem != null ) {
						// A step dragged out of func.item is destroyed together with its paired
						// step, so a Control and its closing step go together.
						if ( !func.item.Contains(editItem) ) {
							editItem.Destroy();
							if ( editItem.pair != null ) {
								editItem.pair.Destroy();
								func.item.Remove(editItem.pair);
							}
						} else {
							editItem.button.enabled = true;
						}
					}
					editItem = null;
					ShowAllItem();
					editMouse = false;
				}
			} else if ( InputLib.GetMouseDown() ) {
				if ( !pulse ) {
					pulse = true;
					selItem = CheckEditItem();
					if ( selItem != null ) {
						editMouse = true;
					} else {
						// Presses in the bottom seventh of the screen start no pan.
						if ( InputLib.GetMousePos().y >= Screen.height / 7f ) {
							prevMousePos = nextMousePos = InputLib.GetMousePos();
							moveMouse = true;
						}
					}
				} else {
					
				}
			} else {
				pulse = false;
			}
		}
	}
	
	/* @brief 関数情報の登録.
	 */
	public void SetFuncData ( EnemyFunc aFunc ) {
		Init();
		
		foreach ( Transform child in view.transform ) {
			Destroy(child.gameObject);
		}
		
		func = aFunc;
		int indent = 0;
		Stack<EnemyFuncItem> open = new Stack<EnemyFuncItem>();	// 閉じていない条件.
		for ( int i = 0 ; i < aFunc.item.Count ; i++ ) {
			// A closing Base step moves out one level before it is placed, and a Control indents only
			// what follows it.
			if ( aFunc.item[i].type == EnemyFuncItemTypeEnum.Base && aFunc.item[i].GetSubType() == (int)EnemyFuncBaseItemTypeEnum.ControlEnd ) {
				indent--;
				// Steps loaded from a file come without pairs: a closing step is joined to the
				// control step it closes.
				if ( open.Count > 0 ) {
					aFunc.item[i].pair = open.Pop();
					aFunc.item[i].pair.pair = aFunc.item[i];
				}
			}
			// Steps [first, Control, X, ControlEnd, last] get indents 0, 0, 1, 0, 0, so X at index
			// 2 is drawn at (30, -100).
			aFunc.item[i].indent = indent;
			
			CreateItem(aFunc.item[i]);
			ShowItem(aFunc.item[i].obj, aFunc.item[i].indent, i);
			
			if ( aFunc.item[i].type == EnemyFuncItemTypeEnum.Control ) {
				indent++;
				open.Push(aFunc.item[i]);
			}
		}
	}
	
	/* @brief 要素生成.
	 */
	void CreateItem ( EnemyFuncItem aProc ) {
		GameObject newProc = Instantiate(procPrefab);
		
		newProc.transform.SetParent(view.transform);	// 親設定.
		newProc.transform.localScale = Vector3.one;		// スケール初期化.
		
		Text textObj = newProc.transform.FindChild("Text").gameObject.GetComponent<Text>();
		textObj.text = aProc.GetName();
		
		aProc.obj = newProc;
		aProc.rect = newProc.GetComponent<RectTransform>();
		aProc.button = newProc.GetComponent<Button>();
		// Every button calls the same handler; the clicked step is known only through selItem,
		// which Update sets.
		aProc.button.onClick.AddListener(OnClickFuncItem);
	}
	
	/* @brief 表示更新.
	 */
	void ShowAllItem () {
		int indent = 0;
		for ( int i = 0 ; i < func.item.Count ; i++ ) {
			if ( func.item[i].type == EnemyFuncItemTypeEnum.Base && func.item[i].GetSubType() == (int)EnemyFuncBaseItemTypeEnum.ControlEnd )
				indent--;
			func.item[i].indent = indent;
			
			// The dragged step is skipped so it stays under the pointer instead of jumping back to
			// its slot.
			if ( func.item[i] != editItem ) {
				ShowItem(func.item[i].obj, indent, i);
			}
			
			if ( func.item[i].type == EnemyFuncItemTypeEnum.Control )
				indent++;
		}
	}
	
	/* @brief 要素表示.
	 * @param aItem 設定対象.
	 * @param aIndex 要素番号.
	 */
	void ShowItem ( GameObject aItem, int aIndent, int aIndex ) {
		aItem.transform.localPosition = new Vector3(INDENT * aIndent, INTERVAL * aIndex);
	}
	
	/* @brief 該当要素あるか調べる.
	 * @return 変更対象要素.
	 */
	EnemyFuncItem CheckEditItem () {
		// Maps the pointer to view-local units: its offset from the screen centre, scaled to
		// camera size, divided by the view's scale, minus the pan offset.
		Vector3 mousePos = new Vector3((InputLib.GetMousePos().x - Screen.width/2f) * camManager.Width / Screen.width, (InputLib.GetMousePos().y - Screen.height/2f) * camManager.Height / Screen.height) / view.transform.lossyScale.x
							- view.transform.localPosition;
		// Starts at 1 and stops before the last index, so the first and last steps can never be
		// picked up.
		for ( int i = 1 ; i < func.item.Count-1 ; i++ ) {
			if ( func.item[i].IsContains(mousePos, func.item[i].indent * INDENT, i * INTERVAL) ) {
				return func.item[i];
			}
		}
		return null;
	}
	
	/* @brief 要素移動.
	 */
	void MoveEditItem () {
		Vector3 pos = editItem.rect.localPosition;
		// ペア処理でない.
		if ( editItem.pair == null || editItem.type != EnemyFuncItemTypeEnum.Base ) {
			for ( int i = 1 ; i < func.item.Count ; i++ ) {	// 「始」以外.
				if ( func.item[i] == editItem.pair ) break;
				// いる.
				if ( func.item[i].IsContains(pos, func.item[i].indent * INDENT, i * INTERVAL) ) {
					if ( func.item[i] != editItem ) {
						if ( func.item.Contains(editItem) && i == func.item.Count-1 ) break;
						func.item.Remove(editItem);
						// A newly added step is not yet in the list, so Remove does nothing and
						// this only inserts it.
						func.item.Insert(i, editItem);
						ShowAllItem();
					}
					return;
				}
			}
		// ペア処理.
		} else {
			// A paired closing Base step searches upward and stops at its pair, so it cannot move
			// above its opening step.
			for ( int i = func.item.Count-1 ; i > 0 ; i-- ) {	// 「始」以外.
				if ( func.item[i] == editItem.pair ) break;
				// いる.
				if ( func.item[i].IsContains(pos, func.item[i].indent * INDENT, i * INTERVAL) ) {
					if ( func.item[i] != editItem ) {
						if ( func.item.Contains(editItem) && i == func.item.Count-1 ) break;
						func.item.Remove(editItem);
						func.item.Insert(i, editItem);
						ShowAllItem();
					}
					return;
				}
			}
		}
		// いない.
		if ( func.item.Contains(editItem) ) {
			func.item.Remove(editItem);
			ShowAllItem();
		}
	}
	
	/* @brief 項目クリック.
	 */
	public void OnClickFuncItem () {
		// 始以外.
		if ( selItem != null && selItem.type != EnemyFuncItemTypeEnum.Base ) {
			// Steps of type Base, closing steps included, open no editor.
			OpenEdit(EnemyFuncItem.ConvertToOptionType(selItem.type));
		}
	}
	
	/* @brief 編集を開く.
	 * @param aType 種類.
	 */
	public void OpenEdit ( EnemyFuncOptionTypeEnum aType ) {
		cantEdit = true;
		// Input stays blocked from here until CloseEdit is called.
		editManager.OpenEdit(func, selItem, aType);
	}
	
	/* @brief 編集データを追加.
	 * @param aItem 追加データ.
	 */
	public void AddEditItem ( List<EnemyFuncItem> aItem ) {
		foreach ( EnemyFuncItem item in aItem ) {
			// Only creates the buttons; ShowAllItem places what is in func.item, so given items
			// missing from it stay unplaced.
			CreateItem(item);
		}
		
		ShowAllItem();
	}
	
	/* @brief 編集を閉じる.
	 */
	public void CloseEdit () {
		cantEdit = false;
		selItem = null;
	}
}
