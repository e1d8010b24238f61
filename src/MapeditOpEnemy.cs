/*
 * Per-frame mouse state machine for the edit screen. Pressing on an enemy starts dragging it, and
 * releasing without having moved it opens its settings through MapeditManager.SelectEnemy.
 * Pressing on empty space above the bottom fifth starts a camera drag, and GetMove returns its
 * per-frame delta. At most one of the enemy drag and the camera drag is active at a time.
 */
using UnityEngine;

public class MapeditOpEnemy {
	private MapeditManager manager;

	//マウス動かし中
	private bool mouse;
	//マウスの1ターン辺りの動き
	private Vector3 prevMousePos;
	private Vector3 nextMousePos;
	//エネミー動かし中
	private EnemyData enemy;
	private bool enemyMove;
	//選択時のエネミーの場所
	private Vector3 enemyPos;
	//エネミーを設定画面を開くか
	private bool enemySel;

	//マウスのパルス制御
	private bool pulse;

	public MapeditOpEnemy() {
		manager = GameObject.Find("Manager").GetComponent<MapeditManager>();
		mouse = false;
		pulse = false;
		enemyMove = false;
		enemySel = false;
	}

	public void Update() {
		//エネミー動かし中
		if(enemyMove) {
			if(InputLib.GetMouseDown()) {
				manager.SetEnemyPos(enemy, Camera.main.ScreenToWorldPoint(InputLib.GetMousePos()));
				// If SetEnemyPos leaves the enemy anywhere other than where it was picked up,
				// release will not open its settings.
				if(enemy.GetPosition().x != enemyPos.x || enemy.GetPosition().y != enemyPos.y) {
					enemySel = false;
				}
			}else {
				if(enemySel) {
					manager.SelectEnemy(enemy);
				}

				enemy = null;
				enemyMove = false;
				pulse = false;
			}
		}else if(mouse) {
			//カメラ動かし中
			if(InputLib.GetMouseDown()) {
				prevMousePos = nextMousePos;
				nextMousePos = InputLib.GetMousePos();
			}else {
				mouse = false;
				pulse = false;
			}
		}else if(InputLib.GetMouseDown()) {
			// pulse is set on the first pressed frame and cleared only on release, so a press that
			// starts in the bottom fifth never turns into a drag while it is held.
			if(!pulse) {
				pulse = true;
				enemy = manager.GetEnemyData(Camera.main.ScreenToWorldPoint(InputLib.GetMousePos()));
				if(enemy != null) {
					enemyMove = true;
					enemyPos = enemy.GetPosition();
					enemySel = true;
				}else {
					//マウス下側送信パネルを上回る場合
					Vector3 vTmp = InputLib.GetMousePos();
					if(vTmp.y >= Screen.height / 5f) {
						prevMousePos = nextMousePos = InputLib.GetMousePos();
						mouse = true;
					}
				}
			}
		}else {
			pulse = false;
		}
	}

	/*
	 * 移動
	 */
	public bool IsMove() {
		return mouse;
	}
	public bool IsEnemyMove() {
		return enemyMove;
	}
	public Vector3 GetMove() {
		if(mouse) {
			// On the first drag frame both samples are equal, giving zero; moving from (100,200)
			// to (110,195) gives (10,-5).
			return nextMousePos - prevMousePos;
		}
		return Vector3.zero;
	}
}
