/*
 * Drives the map editor scene. It loads the edited map and enemies from StaticData.editFile and
 * builds one selection list of blocks followed by enemies. Each frame it routes mouse input either
 * to camera panning (Move mode) or to placing and deleting (Build mode). The cantOp flag is shared
 * by every dialog and panel here: whichever one opens sets it and usually hides the button canvas,
 * and the matching close method clears it, so editing input stays frozen while any of them is up.
 * Saving and test play both pass through map.CheckData first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MapeditManager : MonoBehaviour {
	private GameObject btnCanvas;
	private GameObject blockCanvas;
	private GameObject enemyCanvas;
	private GameObject testBtn;
	private GameObject saveBtn;
	private Text blockText;
	private Text opText;
	private Toggle delToggle;
	private GameObject enemyCanvasPanel;
	private MapeditEnemyFuncFlowManager flowManager;
	private MapChip[,] data;
	private MapManager map;
	private EnemyManager enemy;
	private MapeditCamera camManager;
	private MapeditOpMove opMove;
	private MapeditOpBuild opBuild;
	private MapeditMsgManager message;
	private EnemyData selEnemy;
	private OperationEnum operation;
	/// <summary>
	/// Id picked from the list: values below 10 are cast to MapChip as blocks, and any other value
	/// is cast to EnemyEnum.
	/// </summary>
	private int blockBuild;

	//trueのとき停止
	private bool cantOp;


	private void Start () {
		btnCanvas = GameObject.Find("Canvas");
		blockCanvas = Camera.main.transform.FindChild("BlockList").gameObject;
		enemyCanvas = Camera.main.transform.FindChild("EnemyCanvas").gameObject;
		testBtn = btnCanvas.transform.FindChild("Test").gameObject;
		saveBtn = btnCanvas.transform.FindChild("Save").gameObject;
		blockText = btnCanvas.transform.FindChild("Block").FindChild("Text").GetComponent<Text>();
		opText = btnCanvas.transform.FindChild("Operation").FindChild("Text").GetComponent<Text>();
		delToggle = btnCanvas.transform.FindChild("Toggle").GetComponent<Toggle>();
		enemyCanvasPanel = enemyCanvas.transform.FindChild("Panel").gameObject;
		flowManager = enemyCanvas.transform.FindChild("FuncFlow").GetComponent<MapeditEnemyFuncFlowManager>();

		// Created before LoadData and the list builders, which all call into map and enemy.
		map = new MapManager();
		enemy = new EnemyManager();

		LoadData();
		CreateBlockList();
		CreateEnemyList();

		camManager = Camera.main.gameObject.GetComponent<MapeditCamera>();
		opMove = new MapeditOpMove();
		opBuild = new MapeditOpBuild();
		message = new MapeditMsgManager();
		
		operation = OperationEnum.Move;
		//初期値をブロックのIDと合わせておく
		blockBuild = (int)MapChip.Block;

		cantOp = false;


		//クリアした後はテストプレイ禁止
		if(StaticData.editFile.cleard) {
			testBtn.SetActive(false);
			saveBtn.SetActive(false);
		}
	}

	/// <summary>
	/// データ保存
	/// </summary>
	private void SaveData() {
		map.SaveMap(StaticData.editFile);
		enemy.SaveEnemy(StaticData.editFile);

		// The edit list is written out only after both managers have stored their data in
		// editFile.
		FileManager.WriteEditList();
	}

	private void LoadData() {
		map.LoadMap(StaticData.editFile);
		enemy.LoadEnemy(StaticData.editFile);
	}

	private void Update () {
		// map.Update runs every frame, even while cantOp freezes editing input.
		map.Update();
		if(!cantOp) {
			switch(operation) {
			case OperationEnum.Move:
				opMove.Update();
				if(opMove.IsMove()) {
					//カメラ移動
					camManager.Move(opMove.GetMove());
				}else if(opMove.IsEnemyMove()) {
				}
				break;
			case OperationEnum.Build:
				if(opBuild.Update()) {
					Vector3 vPos = opBuild.GetPosition();
					// Screen-to-world conversion for an orthographic camera:
					// orthographicSize*2/Screen.height is world units per pixel, measured from the
					// screen centre. On an 800x600 screen with size 5 and camera x 10, a click at
					// x 460 gives (460-400)*10/600+10 = 11.
					vPos.x = (vPos.x - Screen.width / 2f) * (Camera.main.orthographicSize * 2f) / Screen.height + Camera.main.transform.position.x;
					vPos.y = (vPos.y - Screen.height / 2f) * (Camera.main.orthographicSize * 2f) / Screen.height + Camera.main.transform.position.y;

					// Clicks that fall outside 0 to map size on either axis are ignored.
					if(vPos.x >= 0 && vPos.y >= 0) {
						if(vPos.x < map.GetSize().x) {
							if(vPos.y < map.GetSize().y) {
								if(delToggle.isOn) {
									//削除
									map.BuildMap(MapChip.None, vPos);
								}else {
									if(blockBuild < 10) {
										//ブロック
										//ブロックのIDをそのままキャストさせてる
										map.BuildMap((MapChip)blockBuild, vPos);
									}else {
										//敵
										if(!enemy.BuildEnemy((EnemyEnum)blockBuild, vPos)) {
											//追加できなかった
											BuildEnemyNG();
										}
									}
								}
							}
						}
					}
				}
				break;
			}
		}
	}

	/// <summary>
	/// Shows the enemy-limit message and locks input until MsgClose is called.
	/// </summary>
	private void BuildEnemyNG() {
		message.Show("これ以上敵を配置できません。");
		btnCanvas.SetActive(false);
		cantOp = true;
	}

	/// <summary>
	/// Undoes the lock set by BuildEnemyNG or by a failed save check.
	/// </summary>
	public void MsgClose() {
		message.Close();
		btnCanvas.SetActive(true);
		cantOp = false;
	}

	public void SaveMapData() {
		//セーブできるかチェック
		MapCheckEnum checkEnum = map.CheckData();
		// A failed check shows its message and locks input instead of saving.
		if(checkEnum != MapCheckEnum.NoError) {
			message.Show(checkEnum);
			btnCanvas.SetActive(false);
			cantOp = true;
		}else {
			//保存
			SaveData();
		}
	}

	/// <summary>
	/// SaveMapData leaves cantOp true when the check fails, and that aborts the test here.
	/// Otherwise cantOp is set so editing stays blocked during the fade, and the action scene loads
	/// in Test state.
	/// </summary>
	public void MapTestStart() {
		SaveMapData();
		if(cantOp) {
			return;
		}

		//BGM小さく
		MenuAudioManager.BgmFadeout();
		cantOp = true;

		StaticData.actionState = ActionStateEnum.Test;
		SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("action", 0.5f);
	}

	/*
	 * 
	 * ブロックリスト生成
	 * 
	 */
	private void CreateBlockList() {
		//プレハブ
		GameObject objPrefab = Resources.Load<GameObject>( "Prefabs/mapedit/ItemBase" );
		//親
		GameObject parent = blockCanvas.transform.FindChild("Panel").FindChild("View").gameObject;

		// Ten entries numbered 0 to 9, each number being the MapChip cast; SelectList and
		// ChangeListMesh treat these ids as blocks.
		for(int i = 0;i < 10;i ++) {
			GameObject obj = GameObject.Instantiate( objPrefab );
			GameObject btnObj = obj.transform.FindChild("Button").gameObject;
			GameObject imgObj = btnObj.transform.FindChild("Image").gameObject;
			GameObject textObj = btnObj.transform.FindChild("Text").gameObject;
			btnObj.GetComponent<MapeditBlockSelButton>().number = i;
			map.SetBlockListItem((MapChip)i, imgObj, textObj.GetComponent<Text>());
			obj.transform.SetParent( parent.transform );
			obj.transform.localScale = Vector3.one;
		}
	}

	private void CreateEnemyList() {
		//プレハブ
		GameObject objPrefab = Resources.Load<GameObject>( "Prefabs/mapedit/ItemBase" );
		//親
		GameObject parent = blockCanvas.transform.FindChild("Panel").FindChild("View").gameObject;

		// Entry numbers are the EnemyEnum values from Slime through Rocket inclusive.
		for(int i = (int)EnemyEnum.Slime;i <= (int)EnemyEnum.Rocket;i ++) {
			GameObject obj = GameObject.Instantiate( objPrefab );
			GameObject btnObj = obj.transform.FindChild("Button").gameObject;
			GameObject imgObj = btnObj.transform.FindChild("Image").gameObject;
			GameObject textObj = btnObj.transform.FindChild("Text").gameObject;
			btnObj.GetComponent<MapeditBlockSelButton>().number = i;
			enemy.SetEnemyListItem((EnemyEnum)i, imgObj, textObj.GetComponent<Text>());
			obj.transform.SetParent( parent.transform );
			obj.transform.localScale = Vector3.one;
		}
	}


	/*
	 * 
	 * ブロックリストを開く
	 * 
	 */
	public void OpenBlockList() {
		// Locks input and swaps the button canvas for the list until SelectList is called.
		btnCanvas.SetActive(false);
		blockCanvas.SetActive(true);
		cantOp = true;
	}

	/*
	 * 
	 * リストを選択した
	 * 
	 */
	public void SelectList(int aNumber) {
		btnCanvas.SetActive(true);
		blockCanvas.SetActive(false);
		cantOp = false;

		// Stored for Build mode; Update applies it on the next valid click.
		blockBuild = aNumber;

		//テキスト
		if(aNumber < 10) {
			//ブロック
			blockText.text = map.GetBlockName((MapChip)aNumber);
		}else {
			//敵
			blockText.text = enemy.GetEnemyName((EnemyEnum)aNumber);
		}



		//削除を解除しとく
		if(operation != OperationEnum.Build) {
			ChangeOperation();
		}
	}

	/// <summary>
	/// Forwards an entry's crop margins to map or enemy, using the same below-10 split as
	/// SelectList.
	/// </summary>
	public void ChangeListMesh(int aNumber, Mesh aMesh, Vector2 aSize, float left, float right, float top, float bottom) {
		if(aNumber < 10) {
			//ブロック
			map.ChangeBlockListMesh((MapChip)aNumber, aMesh, aSize, left, right, top, bottom);
		}else {
			//敵
			enemy.ChangeEnemyListMesh((EnemyEnum)aNumber, aMesh, aSize, left, right, top, bottom);
		}
	}

	/*
	 * 
	 * マップ編集オペレーションの変更
	 * 
	 */
	public void ChangeOperation() {
		// Toggles between the two modes. Entering Build always shows the delete toggle reset to
		// off, so placing is the default over deleting.
		switch(operation) {
		case OperationEnum.Move:
			opText.text = "設置";
			operation = OperationEnum.Build;
			delToggle.gameObject.SetActive(true);
			delToggle.isOn = false;
			break;
		case OperationEnum.Build:
			opText.text = "移動";
			operation = OperationEnum.Move;
			delToggle.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Lets other objects set or clear the shared input lock directly.
	/// </summary>
	public void SetOperation(bool aOp) {
		cantOp = aOp;
	}

	/*
	 * マップサイズ取得
	 */
	public Vector2 GetMapSize() {
		return map.GetSize();
	}

	/*
	 * 敵取得
	 * 
	 */
	public EnemyData GetEnemyData(Vector3 aPos) {
		return enemy.GetEnemyData(aPos);
	}
	public void SetEnemyPos(EnemyData aEnemy, Vector3 aPos) {
		enemy.SetEnemyPos(aEnemy, aPos);
	}
	public EnemyData GetSelEnemy() {
		return selEnemy;
	}

	/*
	 * 
	 * 敵を選択した
	 * 
	 */
	public void SelectEnemy(EnemyData aEnemy) {
		//カメラ移動
		camManager.SetPosition(new Vector3(aEnemy.GetPosition().x + 80, aEnemy.GetPosition().y));

		// Opens the enemy settings canvas and locks input; selEnemy stays set afterwards, so
		// CopySelEnemy and DeleteSelEnemy act on the last enemy selected here.
		enemyCanvas.SetActive(true);
		btnCanvas.SetActive(false);
		cantOp = true;
		selEnemy = aEnemy;

		enemy.SetEditEnemy(selEnemy);

		//パネルのリスト作成
		selEnemy.CreateInfoList(enemyCanvasPanel.transform.FindChild("InfoList").gameObject);
		selEnemy.CreateDataList(enemyCanvasPanel.transform.FindChild("DataList").gameObject);
		selEnemy.CreateFuncList(enemyCanvasPanel.transform.FindChild("FuncList").gameObject);
	}

	public void SelectEnemyFunc(EnemyFunc aFunc) {
		// Swaps the settings panel for the function flow editor; CloseEnemyFunc swaps them back.
		enemyCanvasPanel.SetActive(false);
		flowManager.gameObject.SetActive(true);
		flowManager.SetFuncData(aFunc);
	}

	public void CloseEnemyFunc() {
		enemyCanvasPanel.SetActive(true);
		flowManager.gameObject.SetActive(false);
	}

	/*
	 * 
	 * 敵選択を閉じる
	 * 
	 */
	public void CloseEnemySet() {
		// Restores the button canvas and input; selEnemy is not cleared.
		enemyCanvas.SetActive(false);
		btnCanvas.SetActive(true);
		cantOp = false;
	}

	public void CopySelEnemy() {
		if(selEnemy != null) {
			// At the enemy limit, the settings canvas is closed before the limit message appears,
			// so the input lock passes to the message dialog.
			if(enemy.IsEnemyMax()) {
				CloseEnemySet();
				BuildEnemyNG();
				return;
			}
			//エネミーの設定情報を取得してそれをコピーして新しい敵に設定
			List<byte> byEnemy = selEnemy.ConvertBinary();
			EnemyData newEnemy = new EnemyData(enemy);
			newEnemy.ConvertEnemy(byEnemy.ToArray());
			// The search starts one BLOCK_SIZE right of the original at the same y. If
			// x+BLOCK_SIZE is taken, the copy lands at x+2*BLOCK_SIZE.
			Vector3 vNewPos = newEnemy.GetPosition();
			vNewPos.x += Include.BLOCK_SIZE;
			// On a free spot, the copy is added and its settings are opened in place of the
			// original's. Reaching the map's right edge discards the copy and leaves the panel
			// open.
			while(vNewPos.x < GetMapSize().x) {
				if(GetEnemyData(vNewPos) == null) {
					newEnemy.SetPosition(vNewPos);
					enemy.AddWithSetColor(newEnemy);
					CloseEnemySet();
					SelectEnemy(newEnemy);
					return;
				}
				vNewPos.x += Include.BLOCK_SIZE;
			}
			//削除して終了
			newEnemy.Destroy();
		}
	}

	/*
	 * 
	 * 敵を削除する
	 * 
	 */
	public void DeleteSelEnemy() {
		if(selEnemy != null) {
			// Removes the enemy from the enemy manager only; the panel stays open and selEnemy
			// still refers to it.
			enemy.Remove(selEnemy);
		}
	}
}
