/*
 * Drives the player character without being a component. The owner feeds input through MoveLeft,
 * MoveRight, MoveJump and MoveAttack, then calls Update once per frame. Update spawns shots, runs
 * the current state's handler from updateFunc, swaps the mesh UVs to the matching frame, applies
 * any pending SetPosition, resolves horizontal and then vertical movement through
 * ActionManager.CheckCollision, and finally clears the input. dx and dy carry velocity between
 * frames. Springs and floor tiles set isSlide, isIce and the auto-move flags, which change how dx
 * behaves. Goal and game over are only flags that the owner polls.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerManager
{
	/// <summary>
	/// The values are bit flags that the Move methods OR together, so several inputs can be held in
	/// the same frame.
	/// </summary>
	private enum PlayerInput {
		None	= 0x00,
		Left	= 0x01,
		Right	= 0x02,
		Jump	= 0x04,
		Attack	= 0x08
	}
	/// <summary>
	/// Walk1 to Walk4 cycle the walking frames, while Jump covers both rising and falling.
	/// </summary>
	private enum PlayerState {
		Stand,
		Walk1,
		Walk2,
		Walk3,
		Walk4,
		Jump
	}

	private delegate void UpdateFunc();
	/// <summary>
	/// Every PlayerState needs an entry in this table, or the lookup in Update throws
	/// KeyNotFoundException.
	/// </summary>
	private Dictionary<PlayerState, UpdateFunc> updateFunc = new Dictionary<PlayerState, UpdateFunc>();

	// 幅
	private const float WIDTH = 32.0f;
	// 高さ
	private const float HEIGHT = 31.0f;
	// アニメーションテクスチャの幅
	private const float TEX_WIDTH = 256.0f;
	// アニメーションテクスチャの高さ
	private const float TEX_HEIGHT = 64.0f;
	// カメラの高さ
	private const float CAMERA_Y = 64.0f;

	// 当たり判定の幅
	private const float COLL_WIDTH = 10.0f;
	// 当たり判定の高さ
	private const float COLL_HEIGHT = 25.0f;

	// 移動速度
	private const float MOVE_SPEED = 1.5f;
	// ジャンプ速度
	private const float JUMP_SPEED = 3.0f;
	// 重力
	private const float GRAVITY = -0.2f;

	// 立っているカウント（次の画像に行くまでのカウント）
	private const int WALK_COUNT = 10;
	// ジャンプの上昇カウント（停止時ジャンプをやめるカウント）
	private const int JUMPUP_COUNT = 10;
	// 攻撃カウント
	private const int ATTACK_COUNT = 40;

	// 滑る移動速度
	private const float SLIDE_SPEED = 5.0f;
	// 滑るジャンプ速度
	private const float SLIDE_JSPEED = 6.0f;
	// 滑る時にとまるとき
	private const float SLIDE_STOP = 0.1f;

	// 氷の時の自動移動速度
	private const float AUTO_MOVE = 1.0f;
	// 氷の時に止まるとき
	private const float ICE_STOP = 0.02f;

	// 画面に残せる最大の数
	private const int MAX_ATTACK = 3;

	// 攻撃の速度
	private const float ATTACK_SPEED = 4.0f;

	// マネージャ
	ActionManager	manager;
	// プレイヤー
	GameObject		obj;
	// プレイヤーのメッシュ
	Mesh			mesh;
	// 描画コンポーネント
	MeshRenderer	rend;
	// ゴールしているか
	bool			isGoal;
	// ゲームオーバーしているか
	bool			isGameover;
	// プレイヤーの状態
	PlayerState		state;
	// プレイヤーの向き
	bool			isRight;

	// プレイヤーが立っているカウント
	int				walkCount;
	
	// 攻撃状態かどうか
	bool			attack;
	// 攻撃画像を表示しているカウント
	int				attackCount;

	// 入力状態
	int				input;

	// 次の位置
	Vector3			nextPos;

	// 横移動量
	float			dx;
	// 縦移動量
	float			dy;
	// 滑り中かどうか
	bool			isSlide;
	// 氷上にいるかどうか
	bool			isIce;
	// 自動で左に移動するかどうか
	bool			isLeftMv;
	// 自動で右に移動するかどうか
	bool			isRightMv;

	// ジャンプが連打されているかどうか
	bool			isJumped;
	// 上昇ジャンプしているカウント
	int				jumpCount;

	// 攻撃のプレハブ
	GameObject		attackPrefab;
	// 出ている攻撃の数
	int				attackObjCount;

	// コンストラクタ
	public PlayerManager(ActionManager aManager, Texture2D aTexture)
	{
		manager = aManager;

		// プレイヤーを作成
		obj = new GameObject();
		rend = obj.AddComponent<MeshRenderer>();
		rend.material = Resources.Load<Material>("Materials/Player");
		rend.material.mainTexture = aTexture;
		rend.sortingOrder = Include.ORDER_PLAYER;
		// CreateMesh fills the mesh field, so it must run before the mesh is handed to the
		// MeshFilter.
		CreateMesh();
		obj.AddComponent<MeshFilter>().mesh = mesh;

		// ゴールしているかどうか
		isGoal = false;
		// ゲームオーバーしているかどうか
		isGameover = false;

		// The handlers are registered here, and Update picks one each frame by the current state.
		updateFunc[PlayerState.Stand]	= UpdateStand;
		updateFunc[PlayerState.Walk1]	= UpdateWalk1;
		updateFunc[PlayerState.Walk2]	= UpdateWalk2;
		updateFunc[PlayerState.Walk3]	= UpdateWalk3;
		updateFunc[PlayerState.Walk4]	= UpdateWalk4;
		updateFunc[PlayerState.Jump]	= UpdateJump;

		// プレイヤーの向きを右に
		isRight = true;

		// 攻撃状態ではない
		attack = false;

		// 入力なし
		input = (int)PlayerInput.None;

		// 次の位置は0
		nextPos = Vector3.zero;

		// 横の移動量
		dx = 0;
		// 縦の移動量
		dy = 0;
		// 滑り中ではない
		isSlide = false;
		// 氷上にいない
		isIce = false;
		// 自動で左に移動しない
		isLeftMv = false;
		// 自動で右に移動しない
		isRightMv = false;

		// ジャンプ中ではない
		isJumped = false;
		// ジャンプカウントを0に
		jumpCount = 0;

		// 攻撃のプレハブを入れる
		attackPrefab = Resources.Load<GameObject>("Prefabs/action/Attack");
		// 出ている攻撃を0に
		attackObjCount = 0;
	}

	// メッシュを作成する
	void CreateMesh()
	{
		// 頂点
		Vector3[] vertices = {
			new Vector3(-WIDTH / 2.0f,HEIGHT),
			new Vector3(WIDTH / 2.0f,HEIGHT),
			new Vector3(WIDTH / 2.0f,0),
			new Vector3(-WIDTH / 2.0f,0)
		};
		// UV座標
		Vector2[] uv = {
			new Vector2(0,WIDTH / TEX_HEIGHT),
			new Vector2(WIDTH / TEX_WIDTH,  WIDTH / TEX_HEIGHT),
			new Vector2(WIDTH / TEX_WIDTH,  0),
			new Vector2(0,                  0)
		};
		// 三角ポリゴンの指定
		int[] triangles = {0, 1, 2, 2, 3, 0,};

		// メッシュ生成
		mesh = new Mesh();
		// 頂点情報をメッシュに追加
		mesh.vertices = vertices;
		// UV情報をメッシュに追加
		mesh.uv = uv;
		// 三角ポリゴンのを頂点情報をメッシュ追加
		mesh.triangles = triangles;

		// 法線を自動設定
		mesh.RecalculateNormals();
		// AABBを再計算
		mesh.RecalculateBounds();
		// メッシュを最適化
		mesh.Optimize();
	}

	// メッシュを更新する
	void UpdateMesh()
	{
		// 次のtexture位置
		float tw = 0;
		// th selects the row: 0 for normal poses and 32 for attack poses.
		float th = 0;

		// Frames are 32 pixels wide on a 256-pixel-wide sheet, and Walk3 reuses Walk1's column.
		// Example: Walk2 gives tw = 64, so u runs from 0.25 to 0.375.
		switch(state)
		{
			case PlayerState.Stand:
				tw = 0;
				break;
			case PlayerState.Walk1:
				tw = WIDTH;
				break;
			case PlayerState.Walk2:
				tw = WIDTH * 2;
				break;
			case PlayerState.Walk3:
				tw = WIDTH;
				break;
			case PlayerState.Walk4:
				tw = WIDTH * 3;
				break;
			case PlayerState.Jump:
				tw = WIDTH * 4;
				break;
		}
		if(attack == true)
		{
			// In the attack pose, v runs from 32/64 = 0.5 up to 63/64.
			th += WIDTH;
		}
		// UV座標
		Vector2[] uv = {
			new Vector2(tw / TEX_WIDTH,(th + HEIGHT) / TEX_HEIGHT),
			new Vector2((tw + WIDTH) / TEX_WIDTH,  (th + HEIGHT) / TEX_HEIGHT),
			new Vector2((tw + WIDTH) / TEX_WIDTH,  th / TEX_HEIGHT),
			new Vector2(tw / TEX_WIDTH,              th / TEX_HEIGHT)
		};

		// Only the UVs are rewritten here, so the quad keeps the height set by the last CreateMesh
		// or UpdateStartMesh call.
		mesh.uv = uv;
		
		// 法線を自動設定
		mesh.RecalculateNormals();
		// AABBを再計算
		mesh.RecalculateBounds();
		// メッシュを最適化
		mesh.Optimize();

		// プレイヤーの向きによって拡大処理を行う
		if(isRight == true)
		{
			// A scale of -1 is applied when facing right, which mirrors the sheet frames. The quad
			// is centred on x = 0, so the flip stays in place.
			obj.transform.localScale = new Vector3(-1,1,1);
		} else {
			obj.transform.localScale = new Vector3(1,1,1);
		}
	}
	/// <summary>
	/// Grows the first frame upward from the feet. aRate is the visible fraction; for example, 0.5
	/// gives a quad 15.5 high showing the lower half of the frame.
	/// </summary>
	public void UpdateStartMesh(float aRate)
	{
		// 頂点
		Vector3[] vertices = {
			new Vector3(-WIDTH / 2.0f,HEIGHT * aRate),
			new Vector3(WIDTH / 2.0f,HEIGHT * aRate),
			new Vector3(WIDTH / 2.0f,0),
			new Vector3(-WIDTH / 2.0f,0)
		};

		// UV座標
		Vector2[] uv = {
			new Vector2(                  0,HEIGHT * aRate / TEX_HEIGHT),
			new Vector2(WIDTH / TEX_WIDTH,  HEIGHT * aRate / TEX_HEIGHT),
			new Vector2(WIDTH / TEX_WIDTH,  0),
			new Vector2(                  0,0)
		};

		// Vertices are replaced here, unlike in UpdateMesh, because the quad's height changes.
		mesh.vertices = vertices;
		mesh.uv = uv;
		
		// 法線を自動設定
		mesh.RecalculateNormals();
		// AABBを再計算
		mesh.RecalculateBounds();
		// メッシュを最適化
		mesh.Optimize();
	}

	public bool IsGoal()
	{
		return isGoal;
	}
	public bool IsGameover()
	{
		return isGameover;
	}

	// 更新
	public void Update()
	{
		// 攻撃更新
		UpdateAttack();

		// プレイヤー移動
		updateFunc[state]();

		// メッシュをアップデート
		UpdateMesh();

		// 次の位置がべつならその位置にセットする
		if(nextPos != Vector3.zero)
		{
			// The teleport is applied after the state handler but before UpdateMove, so collisions
			// are tested from the new position. Because zero is the "no request" value, a move to
			// the origin can never be requested.
			obj.transform.position = nextPos;
			nextPos = Vector3.zero;
		}

		// 共通状態更新
		UpdateMove();

		// ジャンプ状態で、ジャンプ入力を離したときに
		// もう一回ジャンプできるようにする
		if((state != PlayerState.Jump) && (IsInputJump() == false))
		{
			// isJumped clears only when not in the Jump state and with jump released, so holding
			// jump through a landing does not jump again.
			isJumped = false;
		}

		// 入力クリア
		input = (int)PlayerInput.None;
	}
	// 立ち状態の更新処理
	void UpdateStand()
	{
		if(isSlide == false && isIce == false)
		{
			// On normal ground, horizontal speed resets every frame, so the player stops at once.
			// On ice or during a slide, dx is kept and decays in UpdateMove.
			dx = 0;
		}
		
		if(IsInputLeft() == true)
		{
			// 内部座標更新
			UpdateDX(-MOVE_SPEED);

			isRight = false;

			// Walking starts with a full frame counter, and the step sound plays on the first
			// step.
			walkCount = WALK_COUNT;
			state = PlayerState.Walk1;

			AudioManager.Ground();
		} else if(IsInputRight() == true)
		{
			// 内部座標更新
			UpdateDX(MOVE_SPEED);

			isRight = true;

			walkCount = WALK_COUNT;
			state = PlayerState.Walk1;

			AudioManager.Ground();
		}

		// A jump can start in the same frame as a walk and overrides the Walk1 state.
		if((IsInputJump() == true) && (isJumped == false))
		{
			// While jump stays held and jumpCount is below JUMPUP_COUNT, UpdateMove applies no
			// gravity, so the player rises at 3 per frame.
			dy = JUMP_SPEED;
			jumpCount = 0;
			state = PlayerState.Jump;

			AudioManager.Jump();
		}
	}
	// 歩き更新
	// @return	１つのアニメーションが終わったかどうかを返す
	bool UpdateWalk()
	{
		if(isSlide == false && isIce == false)
		{
			dx = 0;
		}
		
		// This is true only when no flag at all is set, so holding only attack keeps the walk
		// animation running without any movement input.
		if(IsInputNo() == true)
		{
			state = PlayerState.Stand;
			return false;
		}
		else
		if(IsInputLeft() == true)
		{
			// 内部座標更新
			UpdateDX(-MOVE_SPEED);

			isRight = false;
		} else if(IsInputRight() == true)
		{
			// 内部座標更新
			UpdateDX(MOVE_SPEED);

			isRight = true;
		}
		
		if((IsInputJump() == true) && (isJumped == false))
		{
			dy = JUMP_SPEED;
			jumpCount = 0;
			state = PlayerState.Jump;

			AudioManager.Jump();

			return false;
		}
		
		// Example: starting from 10, the counter goes below zero on the 11th call, so each walking
		// frame lasts 11 updates.
		walkCount--;
		if(walkCount < 0)
		{
			walkCount = WALK_COUNT;
			return true;
		}
		return false;
	}
	// 歩き更新
	void UpdateWalk1()
	{
		if(UpdateWalk() == true)
		{
			// The cycle runs Walk1 to Walk2 to Walk3 to Walk4 and back; the step sound plays on
			// entering Walk3 and Walk1.
			state = PlayerState.Walk2;
		}
	}
	// 歩き更新
	void UpdateWalk2()
	{
		if(UpdateWalk() == true)
		{
			state = PlayerState.Walk3;

			AudioManager.Ground();
		}
	}
	// 歩き更新
	void UpdateWalk3()
	{
		if(UpdateWalk() == true)
		{
			state = PlayerState.Walk4;
		}
	}
	// 歩き更新
	void UpdateWalk4()
	{
		if(UpdateWalk() == true)
		{
			state = PlayerState.Walk1;

			AudioManager.Ground();
		}
	}
	// ジャンプ更新
	void UpdateJump()
	{
		// 初期化
		isIce = false;	// 氷上にいない
		// Floor effects are cleared while airborne and set again only on a plain landing in
		// UpdateMove.
		isLeftMv = false;
		isRightMv = false;

		// Marks the jump as used until the player is grounded with the button released.
		isJumped = true;
		
		if(IsInputLeft() == true)
		{
			// 内部座標更新
			UpdateDX(-MOVE_SPEED);
		} else
		if(IsInputRight() == true)
		{
			// 内部座標更新
			UpdateDX(MOVE_SPEED);
		} else if(isSlide == false)
		{
			// During a slide, dx is kept in the air, so the spring push carries on.
			dx = 0;
		}


		if((IsInputJump() == true))
		{
			// Holding jump extends the rise; jumpCount reaching JUMPUP_COUNT, here or on release,
			// turns gravity back on.
			jumpCount++;
		} else
		{
			// もうジャンプできない
			jumpCount = JUMPUP_COUNT;
		}
	}

	// 攻撃更新
	void UpdateAttack()
	{
		// A shot is spawned only while fewer than MAX_ATTACK shots are live; each shot reports its
		// removal through DeleteAttackObj.
		if((IsInputAttack() == true) && (attackObjCount < MAX_ATTACK))
		{
			attack = true;
			// Each shot restarts the 40-frame attack pose that UpdateMesh draws from the second
			// texture row.
			attackCount = ATTACK_COUNT;

			AudioManager.Attack();

			// 攻撃のプレハブからインスタンス生成
			var shotObj = GameObject.Instantiate(attackPrefab);
			// そのオブジェクトのコンポーネントをインスタンス
			var atkObj = shotObj.GetComponent<ActionAttackObj>();
			// プレイヤーとマネージャをセットする
			atkObj.Player = this;
			// These references are set right after Instantiate, before the shot's own Start and
			// Update run.
			atkObj.ActManager = manager;
			// プレイヤーの向き
			if(isRight == true)
			{
				// The shot appears 18 units ahead of the feet in the facing direction and 14 units
				// up.
				shotObj.transform.position = new Vector3(GetPosition().x + 18.0f,GetPosition().y + 14.0f);
				atkObj.DX = ATTACK_SPEED;
			} else
			{
				shotObj.transform.position = new Vector3(GetPosition().x - 18.0f,GetPosition().y + 14.0f);
				atkObj.DX = -ATTACK_SPEED;
			}
			atkObj.DY = 0;

			// 攻撃の数を増やす
			attackObjCount++;
		}

		if(attack == true)
		{
			// カウントをデクリメント
			attackCount--;
			// 0以下になったら攻撃終了
			if(attackCount <= 0)
			{
				attack = false;
			}
		}
	}

	// 横方向の内部座標更新
	void UpdateDX(float aSpeed)
	{
		// On ice or while sliding, input sets the speed only when dx is between zero and
		// MOVE_SPEED on the pressed side. Example: after a spring sets dx = 5, pressing either way
		// changes nothing until the speed decays to 1.5 or less.
		if(aSpeed < 0)
		{
			// 左方向

			if( (isSlide == true) ||
				(isIce == true))
			{
				// 氷の上だったら
				if(dx >= -MOVE_SPEED && dx <= 0)
				{
					dx = -MOVE_SPEED;

					// 滑り終了
					isSlide = false;
				}
			} else
			{
				// ここで0にすると滑る
				dx = -MOVE_SPEED;
			}
		} else
		{
			// 右方向

			if( (isSlide == true) ||
				(isIce == true))
			{
				// 氷の上だったら
				if(dx <= MOVE_SPEED && dx >= 0)
				{
					dx = MOVE_SPEED;

					// 滑り終了
					isSlide = false;
				}
			} else
			{
				// 滑る時はここはスルー
				dx = MOVE_SPEED;
			}
		}
	}
	// 横方向の内部座標徐々停止
	void UpdateDXStop(float aSpeed)
	{
		// Reduces the size of dx by aSpeed and clamps it at zero, which also ends a slide.
		// Example: at SLIDE_STOP = 0.1, a slide starting at 5 stops after about 50 frames.
		if(dx > 0)
		{
			// 右方向
			dx -= aSpeed;
			if(dx <= 0)
			{
				dx = 0;
				// 滑り終了
				isSlide = false;
			}
		} else
		{
			// 左方向
			dx += aSpeed;
			if(dx >= 0)
			{
				dx = 0;
				// 滑り終了
				isSlide = false;
			}
		}
	}

	// 共通更新処理
	void UpdateMove()
	{
		// CheckCollision is given the current box and the moved box; a non-null result means the
		// move is blocked and carries the obstacle's edges and tile info.
		CollisionData col;

		// マップとの当たり判定
		Vector3 pos = obj.transform.position;

		// 自動移動
		if(isLeftMv == true){
			// Conveyor tiles add AUTO_MOVE each frame on top of the speed that the state handler
			// set.
			dx -= AUTO_MOVE;
		} else if(isRightMv == true)
		{
			dx += AUTO_MOVE;
		}

		// Ice and slide decay is applied before the wall test, so the tested step is the reduced
		// one.
		if(dx != 0)
		{
			// 自動移動移動
			if(isIce == true)
			{
				// 氷の上だったら
				UpdateDXStop(ICE_STOP);
			} else if(isSlide == true)
			{
				UpdateDXStop(SLIDE_STOP);
			}

			// The collision box is 10 wide and 25 high, centred on x and standing on the feet.
			col = manager.CheckCollision(new Rect(pos.x - COLL_WIDTH / 2,pos.y,
									COLL_WIDTH,COLL_HEIGHT),
									new Rect(pos.x - COLL_WIDTH / 2 + dx,pos.y,
									COLL_WIDTH,COLL_HEIGHT));

			if(col != null)
			{
				// 当たっていたら
				if(dx > 0)
				{
					// 右方向いく時
					obj.transform.position = new Vector3(col.left - COLL_WIDTH / 2 - 1,
											   pos.y,
											   pos.z);

					// A spring on the wall's face throws the player back at SLIDE_SPEED and starts
					// a slide.
					if(col.info.springLeft == true)
					{
						AudioManager.Spring();

						// 左方向跳ね返る
						dx = -SLIDE_SPEED;
						// 滑り開始
						isSlide = true;
					}
				} else
				{
					// 左方向行く時
					obj.transform.position = new Vector3(col.right + COLL_WIDTH / 2,
											   pos.y,
											   pos.z);
					if(col.info.springRight == true)
					{
						AudioManager.Spring();

						// 右方向跳ね返る
						dx = SLIDE_SPEED;
						// 滑り開始
						isSlide = true;
					}
				}
				// 滑り終了
				if(isSlide == false)
				{
					// A wall stops horizontal motion unless a spring has just started a slide.
					dx = 0;
				}

				if(col.info.needle == true)
				{
					// 針だったら
					isGameover = true;
				}
			} else
			{
				// 当たらなかったら
				obj.transform.Translate(dx,0,0);
				
			}
		}

		// 下向きの移動
		bool stand = false;

		pos = obj.transform.position;

		// Gravity is skipped only during a held, still-rising jump.
		if((state != PlayerState.Jump) || (jumpCount >= JUMPUP_COUNT))
		{
			// カウントが減って地に足がついているか
			dy += GRAVITY;
		}

		col = manager.CheckCollision(new Rect(pos.x - COLL_WIDTH / 2,pos.y,
									COLL_WIDTH,COLL_HEIGHT),
									new Rect(pos.x - COLL_WIDTH / 2,pos.y + dy,
									COLL_WIDTH,COLL_HEIGHT));

		if(col != null)
		{
			// 当たっていたら
			if(dy > 0)
			{
				// On hitting a ceiling, the head is placed one unit below the block's bottom.
				obj.transform.position = new Vector3(pos.x,
										   col.bottom - COLL_HEIGHT - 1,
										   pos.z);
				// 上向のジャンプ台だったら
				if(col.info.springDown == true)
				{
					// A spring on the underside of a ceiling throws the player down at twice the
					// jump speed.
					dy = -JUMP_SPEED * 2;
					// もうジャンプできない
					jumpCount = JUMPUP_COUNT;
				} else
				{
					dy = 0;
				}
			} else
			{
				// On landing, the feet are placed exactly on the tile's top.
				obj.transform.position = new Vector3(pos.x,
										   col.top,
										   pos.z);
				// 下向きのジャンプ台だったら
				if(col.info.springUp == true)
				{
					// An upward spring launches at 6 per frame. stand stays false, so the state
					// stays Jump and gravity applies at once.
					dy = JUMP_SPEED * 2;
					// もうジャンプできない
					jumpCount = JUMPUP_COUNT;

					AudioManager.Spring();
				} else
				{
					dy = 0;

					// 下向きに行って止まっているので立っている判定
					stand = true;

					// Floor effects are taken only from the tile landed on normally, not from
					// springs.
					isIce = col.info.ice;
					isLeftMv = col.info.leftMv;
					isRightMv = col.info.rightMv;
				}
				if(col.info.chip == MapChip.None)
				{
					// 海だったら
					isGameover = true;
				}
			}

			// The goal is checked on any vertical contact, whether ceiling or floor.
			if(col.info.chip == MapChip.Goal)
			{
				// ゴールポイントだったら
				isGoal = true;
			}
			if(col.info.needle == true)
			{
				// 針だったら
				isGameover = true;
			}
		} else
		{
			// 当たらなかったら
			obj.transform.Translate(0,dy,0);			
		}

		// 状態更新
		if(stand == false)
		{
			// 立っていなかったらジャンプ状態に
			if(dy < 0)
			{
				// ジャンプ上昇しない
				jumpCount = JUMPUP_COUNT;
			}
			// Walking off a ledge lands here with dy below zero, so jumpCount is forced full and
			// the fall uses gravity straight away.
			state = PlayerState.Jump;
		} else
		{
			// 立っていたら立ち状態に
			if(state == PlayerState.Jump)
			{
				// ただし、ジャンプしていたら
				if(dx > 0)
				{
					// 右方向に行っていたら
					isRight = true;
					// Landing with horizontal speed goes straight to walking and plays the step
					// sound.
					state = PlayerState.Walk1;
					AudioManager.Ground();
				} else if(dx < 0)
				{
					// 左方向に行っていたら
					isRight = false;
					state = PlayerState.Walk1;
					AudioManager.Ground();
				} else
				{
					state = PlayerState.Stand;
				}
			}
		}
	}

	// カメラの位置
	public Vector3 GetCameraPosition()
	{
		// The camera aims 64 units above the player's feet.
		return new Vector3(obj.transform.position.x,
						   obj.transform.position.y + CAMERA_Y,
						   obj.transform.position.z);
	}

	// 位置をセットする
	public void SetPosition(Vector3 aPos)
	{
		// 次更新毎の位置をセットすると当たり判定で有効になる
		nextPos = aPos;
	}

	//---
	// 入力を受け取る関数達

	// 左方向進む入力
	public void MoveLeft()
	{
		// Inputs accumulate until the end of Update clears them.
		input |= (int)PlayerInput.Left;
	}
	// 右方向進む入力
	public void MoveRight()
	{
		input |= (int)PlayerInput.Right;
	}
	// ジャンプ入力
	public void MoveJump()
	{
		input |= (int)PlayerInput.Jump;
	}
	// 攻撃
	public void MoveAttack()
	{
		input |= (int)PlayerInput.Attack;
	}

	//---
	// 入力判定関数達

	// 入力なし
	bool IsInputNo()
	{
		return (input == (int)PlayerInput.None);
	}
	// 左方向進む入力
	bool IsInputLeft()
	{
		return ((input & (int)PlayerInput.Left) != 0);
	}
	// 右方向進む入力
	bool IsInputRight()
	{
		return ((input & (int)PlayerInput.Right) != 0);
	}
	// ジャンプ入力
	bool IsInputJump()
	{
		return ((input & (int)PlayerInput.Jump) != 0);
	}
	// 攻撃
	bool IsInputAttack()
	{
		return ((input & (int)PlayerInput.Attack) != 0);
	}

	// プレイヤーの位置
	public Vector3 GetPosition()
	{
		return obj.transform.position;
	}
	public Rect GetRect()
	{
		// This is the same box used for map collision.
		return new Rect(GetPosition().x - COLL_WIDTH / 2,GetPosition().y,
						COLL_WIDTH,COLL_HEIGHT);
	}

	// プレイヤーの攻撃判定
	public bool CheckAttack(Rect aRect)
	{
		return GetRect().Overlaps(aRect);
	}

	// 攻撃を消した時の処理
	public void DeleteAttackObj()
	{
		// Called by each player shot as it is removed; this frees a slot for UpdateAttack.
		attackObjCount--;
	}
}
