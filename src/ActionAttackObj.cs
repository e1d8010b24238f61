/*
 * Moves a shot each frame unless the game is paused, and asks ActionManager whether it hits the
 * player side (enemy shots) or the enemy side (player shots). On a hit it plays a sound; a player
 * shot is then destroyed, while an enemy shot only stops updating. On a guard the shot flies back
 * under gravity and fades out over GUARD_COUNT frames. A shot that hits nothing is destroyed once
 * it leaves the camera view. Before destroying a player shot, the code calls
 * PlayerManager.DeleteAttackObj, which keeps the player's shot count in step. Player, ActManager,
 * DX and DY are set by the spawner right after Instantiate.
 */
using UnityEngine;

public class ActionAttackObj : MonoBehaviour
{
	// 跳ね返る速度
	private const float GUARD_SPEEDX	= 0.7f;
	private const float GUARD_SPEEDY	= 1.5f;
	// 跳ね返る時の重力
	private const float GUARD_GRAVITY	= -0.1f;
	// 跳ね返るカウント
	private const int	GUARD_COUNT		= 40;

	// X方向の移動量
	public float DX;
	// Y方向の移動量
	public float DY;
	// プレイヤーへの参照
	public PlayerManager	Player;
	// アクションマネージャ
	public ActionManager	ActManager;
	
	// 敵の攻撃かどうか
	public bool		IsEnemy;

	// 描画コンポーネント
	SpriteRenderer	rend;
	// 幅
	float width;
	// 高さ
	float height;

	// ダメージのプレハブ
	GameObject dmgPrefab;

	// 跳ね返す時のプレハブ
	GameObject guardPrefab;

	// 跳ね返っているかどうか
	bool		isGuard;
	// 跳ね返る時のｘ方向
	float		gdx;
	// 跳ね返る時のｙ方向
	float		gdy;
	// 跳ね返るカウンタ
	int			gCount;
	

	// 初期化
	void Start ()
	{
		// The sprite rect size, in pixels, is used directly as the hit box size and as the
		// off-screen margin further down.
		rend = GetComponent<SpriteRenderer>();
		width = rend.sprite.rect.width;
		height = rend.sprite.rect.height;
		// Both prefabs are loaded once here and instantiated on each hit or guard.
		dmgPrefab = Resources.Load<GameObject>("Prefabs/action/Particle/Damage");
		guardPrefab = Resources.Load<GameObject>("Prefabs/action/Particle/Guard");
		isGuard = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// 画面が一時停止しているとき
		if(ActManager.IsStopping() == true)
		{
			// Returning here freezes movement, the guard bounce and the fade alike.
			return;
		}

		// Once guarded, the shot no longer tests for hits; it only flies back and fades.
		if(isGuard == true)
		{
			// 跳ね返っている
			transform.Translate(gdx,gdy,0);
			// Example: gdy starts at 1.5 and loses 0.1 per frame, so the shot rises for about 15
			// frames and then falls.
			gdy += GUARD_GRAVITY;

			gCount--;
			if(gCount <= 0)
			{
				// 削除する
				if(IsEnemy == false)
				{
					// Player shots report their removal so that PlayerManager can spawn another
					// one.
					Player.DeleteAttackObj();
				}
				Destroy(gameObject);
			} else
			{
				Color col = rend.color;
				// Alpha runs from 39/40 down toward zero as gCount counts down from 40.
				col.a = (float)gCount / GUARD_COUNT;
				rend.color = col;
			}
			return;
		}

		// 位置を移動する
		transform.Translate(DX,DY,0);

		// 攻撃の判定
		AttackObjReturnEnum ret;
		// Both tests use a width by height box centred on the shot's position.
		if(IsEnemy == true)
		{
			// 敵の攻撃
			ret = ActManager.AttackPlayer(new Rect(transform.position.x - width / 2,
												transform.position.y - height / 2,
												width,height));
		} else
		{
			// プレイヤーの攻撃
			ret = ActManager.AttackEnemy(new Rect(transform.position.x - width / 2,
												transform.position.y - height / 2,
												width,height));
		}
		// Any result other than Damage or Guard is treated as no hit.
		switch(ret)
		{
			case AttackObjReturnEnum.Damage:
				// ダメージ音
				AudioManager.Damage();

				if(IsEnemy == false)
				{
					// プレイヤーの攻撃だったらいらなくなる
					Player.DeleteAttackObj();
					// Destroy takes effect at the end of the frame, so transform.position can
					// still be read on the next lines.
					Destroy(gameObject);
					// ダメージを出す
					GameObject damage = GameObject.Instantiate(dmgPrefab);
					// The effect appears at the leading edge of the shot, half a width ahead in
					// the direction of DX.
					damage.transform.position = new Vector3(transform.position.x + (DX > 0 ? width / 2 : -width / 2),transform.position.y,transform.position.z);
				} else
				{
					// 敵の攻撃だったらプログラム上は消すのみ
					enabled = false;
				}
				break;
			case AttackObjReturnEnum.Guard:
				// ガード音
				AudioManager.Guard();

				// 跳ね返る
				isGuard = true;
				// The shot bounces opposite to its travel; when DX is not positive it bounces to
				// the right.
				gdx = ((DX > 0) ? -GUARD_SPEEDX : GUARD_SPEEDX);
				gdy = GUARD_SPEEDY;
				gCount = GUARD_COUNT;

				// ガードを出す
				GameObject guard = GameObject.Instantiate(guardPrefab);
				guard.transform.position = new Vector3(transform.position.x + (DX > 0 ? width / 2 : -width / 2),transform.position.y,transform.position.z);
				break;
			default:
				// 当たっていない
				// カメラで写っている範囲外だったら
				Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
				// The screen position is compared using the pixel size as a margin, so the shot is
				// removed only once it is a full width or height past an edge.
				if( pos.x + width < 0 || pos.y + height < 0 ||
					pos.x - width > Screen.width || pos.y - height > Screen.height)
				{
					// 削除する
					if(IsEnemy == false)
					{
						Player.DeleteAttackObj();
					}
					Destroy(gameObject);
				}
				break;
		}
	}
}
