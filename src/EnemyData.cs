/*
 * Represents one placed enemy and serves two roles. In the map editor it is built by the
 * single-argument constructor and filled by ConvertEnemy from saved bytes. It is written back by
 * ConvertBinary, and its UI list rows come from the Create*List methods. In play it is built with
 * a kind and position, optionally themed by SetTheme, and then started by ActionInit. ActionInit
 * creates a Lua state, exposes this object's public script commands to it, and runs the Start
 * function once. Each later Update call then runs the Lua Update function, which drives movement
 * through UpdateMove and reads back this frame's collision flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NLua;

public class EnemyData
{
	/// <summary>
	/// The numeric value of each member is the tag byte written into the save data, so the order of
	/// members must not change or existing saves will be misread.
	/// </summary>
	private enum SaveIdEnum
	{
		/// <summary>
		/// Enemy is 0, which lets ConvertEnemy read the second leading zero byte from ConvertBinary
		/// as this tag.
		/// </summary>
		Enemy,
		Info,
		Data,
		PosX,
		PosY,
		Width,
		Height,
		Scale,
		UpdateFunc,
		StartFunc
	}

	EnemyManager manager;
	ActionManager actManager;
	GameObject obj;
	MeshRenderer rend;
    Mesh normalMesh, guardMesh;

	/// <summary>
	/// The hitbox is width by height; its horizontal middle sits centerX from the object's x, and
	/// its bottom edge sits under above the object's y (see GetRect).
	/// </summary>
	float width;
	float height;				//当たり判定
	float centerX;
	float under;

	EnemyEnum enemy;

	public Vector3 SavePosition;	//記録データ上の座標
	Vector3 startPosition;			//動的変数上の初期座標
	public byte EnemyScale;			//子エネミーの規模
	bool isDied;					//死亡したか？

	bool isRight;					//右を向いているか
	bool isGuard;					//ガード状態か

	/// <summary>
	/// These are set by UpdateMove when a move is stopped, cleared at the start of every Update,
	/// and read by the IsColl* script commands.
	/// </summary>
	CollisionData collLeft, collRight, collTop, collBottom;
	EnemyData collEnemyLeft, collEnemyRight, collEnemyTop, collEnemyBottom;

	float hp;						//体力
	bool isShowed;					//一度でも表示されたか？

    GameObject attackPrefab;

	/// <summary>
	/// Shared defaults for every enemy; SetInfoBase copies them so that editing one enemy's info
	/// never touches these instances.
	/// </summary>
	static Dictionary<EnemyDataInfoEnum, EnemyDataInfoListItem> infoBase = new Dictionary<EnemyDataInfoEnum, EnemyDataInfoListItem>
	{
		{EnemyDataInfoEnum.HP, new EnemyDataInfoListItemNum("体力", 10)},
        {EnemyDataInfoEnum.Invisible, new EnemyDataInfoListItemBool("無敵", false)},
        {EnemyDataInfoEnum.ShowStart, new EnemyDataInfoListItemBool("表示されるまで停止", false)},
        {EnemyDataInfoEnum.BlockColl, new EnemyDataInfoListItemBool("ブロック当たり判定", true)},
        {EnemyDataInfoEnum.EnemyColl, new EnemyDataInfoListItemBool("敵同士の当たり判定", false)},
        {EnemyDataInfoEnum.ColorData, new EnemyDataInfoListItemColor("色", Color.white)}
	};

	/// <summary>
	/// Each entry's third field becomes a Lua global name in ActionInit, assigned the fourth
	/// field's value unless a save or theme overrides it.
	/// </summary>
	static List<EnemyDataVarListItem> dataBase = new List<EnemyDataVarListItem>
	{
		new EnemyDataVarListItem(EnemyDataVarEnum.Speed, "移動速度", "speed", 1.0f),
		new EnemyDataVarListItem(EnemyDataVarEnum.Jump, "ジャンプ力", "jump", 3.0f),
		new EnemyDataVarListItem(EnemyDataVarEnum.Gravity, "重力", "gravity", -0.2f),
        new EnemyDataVarListItem(EnemyDataVarEnum.AtkSpeed, "攻撃速度", "atkspeed", 2.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.DX, "横移動距離", "dx", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.DY, "縦移動距離", "dy", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.State1, "状態1", "state1", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.State2, "状態2", "state2", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.State3, "状態3", "state3", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.State4, "状態4", "state4", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.State5, "状態5", "state5", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.State6, "状態6", "state6", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.State7, "状態7", "state7", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.State8, "状態8", "state8", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Counter1, "カウンタ1", "counter1", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Counter2, "カウンタ2", "counter2", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Counter3, "カウンタ3", "counter3", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Counter4, "カウンタ4", "counter4", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Counter5, "カウンタ5", "counter5", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Counter6, "カウンタ6", "counter6", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Counter7, "カウンタ7", "counter7", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Counter8, "カウンタ8", "counter8", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Data1, "データ1", "data1", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Data2, "データ2", "data2", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Data3, "データ3", "data3", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Data4, "データ4", "data4", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Data5, "データ5", "data5", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Data6, "データ6", "data6", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Data7, "データ7", "data7", 0.0f),
        new EnemyDataVarListItem(EnemyDataVarEnum.Data8, "データ8", "data8", 0.0f)
	};

	/// <summary>
	/// Per-enemy working copies, rebuilt from infoBase and dataBase and overwritten by ConvertEnemy
	/// or SetTheme.
	/// </summary>
	Dictionary<EnemyDataInfoEnum, EnemyDataInfoListItem> info = new Dictionary<EnemyDataInfoEnum, EnemyDataInfoListItem>();
	List<EnemyDataVarListItem> data = new List<EnemyDataVarListItem>();
	/// <summary>
	/// Number of built-in data entries; CreateDataList hides the delete button for rows below this
	/// index.
	/// </summary>
	int dataDefCount;

	EnemyFunc updateFunc;
	EnemyFunc startFunc;

	Lua lua;							//LuaのState
	LuaFunction luaUpdate;				//アップデート処理
	LuaFunction luaStart;				//始まったら実行される処理

	//エディット用コンストラクタ
	public EnemyData(EnemyManager aManager)
	{
		// This constructor leaves info, data, width, height and both functions unset, so
		// ConvertEnemy must run before any other use.
		manager = aManager;
		actManager = GameObject.Find("Manager").GetComponent<ActionManager>();

		dataDefCount = dataBase.Count;
		obj = new GameObject();
	}

	//アクション用コンストラクタ
	public EnemyData(EnemyManager aManager, EnemyEnum aEnemy, Vector3 aPosition, float aWidth, float aHeight)
	{
		manager = aManager;
		actManager = GameObject.Find("Manager").GetComponent<ActionManager>();

		enemy = aEnemy;

		// The position is snapped to whole blocks for saving; with a block size of 16, x = 37
		// floors to block 2.
		aPosition.x = Mathf.FloorToInt(aPosition.x / Include.BLOCK_SIZE);
		aPosition.y = Mathf.FloorToInt(aPosition.y / Include.BLOCK_SIZE);
		SavePosition = aPosition;
		EnemyScale = 1;

		// The world position is rebuilt from the block index, so block 2 with a block size of 16
		// sits at x = 40; y gets no offset.
		aPosition.x = aPosition.x * Include.BLOCK_SIZE + 8;
		aPosition.y = aPosition.y * Include.BLOCK_SIZE;

		obj = new GameObject();
		obj.transform.position = aPosition;

		width = aWidth;
		height = aHeight;

		// Both tables must be filled before SetTheme or ActionInit, which read info and data.
		SetInfoBase();
		SetDataBase();

		dataDefCount = dataBase.Count;

		// Fresh functions are created here because SetTheme and ConvertBinary expect both to be
		// non-null.
		updateFunc = new EnemyFunc(manager, "アップデート処理", "Update");
		startFunc = new EnemyFunc(manager, "開始処理", "Start");
	}

	//普通のプロパティ系
	public float Width
	{
		get {return width;}
	}
	public float Height
	{
		get {return height;}
	}
	public EnemyEnum Enemy
	{
		get {return enemy;}
	}
	public bool IsDied
	{
		get {return isDied;}
	}
	public Dictionary<EnemyDataInfoEnum, EnemyDataInfoListItem> Info
	{
		get {return info;}
	}

    public List<EnemyDataVarListItem> Data
    {
        get { return data; }
    }

	//当たり判定関係
	public void SetRect(float aX, float aY, float aWidth, float aHeight)
	{
		// The x and y arguments are stored as hitbox offsets, not as world coordinates.
		centerX = aX;
		under = aY;
		width = aWidth;
		height = aHeight;
	}

	public Rect GetRect()
	{
		// With the object at (100, 50), centerX 0, under 0, width 10 and height 20, this gives a
		// rect from (95, 50) of size 10 by 20.
		return new Rect(obj.transform.position.x + centerX - width/2, obj.transform.position.y + under, width, height);
	}

	void SetInfoBase()
	{
		// Each entry is rebuilt by its type so the copy holds its own value; a type not listed
		// here is silently left out.
		info.Clear();
		foreach (EnemyDataInfoEnum wKey in infoBase.Keys)
		{
			switch (infoBase[wKey].type)
			{
				case EnemyDataInfoListEnum.Bool:
					info.Add(wKey, new EnemyDataInfoListItemBool(infoBase[wKey].name, infoBase[wKey].GetBool()));
					break;
				case EnemyDataInfoListEnum.Number:
					info.Add(wKey, new EnemyDataInfoListItemNum(infoBase[wKey].name, infoBase[wKey].GetNumber()));
					break;
				case EnemyDataInfoListEnum.ColorData:
					info.Add(wKey, new EnemyDataInfoListItemColor(infoBase[wKey].name, infoBase[wKey].GetColor()));
					break;
			}
		}
	}

	//データベース初期化
	void SetDataBase()
	{
		// The copy keeps type, display name, Lua name and value, so edits change only this enemy.
		data.Clear();
		for (int i = 0; i < dataBase.Count; i++)
		{
			data.Add(new EnemyDataVarListItem(dataBase[i].type, dataBase[i].name, dataBase[i].var, dataBase[i].data));
		}
	}

	//テーマは特殊
	public void SetTheme(EnemyThemeEnum aTheme)
	{
		// Theme settings overwrite info, data and both function bodies in place, so call this
		// after construction and before ActionInit.
		EnemyTheme.SetInfo(aTheme, info);
		EnemyTheme.SetData(aTheme, data);

		EnemyTheme.SetUpdateFunc(aTheme, updateFunc, data);
		EnemyTheme.SetStartFunc(aTheme, startFunc, data);
	}

	public void ActionInit()
	{
		// Resets all per-run state so that ActionInit can start a run over; the start position is
		// rebuilt from SavePosition with the same +8 x offset used for placement.
		isDied = false;
        isGuard = false;

		hp = info[EnemyDataInfoEnum.HP].GetNumber();
		isShowed = false;

		//動的変数初期化
		startPosition.x = SavePosition.x * Include.BLOCK_SIZE + 8;
		startPosition.y = SavePosition.y * Include.BLOCK_SIZE;

        //攻撃弾をロード
        attackPrefab = (GameObject)Resources.Load("Prefabs/action/AttackEnemy");

		//LUA初期化
		lua = new Lua();

		// Everything registered below binds to this instance, and each lookup is by method name,
		// so renaming a public command also renames it in Lua scripts.
		UnityExpand.LoadUnityExpand(lua);

		lua.RegisterFunction("SetStartPositionX", this, GetType().GetMethod("SetStartPositionX"));
		lua.RegisterFunction("SetStartPositionY", this, GetType().GetMethod("SetStartPositionY"));
		lua.RegisterFunction("SetPositionX", this, GetType().GetMethod("SetPositionX"));
		lua.RegisterFunction("SetPositionY", this, GetType().GetMethod("SetPositionY"));
		lua.RegisterFunction("SetLeftDirection", this, GetType().GetMethod("SetLeftDirection"));
		lua.RegisterFunction("SetRightDirection", this, GetType().GetMethod("SetRightDirection"));
        lua.RegisterFunction("Guard", this, GetType().GetMethod("Guard"));
        lua.RegisterFunction("GuardCancel", this, GetType().GetMethod("GuardCancel"));
		lua.RegisterFunction("Foward", this, GetType().GetMethod("Foward"));
		lua.RegisterFunction("Up", this, GetType().GetMethod("Up"));
        lua.RegisterFunction("AttackPlayer", this, GetType().GetMethod("AttackPlayer"));
        lua.RegisterFunction("AttackStraight", this, GetType().GetMethod("AttackStraight"));

		lua.RegisterFunction("GetPosition", this, GetType().GetMethod("GetPosition"));
		lua.RegisterFunction("GetStartPosition", this, GetType().GetMethod("GetStartPosition"));
		lua.RegisterFunction("GetPlayerPosition", this, GetType().GetMethod("GetPlayerPosition"));
        lua.RegisterFunction("IsCollLeft", this, GetType().GetMethod("IsCollLeft"));
        lua.RegisterFunction("IsCollRight", this, GetType().GetMethod("IsCollRight"));
        lua.RegisterFunction("IsCollTop", this, GetType().GetMethod("IsCollTop"));
        lua.RegisterFunction("IsCollBottom", this, GetType().GetMethod("IsCollBottom"));

        lua.RegisterFunction("Sin", this, GetType().GetMethod("Sin"));
        lua.RegisterFunction("Cos", this, GetType().GetMethod("Cos"));
        lua.RegisterFunction("Tan", this, GetType().GetMethod("Tan"));
        
        lua.RegisterFunction("Asin", this, GetType().GetMethod("Asin"));
        lua.RegisterFunction("Acos", this, GetType().GetMethod("Acos"));
        lua.RegisterFunction("Atan", this, GetType().GetMethod("Atan"));

		//変数セットLUA
		string wLua = "UnityEngine = luanet.UnityEngine\nSystem = luanet.System\nVector2 = UnityEngine.Vector2\n\n";
		// Each data entry becomes a Lua global, e.g. "speed = 1" and "gravity = -0.2" with the
		// defaults.
		for (int i = 0; i < data.Count; i++)
		{
			// Invariant culture keeps a dot as the decimal separator, which Lua needs whatever the
			// system locale is.
			wLua += data[i].var + " = " + data[i].data.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n";
		}
		lua.DoString(wLua, "chunk");

		//関数
		Debug.Log(startFunc.GenerateLua(this));
		// Both chunks only define functions, and they must run before GetFunction can find Start
		// and Update.
		lua.DoString(startFunc.GenerateLua(this), "chunk");
		Debug.Log(updateFunc.GenerateLua(this));
		lua.DoString(updateFunc.GenerateLua(this), "chunk");

		// Update later calls luaUpdate, so Update must not run before this method.
		luaUpdate = lua.GetFunction("Update");
		luaStart = lua.GetFunction("Start");

		// Start runs exactly once per ActionInit, after all globals and commands exist.
		luaStart.Call();
	}

	public void Destroy()
	{
		// The Lua state exists only after ActionInit, so an editor-only enemy skips the close.
		if (lua != null)
		{
			lua.Close();
		}
		GameObject.Destroy(obj);
	}

	public void CreateObj(Mesh aMesh, Mesh aGMesh)
	{
		// A renderer is added each time this is called, so call it once per object.
		rend = obj.AddComponent<MeshRenderer>();
		rend.material = Resources.Load("Materials/Enemy") as Material;
		rend.material.mainTexture = Resources.Load("Textures/enemy") as Texture;
        rend.sortingOrder = Include.ORDER_ENEMY;
		obj.AddComponent<MeshFilter>().mesh = aMesh;
        // Both meshes are kept so that Guard and GuardCancel can swap the MeshFilter's mesh.
        normalMesh = aMesh;
        guardMesh = aGMesh;
	}

	public void SetColor(Vector4 aSrc, bool aDst)
	{
		// The source color always changes; only when aDst is true is it also stored into
		// ColorData, which makes ConvertBinary save it.
		rend.material.SetVector("_SrcColor1", aSrc);

		if (aDst == true)
		{
			(info[EnemyDataInfoEnum.ColorData] as EnemyDataInfoListItemColor).value = aSrc;
			rend.material.SetVector("_DstColor1", aSrc);
		}
	}

	void Die()
	{
		// Only hidden, not destroyed; Update returns at once afterwards and the object stays until
		// Destroy.
		isDied = true;
		obj.SetActive(false);
	}

	public void Update()
	{
		// Dead enemies run no script and keep their last collision flags.
		if (isDied == true) return;

		//始まる前からある表示で始まる
		if (info[EnemyDataInfoEnum.ShowStart].GetBool() == true && isShowed == false)
		{
			// isShowed latches, so once the enemy has been on screen it keeps updating even after
			// it leaves the screen.
			if (IsShow() == true)
			{
				isShowed = true;
			}
			else
			{
				return;
			}
		}
		// Flags are cleared before the script runs, so IsColl* only report stops caused by moves
		// made during this frame's Update.
		collLeft = collRight = collTop = collBottom = null;
		collEnemyLeft = collEnemyRight = collEnemyTop = collEnemyBottom = null;
		luaUpdate.Call();

	}

	//エネミーをエネミータイプに変換
	public void ConvertEnemyType(EnemyEnum aEnemy)
	{
		enemy = aEnemy;
	}

	public void ConvertEnemy(byte[] aBin)
	{
		// Index 0 is skipped; each record is then a tag byte followed by its payload, and records
		// repeat until the array ends.
		int i = 1;
		// Both functions are cleared so that only the saved functions survive; a missing start
		// function is rebuilt below.
		updateFunc = null;
		startFunc = null;

		//通常0は配置された時しか通らない
		while (i < aBin.Length)
		{
			int wCount;
			byte[] wTmp;
			// A tag value outside SaveIdEnum matches no case, so only its tag byte is consumed.
			switch ((SaveIdEnum)aBin[i++])
			{
				case SaveIdEnum.Enemy:
					// Two-byte big-endian id, e.g. bytes 0x01 0x02 give 258, which is then mapped
					// to an enemy kind by the manager.
					enemy = manager.ConvertSaveToEnemy((aBin[i] << 8) + aBin[i+1]);
					i += 2;
					break;
				case SaveIdEnum.Info:
					// Info is reset to defaults first, so keys absent from the save keep their
					// default values.
					SetInfoBase();
					wCount = (aBin[i] << 8) + aBin[i+1];
					i += 2;
					//まずBaseをEnemDataに反映
					for (int j = 0; j < wCount; j++)
					{
						EnemyDataInfoEnum wId = (EnemyDataInfoEnum)((aBin[i] << 8) + aBin[i+1]);
						i += 2;
						// The key must exist in infoBase, since the item type decides how many
						// bytes follow: 1 for Bool and Number, 16 for ColorData.
						switch (infoBase[wId].type)
						{
							case EnemyDataInfoListEnum.Bool:
								info[wId] = new EnemyDataInfoListItemBool(infoBase[wId].name, aBin[i++] == 1);
								break;
							case EnemyDataInfoListEnum.Number:
								// Numbers are stored as one byte, so a loaded HP is a whole number
								// from 0 to 255.
								info[wId] = new EnemyDataInfoListItemNum(infoBase[wId].name, aBin[i++]);
								break;
							case EnemyDataInfoListEnum.ColorData:
								// Four 4-byte floats in x, y, z, w order, decoded with
								// BitConverter in the platform's byte order, matching
								// ConvertBinary.
								wTmp = new byte[16]{aBin[i], aBin[i+1], aBin[i+2], aBin[i+3], aBin[i+4], aBin[i+5], aBin[i+6], aBin[i+7], aBin[i+8], aBin[i+9], aBin[i+10], aBin[i+11], aBin[i+12], aBin[i+13], aBin[i+14], aBin[i+15]};i += 16;
								info[wId] = new EnemyDataInfoListItemColor(infoBase[wId].name, 
									new Vector4(System.BitConverter.ToSingle(wTmp, 0),
									System.BitConverter.ToSingle(wTmp, 4),
									System.BitConverter.ToSingle(wTmp, 8),
									System.BitConverter.ToSingle(wTmp, 12)));
								break;
						}
					}
					break;
				case SaveIdEnum.Data:
					// Data is reset to defaults first; each saved record then overwrites a
					// matching entry by type.
					SetDataBase();
					wCount = (aBin[i] << 8) + aBin[i+1];
					i += 2;
					//まずBaseをEnemDataに反映
					for (int j = 0; j < wCount; j++)
					{
						EnemyDataVarEnum wVar = (EnemyDataVarEnum)((aBin[i] << 8) + aBin[i+1]);
						i += 2;
						// Records whose type has no entry still take their 4 value bytes, so the
						// following records stay aligned.
						EnemyDataVarListItem wItem = data.Find(d => d.type == wVar);

						//存在するデータに値を再設定
						if (wItem != null)
						{
							wTmp = new byte[4] {aBin[i], aBin[i+1], aBin[i+2], aBin[i+3]}; i += 4;
							wItem.data = System.BitConverter.ToSingle(wTmp, 0);
						}
						else
						{
							i += 4;
						}
					}
					break;
				case SaveIdEnum.PosX:
					// Positions are stored as one byte each, in block units, so only blocks 0 to
					// 255 round-trip.
					SavePosition.x = aBin[i++];
					break;
				case SaveIdEnum.PosY:
					SavePosition.y = aBin[i++];
					break;
				case SaveIdEnum.Width:
					width = aBin[i++];
					break;
				case SaveIdEnum.Height:
					height = aBin[i++];
					break;
				case SaveIdEnum.Scale:
					EnemyScale = aBin[i++];
					break;
				case SaveIdEnum.UpdateFunc:
					// The function body is length-prefixed with two big-endian bytes, then copied
					// out and parsed separately.
					wCount = (aBin[i] << 8) + aBin[i+1];
					i += 2;
					wTmp = new byte[wCount];
					System.Array.Copy(aBin, i, wTmp, 0, wCount);
					updateFunc = new EnemyFunc(manager);
					updateFunc.ConvertFunc(wTmp);
					updateFunc.luaName = "Update";
					i += wCount;
					break;
				case SaveIdEnum.StartFunc:
					wCount = (aBin[i] << 8) + aBin[i+1];
					i += 2;
					wTmp = new byte[wCount];
					System.Array.Copy(aBin, i, wTmp, 0, wCount);
					startFunc = new EnemyFunc(manager);
					startFunc.ConvertFunc(wTmp);
					startFunc.luaName = "Start";
					i += wCount;
					break;
			}
		}

		// A save without a start record still gets a start function, so ActionInit and
		// CreateFuncList can use it.
		if (startFunc == null)
		{
			startFunc = new EnemyFunc(manager, "開始処理", "Start");
		}

		// The object is moved to the loaded block position, using the same +8 x offset as the
		// constructors.
		obj.transform.position = new Vector3(SavePosition.x * Include.BLOCK_SIZE + 8, SavePosition.y * Include.BLOCK_SIZE);
	}

	//ファイル保存用
	public List<byte> ConvertBinary()
	{
		// Layout: two zero bytes, enemy id, then tagged records for PosX, PosY, Scale, Info, Data,
		// UpdateFunc and StartFunc, each read back by ConvertEnemy.
		List<byte> wBin = new List<byte>();

		//圧縮開始ビットを入れる
		wBin.Add(0);
		// ConvertEnemy skips the first zero and reads this second one as the Enemy tag.
		wBin.Add(0);

		//エネミー
		int wId = manager.ConvertEnemyToSave(enemy);
		// The id is split high byte first, so 258 is written as 0x01 0x02.
		wBin.Add((byte)(wId >> 8));
		wBin.Add((byte)(wId & 0xFF));

		//X
		wBin.Add((byte)SaveIdEnum.PosX);
		// The saved position is already a whole block index; rounding and the byte cast keep one
		// byte per axis.
		wBin.Add((byte)Mathf.RoundToInt(SavePosition.x));
		//Y
		wBin.Add((byte)SaveIdEnum.PosY);
		wBin.Add((byte)Mathf.RoundToInt(SavePosition.y));

		//Scale
		wBin.Add((byte)SaveIdEnum.Scale);
		wBin.Add(EnemyScale);

		//Info
		wBin.Add((byte)SaveIdEnum.Info);
		// The count goes in two bytes; key order does not matter, since reading looks each key up
		// by value.
		ushort wCount = (ushort)info.Count;
		wBin.Add((byte)(wCount >> 8));
		wBin.Add((byte)(wCount & 0xFF));
		foreach (EnemyDataInfoEnum wKey in info.Keys)
		{
			wBin.Add((byte)((int)wKey >> 8));
			wBin.Add((byte)((int)wKey & 0xFF));

			switch (info[wKey].type)
			{
				case EnemyDataInfoListEnum.Number:
					// The cast keeps only a single byte, matching the one-byte read in
					// ConvertEnemy.
					wBin.Add((byte)info[wKey].GetNumber());
					break;
				case EnemyDataInfoListEnum.Bool:
					wBin.Add(info[wKey].GetBool() ? (byte)1 : (byte)0);
					break;
				case EnemyDataInfoListEnum.ColorData:
					// Each color component is written as 4 bytes from BitConverter, x then y then
					// z then w, for 16 bytes in all.
					byte[] wTmp = System.BitConverter.GetBytes(info[wKey].GetColor().x);
					wBin.Add(wTmp[0]);
					wBin.Add(wTmp[1]);
					wBin.Add(wTmp[2]);
					wBin.Add(wTmp[3]);
					wTmp = System.BitConverter.GetBytes(info[wKey].GetColor().y);
					wBin.Add(wTmp[0]);
					wBin.Add(wTmp[1]);
					wBin.Add(wTmp[2]);
					wBin.Add(wTmp[3]);
					wTmp = System.BitConverter.GetBytes(info[wKey].GetColor().z);
					wBin.Add(wTmp[0]);
					wBin.Add(wTmp[1]);
					wBin.Add(wTmp[2]);
					wBin.Add(wTmp[3]);
					wTmp = System.BitConverter.GetBytes(info[wKey].GetColor().w);
					wBin.Add(wTmp[0]);
					wBin.Add(wTmp[1]);
					wBin.Add(wTmp[2]);
					wBin.Add(wTmp[3]);
					break;
			}
		}

		//Data
		wBin.Add((byte)SaveIdEnum.Data);
		// Every data entry is written, including those still at their defaults.
		wCount = (ushort)data.Count;
		wBin.Add((byte)(wCount >> 8));
		wBin.Add((byte)(wCount & 0xFF));
		foreach (EnemyDataVarListItem wItem in data)
		{
			wBin.Add((byte)((int)wItem.type >> 8));
			wBin.Add((byte)((int)wItem.type & 0xFF));

			// Each value takes 4 bytes in the platform's byte order, matching
			// BitConverter.ToSingle on load.
			byte[] wTmp = System.BitConverter.GetBytes(wItem.data);
			wBin.Add(wTmp[0]);
			wBin.Add(wTmp[1]);
			wBin.Add(wTmp[2]);
			wBin.Add(wTmp[3]);
		}

		List<byte> wFunc;

		//Update
		wBin.Add((byte)SaveIdEnum.UpdateFunc);
		// The function bytes are prefixed by their length in two bytes, high byte first.
		wFunc = updateFunc.ConvertBinary();
		wBin.Add((byte)((wFunc.Count >> 8) & 0xFF));
		wBin.Add((byte)(wFunc.Count & 0xFF));
		wBin.AddRange(wFunc);

		wBin.Add((byte)SaveIdEnum.StartFunc);
		wFunc = startFunc.ConvertBinary();
		wBin.Add((byte)((wFunc.Count >> 8) & 0xFF));
		wBin.Add((byte)(wFunc.Count & 0xFF));
		wBin.AddRange(wFunc);

		return wBin;
	}

	//エネミーの位置
	public void SetPosition(Vector3 aPos)
	{
		// Floors the position to a block index and then places the object on that block, as the
		// action constructor does.
		aPos.x = Mathf.FloorToInt(aPos.x / Include.BLOCK_SIZE);
		aPos.y = Mathf.FloorToInt(aPos.y / Include.BLOCK_SIZE);
		SavePosition = aPos;

		aPos.x = aPos.x * Include.BLOCK_SIZE + 8;
		aPos.y = aPos.y * Include.BLOCK_SIZE;
		// Depth is kept from the current object, so only x and y move.
		aPos.z = obj.transform.position.z;
		obj.transform.position = aPos;
	}

	bool IsShow()
	{
		
		// The world position goes to screen space; the enemy counts as visible unless that point
		// is more than width beyond the left or right screen edge or more than height beyond the
		// top or bottom edge.
		Vector3 wPos = Camera.main.WorldToScreenPoint(GetPosition());
		if (wPos.x + width < 0 || wPos.y + height < 0 ||
			wPos.x - width > Screen.width || wPos.y - height > Screen.height)
		{
			return false;
		}
		return true;
	}

	//プレイーやーがあたった時の処理
	public bool Damage()
	{
        // Guarding or an invincible flag absorbs the hit, returns false and leaves hp unchanged.
        if (!isGuard && !info[EnemyDataInfoEnum.Invisible].GetBool())
        {
            hp--;

            // With the default HP of 10, the tenth counted hit kills the enemy.
            if (hp <= 0)
            {
                Die();
            }

            // True is returned for every counted hit, including the one that kills.
            return true;
        }

        return false;
	}

	/// <summary>
	/// Display names are returned in data order, matching the indices used by CreateDataList.
	/// </summary>
	public List<string> GetDataList()
	{
		List<string> wRet = new List<string>();

		for (int i = 0; i < data.Count; i++)
		{
			wRet.Add(data[i].name);
		}

		return wRet;
	}

	public string GetVar(string aName)
	{
		// The lookup is by display name and returns the Lua variable name, or an empty string when
		// no entry matches.
		EnemyDataVarListItem wItem = data.Find(d => d.name == aName);

		if (wItem != null)
		{
			return wItem.var;
		}

		return string.Empty;
	}

	public void CreateInfoList(GameObject aList)
	{
		//Popに入っている可能性のあるNullを削除
		foreach (Transform wChild in aList.transform) GameObject.Destroy(wChild.gameObject);

		// Each row is built from one prefab, with an info button bound to the live info item, so
		// edits made through the button change this enemy directly.
		GameObject wPrefab = (GameObject)Resources.Load("Prefabs/mapedit/FuncItemBase");
		foreach (EnemyDataInfoEnum wKey in info.Keys)
		{
			GameObject wNew = GameObject.Instantiate(wPrefab);
			GameObject wListButton = wNew.transform.FindChild("Button").gameObject;
			GameObject wDelButton = wNew.transform.FindChild("DelButton").gameObject;

			Text wText = wListButton.transform.FindChild("Text").gameObject.GetComponent<Text>();
			MapeditEnemyInfoButton wListButtonBtn = wListButton.AddComponent<MapeditEnemyInfoButton>();

			wText.text = info[wKey].DisplayString();
			wListButtonBtn.InfoItem = info[wKey];
			wListButtonBtn.ListText = wText;

			// Info rows cannot be deleted, so every delete button is hidden.
			wDelButton.SetActive(false);
			wNew.transform.SetParent(aList.transform);
			wNew.transform.localScale = Vector3.one;
		}
	}

	public void CreateDataList(GameObject aList)
	{
		//Popに入っている可能性のあるNullを削除
		foreach (Transform wChild in aList.transform) GameObject.Destroy(wChild.gameObject);

		GameObject wPrefab = (GameObject)Resources.Load("Prefabs/mapedit/FuncItemBase");
		for (int i = 0; i < data.Count; i++)
		{
			GameObject wNew = GameObject.Instantiate(wPrefab);
			GameObject wListButton = wNew.transform.FindChild("Button").gameObject;
			GameObject wDelButton = wNew.transform.FindChild("DelButton").gameObject;

			Text wText = wListButton.transform.FindChild("Text").gameObject.GetComponent<Text>();
			MapeditEnemyDataButton wListButtonBtn = wListButton.AddComponent<MapeditEnemyDataButton>();

			wText.text = data[i].DisplayString();
			wListButtonBtn.DataItem = data[i];
			wListButtonBtn.ListText = wText;

			// Built-in entries cannot be deleted; only entries past dataDefCount keep their delete
			// button.
			if (i < dataDefCount)
			{
				wDelButton.SetActive(false);
			}
			wNew.transform.SetParent(aList.transform);
			wNew.transform.localScale = Vector3.one;
		}
	}

	public void CreateFuncList(GameObject aList)
	{
		//Popに入っている可能性のあるNullを削除
		foreach (Transform wChild in aList.transform) GameObject.Destroy(wChild.gameObject);

		GameObject wPrefab = (GameObject)Resources.Load("Prefabs/mapedit/FuncItemBase");

		{//Update
			// There are always exactly two rows, Update then Start, and both bind to the current
			// function objects and hide deletion.
			GameObject wNew = GameObject.Instantiate(wPrefab);
			GameObject wListButton = wNew.transform.FindChild("Button").gameObject;
			GameObject wDelButton = wNew.transform.FindChild("DelButton").gameObject;

			Text wText = wListButton.transform.FindChild("Text").gameObject.GetComponent<Text>();
			MapeditEnemyFuncButton wListButtonBtn = wListButton.AddComponent<MapeditEnemyFuncButton>();

			wText.text = updateFunc.name;
			wListButtonBtn.func = updateFunc;

			wDelButton.SetActive(false);
			wNew.transform.SetParent(aList.transform);
			wNew.transform.localScale = Vector3.one;
		}

		{//Start
			GameObject wNew = GameObject.Instantiate(wPrefab);
			GameObject wListButton = wNew.transform.FindChild("Button").gameObject;
			GameObject wDelButton = wNew.transform.FindChild("DelButton").gameObject;

			Text wText = wListButton.transform.FindChild("Text").gameObject.GetComponent<Text>();
			MapeditEnemyFuncButton wListButtonBtn = wListButton.AddComponent<MapeditEnemyFuncButton>();

			wText.text = startFunc.name;
			wListButtonBtn.func = startFunc;

			wDelButton.SetActive(false);
			wNew.transform.SetParent(aList.transform);
			wNew.transform.localScale = Vector3.one;
		}
	}

	//エディット時表示に変化がある場合
	public void UpdateInfoData()
	{
		// Sends the stored color to the shader as the destination color after an edit in the info
		// list.
		rend.material.SetVector("_DstColor1", info[EnemyDataInfoEnum.ColorData].GetColor());
	}

	//アクション用移動
	void UpdateMove(float dx, float dy)
	{
		// The move is split into a horizontal step and then a vertical step, each stopped by
		// blocks or other enemies.
		CollisionData wColl;
		EnemyData wEnemy;
		Vector3 wPos = obj.transform.position;


		//横移動のときのみ
		if (dx != 0)
		{
			//マップとの当たり判定
			wColl = actManager.CheckCollision(
				new Rect(wPos.x + centerX - width/2, wPos.y + under, width, height),
				new Rect(wPos.x + centerX - width/2 + dx, wPos.y + under, width, height));

			// A block hit counts only when BlockColl is on; otherwise the enemy check runs if
			// EnemyColl is on, and if neither stops the move, the full dx is applied.
			if (wColl != null && info[EnemyDataInfoEnum.BlockColl].GetBool() == true)
			{

				//右へ動いている場合
				if (dx > 0)
				{
					// The hitbox's right edge ends 1 unit left of the block's left edge: xMax = x
					// + centerX + width/2 = wColl.left - 1.
					obj.transform.position = new Vector3(wColl.left - centerX - width/2 - 1, wPos.y, wPos.z);

					collRight = wColl;
				}
				else
				{
					// The hitbox's left edge lands exactly on the block's right edge, since xMin =
					// x + centerX - width/2 = wColl.right.
					obj.transform.position = new Vector3(wColl.right - centerX + width/2, wPos.y, wPos.z);
					collLeft = wColl;
				}
			}
			else if (info[EnemyDataInfoEnum.EnemyColl].GetBool() == true)
			{
				// The manager receives this instance and the moved rect, and returns the enemy the
				// moved rect would touch, or null.
				wEnemy = manager.CheckCollision(
					new Rect(wPos.x + centerX - width/2 + dx, wPos.y + under, width, height),
					this);

				if (wEnemy != null)
				{
					//右へ動いている場合
					if (dx > 0)
					{
						obj.transform.position = new Vector3(wEnemy.GetRect().xMin - centerX - width/2 - 1, wPos.y, wPos.z);
						collEnemyRight = wEnemy;
					}
					else
					{
						obj.transform.position = new Vector3(wEnemy.GetRect().xMax - centerX + width/2, wPos.y, wPos.z);
						collEnemyLeft = wEnemy;
					}
				}
				else
				{
					obj.transform.Translate(dx, 0, 0);
				}
			}
			else
			{
				obj.transform.Translate(dx, 0, 0);
			}
		}

		// The position is read again so that the vertical test uses the result of the horizontal
		// step.
		wPos = obj.transform.position;
		// The test is made even when dy is 0, but its result is only used inside the dy branch
		// below.
		wColl = actManager.CheckCollision(
			new Rect(wPos.x + centerX - width/2, wPos.y + under, width, height),
			new Rect(wPos.x + centerX - width/2, wPos.y + under + dy, width, height));

		if (dy != 0)
		{
			if (wColl != null && info[EnemyDataInfoEnum.BlockColl].GetBool() == true)
			{
				if (dy > 0)
				{
					// Moving up puts the hitbox's top edge (y + under + height) at wColl.bottom.
					obj.transform.position = new Vector3(wPos.x, wColl.bottom - under - height, wPos.z);

					collTop = wColl;
				}
				else
				{
					// Moving down puts the hitbox's bottom edge (y + under) on wColl.top.
					obj.transform.position = new Vector3(wPos.x, wColl.top - under, wPos.z);
					collBottom = wColl;
				}
			}
			else if (info[EnemyDataInfoEnum.EnemyColl].GetBool() == true)
			{
				wEnemy = manager.CheckCollision(
					new Rect(wPos.x + centerX - width/2, wPos.y + under + dy, width, height),
					this);

				if (wEnemy != null)
				{
					if (dy > 0)
					{
						// Same stop rule as for blocks, using the other enemy's rect edges.
						obj.transform.position = new Vector3(wPos.x, wEnemy.GetRect().yMin - under - height, wPos.z);
						collEnemyTop = wEnemy;
					}
					else
					{
						obj.transform.position = new Vector3(wPos.x, wEnemy.GetRect().yMax - under, wPos.z);
						collEnemyBottom = wEnemy;
					}
				}
				else
				{
					obj.transform.Translate(0, dy, 0);
				}
			}
			else
			{
				obj.transform.Translate(0, dy, 0);
			}
		}
	}

	//スクリプト命令

	//スタートの位置Xの変更	引数：座標X（float型小数点あり）
	public void SetStartPositionX(float aPos)
	{
		// The stored start position is only read back by GetStartPosition; it does not move the
		// object.
		startPosition.x = aPos;
	}

	//スタートの位置Yの変更	引数：座標Y（float型小数点あり）
	public void SetStartPositionY(float aPos)
	{
		startPosition.y = aPos;
	}

	//位置のX変更		引数： 座標X（float型小数点あり）
	public void SetPositionX(float aPos)
	{
		// Sets a world coordinate directly, with no collision check.
		obj.transform.position = new Vector3(aPos, obj.transform.position.y, obj.transform.position.z);
	}

	//位置のY変更		引数： 座標Y（float型小数点あり）
	public void SetPositionY(float aPos)
	{
		obj.transform.position = new Vector3(obj.transform.position.x, aPos, obj.transform.position.z);
	}

	//向きの変更		引数：なし
	public void SetLeftDirection()
	{
		// Facing left uses the mesh as is; facing right mirrors it with an x scale of -1, and
		// isRight decides the sign used by Foward.
		obj.transform.localScale = Vector3.one;
		isRight = false;
	}

	//向きの変更		引数：なし
	public void SetRightDirection()
	{
		obj.transform.localScale = new Vector3(-1, 1, 1);
		isRight = true;
	}

    //ガード状態に		引数：なし
    public void Guard()
    {
        // Guarding swaps in the guard mesh and makes Damage return false until GuardCancel.
        isGuard = true;
        obj.GetComponent<MeshFilter>().mesh = guardMesh;
    }

    //ガード解除		引数：なし
    public void GuardCancel()
    {
        isGuard = false;
        obj.GetComponent<MeshFilter>().mesh = normalMesh;
    }

	//前へ動く		引数：動く量（常時値は相対）
	public void Foward(float aMove)
	{
		// A positive amount moves the enemy in its facing direction, e.g. Foward(2) moves -2 in x
		// while facing left.
		if (isRight == true)
		{
			UpdateMove(aMove, 0);
		}
		else
		{
			UpdateMove(-aMove, 0);
		}
	}

	//上に動く		引数：動く量（常時値は相対）
	public void Up(float aMove)
	{
		// Positive moves go up in world y, and negative moves go down, e.g. when a script applies
		// gravity.
		UpdateMove(0, aMove);
	}

	//プレイヤの方へ攻撃する	値はプレイヤの方へと飛んでいくスピード
	public void AttackPlayer(float aSpeed)
	{
		// The shot starts at the enemy's x, half its height above its y, and the prefab must carry
		// an ActionAttackObj.
		GameObject wObj = GameObject.Instantiate(attackPrefab);
		ActionAttackObj wAct = wObj.GetComponent<ActionAttackObj>();
		wAct.ActManager = actManager;
		wObj.transform.position = new Vector3(GetPosition().x, GetPosition().y + height / 2);

		// The velocity is the unit vector toward the player times the speed: enemy (0,0), player
		// (3,4) and speed 2 give a distance of 5, DX 1.2 and DY 1.6.
		float wDis = Vector3.Distance(GetPosition(), GetPlayerPosition());

		wAct.DX = (GetPlayerPosition().x - GetPosition().x) * aSpeed / wDis;
		wAct.DY = (GetPlayerPosition().y - GetPosition().y) * aSpeed / wDis;

        // The sound plays only when the enemy passes the IsShow test.
        if (IsShow() == true)
        {
            AudioManager.Attack();
        }

	}

    //まっすぐ攻撃する
    public void AttackStraight(float aXSpeed, float aYSpeed)
    {
        // Same spawn point as AttackPlayer, but the velocity is taken as given.
        GameObject wObj = GameObject.Instantiate(attackPrefab);
        ActionAttackObj wAct = wObj.GetComponent<ActionAttackObj>();
        wAct.ActManager = actManager;
        wObj.transform.position = new Vector3(GetPosition().x, GetPosition().y + height / 2);

        wAct.DX = aXSpeed;
        wAct.DY = aYSpeed;

        if (IsShow() == true)
        {
            AudioManager.Attack();
        }
    }

	//座標を返す	引数:なし
	public Vector2 GetPosition()
	{
		// Converting to Vector2 drops z, so scripts see only x and y.
		return obj.transform.position;
	}

	//スタート座標を返す	引数:なし
	public Vector2 GetStartPosition()
	{
		return startPosition;
	}

	//プレイヤーの座標を返す	引数:なし
	public Vector2 GetPlayerPosition()
	{
		// The player position is whatever the action manager reports.
		return actManager.GetPlayerPos();
	}

    //左側に当たり判定が存在するか	引数:なし
    public bool IsCollLeft()
    {
        // True if this frame's horizontal move was stopped on the left by a block or another
        // enemy.
        return (collLeft != null || collEnemyLeft != null);
    }

    //右側に当たり判定が存在するか	引数:なし
    public bool IsCollRight()
    {
        return (collRight != null || collEnemyRight != null);
    }

    //上側に当たり判定が存在するか	引数:なし
    public bool IsCollTop()
    {
        return (collTop != null || collEnemyTop != null);
    }

    //下側に当たり判定が存在するか	引数:なし
    public bool IsCollBottom()
    {
        return (collBottom != null || collEnemyBottom != null);
    }

    //SinCos値を返す
    public float Sin(float aDeg)
    {
        // Takes degrees and converts them to radians for Mathf, e.g. Sin(30) returns about 0.5.
        return Mathf.Sin(aDeg * Mathf.PI / 180);
    }

    public float Cos(float aDeg)
    {
        return Mathf.Cos(aDeg * Mathf.PI / 180);
    }

    public float Tan(float aDeg)
    {
        return Mathf.Tan(aDeg * Mathf.PI / 180);
    }

    public float Asin(float aValue)
    {
        // Returns degrees, e.g. Asin(1) returns 90, so the results can be passed straight back
        // into Sin, Cos and Tan.
        return Mathf.Asin(aValue) * 180 / Mathf.PI;
    }

    public float Acos(float aValue)
    {
        return Mathf.Acos(aValue) * 180 / Mathf.PI;
    }

    public float Atan(float aValue)
    {
        return Mathf.Atan(aValue) * 180 / Mathf.PI;
    }
}
