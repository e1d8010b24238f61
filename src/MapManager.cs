/*
 * Builds, edits, saves and draws a tile map of chips, and answers collision queries against it. A
 * static table gives each chip kind its place in the texture atlas and its display name. The
 * constructor copies that table into a dictionary, while the static binary converters and the
 * minimap builder read the list directly. LoadMap must run before the instance methods that use
 * mapData or mesh: it reads the grid through SaveManager, works out the world size, builds one
 * quad per cell and attaches the mesh. After that, BuildMap changes single cells and rewrites only
 * their four UVs, and CheckBlockCollision returns one shared CollisionData object for every hit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapManager
{
	/// <summary>
	/// SIZE is both the world size of a cell and the pixel size of a chip in the atlas, because the
	/// same constant offsets both vertices and UVs; dividing atlas pixels by TEXSIZE gives UVs in
	/// the 0..1 range.
	/// </summary>
	private const float SIZE = Include.BLOCK_SIZE;
	private const float TEXSIZE = 1024.0f;

	#region Mapチップ情報
	/// <summary>
	/// Each entry places its chip's picture in the atlas row at y 0, one SIZE apart, so Goal starts
	/// at x = 3 * SIZE and None samples the cell at the origin.
	/// </summary>
	private static List<MapChipInfo> infoBase;

	/// <summary>
	/// The static constructor runs once before first use, so infoBase is filled before any
	/// converter, minimap build or instance constructor reads it.
	/// </summary>
	static MapManager()
	{
		List<MapChipInfo> l = new List<MapChipInfo>();
		l.Add(new MapChipInfo(MapChip.None, 0, 0, 0, "削除"));
		l.Add(new MapChipInfo(MapChip.Block, SIZE, 0, 1, "いしブロック"));
		l.Add(new MapChipInfo(MapChip.Start, SIZE * 2, 0, 1, "スタート"));
		l.Add(new MapChipInfo(MapChip.Goal, SIZE * 3, 0, 1, "ゴール"));
		l.Add(new MapChipInfo(MapChip.SpringY, SIZE * 4, 0, 7, "上下バネ"));
		l.Add(new MapChipInfo(MapChip.SpringX, SIZE * 5, 0, 25, "左右バネ"));
		l.Add(new MapChipInfo(MapChip.IceBlock, SIZE * 6, 0, 33, "アイスブロック"));
		l.Add(new MapChipInfo(MapChip.Needle, SIZE * 7, 0, 65, "とげとげ"));
		l.Add(new MapChipInfo(MapChip.LeftBlock, SIZE * 8, 0, 129, "左移動"));
		l.Add(new MapChipInfo(MapChip.RightBlock, SIZE * 9, 0, 257, "右移動"));
		infoBase = l;
	}
	#endregion

	#region マップ初期化
	/// <summary>
	/// Builds a 64 by 16 grid where x is the column and y rises upward, as the mesh code shows.
	/// Rows 0 to 4 are solid, so Start at (5,5) and Goal at (60,5) sit on the ground surface.
	/// </summary>
	public static MapChip[,] CreateDefMap()
	{
		MapChip[,] map = new MapChip[64, 16];
		for (int x = 0; x < map.GetLength(0); x++) {
			for (int y = 0; y < map.GetLength(1); y++) {
				if (y < 5) {
					map[x, y] = MapChip.Block;
				} else {
					map[x, y] = MapChip.None;
				}
			}
		}
		map[5, 5] = MapChip.Start;
		map[60, 5] = MapChip.Goal;

		return map;
	}
	#endregion

	#region バイナリ変換
	/// <summary>
	/// Byte 0 is written as 0 and bytes 1 and 2 hold the column and row counts, followed by the
	/// cells with x in the outer loop. A dimension above 255 is cut by the byte cast, so 300
	/// columns are written as 44. The default map gives 3 + 2 * 64 * 16 = 2051 bytes.
	/// </summary>
	public static List<byte> ConvertBinary(MapChip[,] aMap)
	{
		List<byte> l = new List<byte>();
		l.Add((byte)0);
		l.Add((byte)aMap.GetLength(0));
		l.Add((byte)aMap.GetLength(1));
		for (int x = 0; x < aMap.GetLength(0); x++) {
			for (int y = 0; y < aMap.GetLength(1); y++) {
				// Each cell is stored as two bytes, high byte first, holding the chip's position
				// in infoBase rather than its enum value. Reordering the static table changes the
				// meaning of every saved map. A chip missing from the table makes Find return an empty
				// default entry and IndexOf return -1, which packs as 0xff 0xff.
				int i = infoBase.IndexOf(infoBase.Find(info => info.chip == aMap[x, y]));
				l.Add((byte)((i >> 8) & 0xff));
				l.Add((byte)(i & 0xff));
			}
		}
		return l;
	}

	/// <summary>
	/// Reads back the layout written by ConvertBinary, ignoring byte 0. Each code is the high byte
	/// shifted left 8 plus the low byte, so 0x00 0x03 gives table entry 3, Goal. A code beyond the
	/// table, such as 0xffff, makes the list indexer throw.
	/// </summary>
	public static MapChip[,] ConvertMapChip(byte[] aBin)
	{
		int col = aBin[1];
		int row = aBin[2];
		MapChip[,] map = new MapChip[col, row];
		int i = 3;
		for (int x = 0; x < map.GetLength(0); x++) {
			for (int y = 0; y < map.GetLength(1); y++) {
				map[x, y] = infoBase[(aBin[i] << 8) + aBin[i + 1]].chip;
				i += 2;
			}
		}

		return map;
	}
	#endregion
	#region 初期化
	/// <summary>
	/// Lookup by chip for the instance methods; a chip missing from the table throws
	/// KeyNotFoundException. mapData and mesh stay null until LoadMap runs.
	/// </summary>
	private Dictionary<MapChip, MapChipInfo> info = new Dictionary<MapChip, MapChipInfo>();
	private BackManager back;
	private GameObject obj;
	private Mesh mesh;
	private MeshRenderer rend;
	private MapChip[,] mapData;
	private float width;
	private float height;
	private CollisionData coll;

	public MapManager()
	{
		foreach (MapChipInfo i in infoBase) {
			info.Add(i.chip, i);
		}

		// 背景作成
		back = new BackManager();

		// マップのオブジェクト作成
		obj = new GameObject();
		// The object gets its renderer and material here but no MeshFilter, so nothing is drawn
		// until LoadMap attaches the mesh.
		rend = obj.AddComponent<MeshRenderer>();
		rend.material = Resources.Load<Material>("Materials/Map");
		rend.sortingOrder = Include.ORDER_MAP;

		// 当たり判定
		coll = new CollisionData();
		// These defaults are overwritten by SetCollisionData on every hit.
		coll.width = SIZE;
		coll.height = SIZE;
	}
	#endregion

	public void Update()
	{
		// Advances the background each frame with a zero offset.
		back.Update(Vector2.zero);
	}

	#region マップチェック
	/// <summary>
	/// Counts Start and Goal cells across the whole grid. The checks run in a fixed order, so a map
	/// with no Start and two Goals reports NoStart.
	/// </summary>
	public MapCheckEnum CheckData()
	{
		int start = 0;
		int goal = 0;
		foreach (MapChip i in mapData) {
			switch (i) {
				case MapChip.Start:
					start++;
					break;
				case MapChip.Goal:
					goal++;
					break;
			}
		}
		if (start == 0) return MapCheckEnum.NoStart;
		if (start > 1) return MapCheckEnum.DupStart;
		if (goal == 0) return MapCheckEnum.NoGoal;
		if (goal > 1) return MapCheckEnum.DupGoal;
		return MapCheckEnum.NoError;
	}
	#endregion

	#region セーブ・ロード
	// マップ保存
	public void SaveMap(CmnFileData aFile)
	{
		// Writes the current grid, including any cells changed by BuildMap since loading.
		SaveManager.SaveMap(aFile, mapData);
	}

	// マップ読み込み
	public void LoadMap(CmnFileData aFile)
	{
		MapChip[,] map = SaveManager.ReadMap(aFile);
		// MapChip is an enum, so Clone copies the values and later edits never touch the array
		// that ReadMap returned.
		mapData = (MapChip[,])map.Clone();

		// マップの幅と高さを取得
		width = mapData.GetLength(0) * SIZE;
		// For example, 64 columns give a width of 64 * SIZE. The mesh built next is then attached
		// to obj through a new MeshFilter.
		height = mapData.GetLength(1) * SIZE;

		// 表示用メッシュを作成
		CreateMesh();

		// 表示
		obj.AddComponent<MeshFilter>().mesh = mesh;
	}
	#endregion

	public Vector2 GetSize() { return new Vector2(width, height); }

	#region 座標取得
	/// <summary>
	/// Scans columns left to right, each from the bottom up, and returns the first Start as the
	/// centre of its cell and the cell's top edge. Cell (5,5) gives (5.5 * SIZE, 6 * SIZE). With no
	/// Start it falls back to the map centre.
	/// </summary>
	public Vector3 GetStartPos()
	{
		for (int x = 0; x < mapData.GetLength(0); x++) {
			for (int y = 0; y < mapData.GetLength(1); y++) {
				if (mapData[x, y] == MapChip.Start) {
					return new Vector3(x * SIZE + SIZE / 2, y * SIZE + SIZE);
				}
			}
		}
		return new Vector3(width / 2, height / 2);
	}

	/// <summary>
	/// Uses the same scan and position rule as GetStartPos, but for Goal.
	/// </summary>
	public Vector3 GetGoalPos()
	{
		for (int x = 0; x < mapData.GetLength(0); x++) {
			for (int y = 0; y < mapData.GetLength(1); y++) {
				if (mapData[x, y] == MapChip.Goal) {
					return new Vector3(x * SIZE + SIZE / 2, y * SIZE + SIZE);
				}
			}
		}
		return new Vector3(width / 2, height / 2);
	}
	#endregion

	#region ゲーム再生用

	#region ミニマップ用メッシュ作成
	// ミニマップの作成
	public static void CreateMiniMapMesh(Mesh aMesh, float aWidth, float aHeight, MapChip[,] aMap)
	{
		// Each of the 25 visible columns is aWidth / 25 wide.
		float mw = aWidth / 25;
		float mh = aHeight / SIZE;

		Dictionary<MapChip, MapChipInfo> minfo = new Dictionary<MapChip, MapChipInfo>();
		foreach (MapChipInfo i in infoBase) {
			minfo.Add(i.chip, i);
		}

		// 頂点情報
		Vector3[] v = new Vector3[1600];
		// UV情報
		Vector2[] u = new Vector2[1600];
		// 描画する面の情報
		int[] t = new int[2400];
		// コースの開始位置
		int px = 0;
		int py = 0;

		bool start = false;

		// Centres a 25 by 16 window on the first Start, 12 cells to its left and 8 below, then
		// clamps it to the map. With Start at (60,5) on the default map, px goes from 48 to 64 -
		// 25 = 39 and py from -3 to 0. With no Start, the window stays at (0,0).
		for (int x = 0; x < aMap.GetLength(0); x++) {
			for (int y = 0; y < aMap.GetLength(1); y++) {
				if (aMap[x, y] == MapChip.Start) {
					start = true;
					px = x - 12;
					py = y - 8;
					if (px > aMap.GetLength(0) - 25) px = aMap.GetLength(0) - 25;
					if (py > aMap.GetLength(1) - 16) py = aMap.GetLength(1) - 16;
					if (px < 0) px = 0;
					if (py < 0) py = 0;
					break;
				}
			}
			// Leaves the outer loop as soon as the inner loop has found a Start.
			if (start) break;
		}

		// Each cell of the window gets four vertices in the order top-left, top-right,
		// bottom-right, bottom-left. The right and top edges are pushed out by 0.01, so
		// neighbouring quads overlap instead of just meeting.
		int vi = 0;
		// 25*16ブロック
		for (int x = px; x < px + 25; x++) {
			for (int y = py; y < py + 16; y++) {
				// 左上
				v[vi] = new Vector3((x - px) * mw, (y - py + 1) * mh + 0.01f, 0);
				u[vi++] = new Vector2(minfo[aMap[x, y]].x, minfo[aMap[x, y]].y + SIZE) / TEXSIZE;
				// 右上
				v[vi] = new Vector3((x - px + 1) * mw + 0.01f, (y - py + 1) * mh + 0.01f, 0);
				u[vi++] = new Vector2(minfo[aMap[x, y]].x + SIZE, minfo[aMap[x, y]].y + SIZE) / TEXSIZE;
				// 右下
				v[vi] = new Vector3((x - px + 1) * mw + 0.01f, (y - py) * mh, 0);
				u[vi++] = new Vector2(minfo[aMap[x, y]].x + SIZE, minfo[aMap[x, y]].y) / TEXSIZE;
				// 左下
				v[vi] = new Vector3((x - px) * mw, (y - py) * mh, 0);
				u[vi++] = new Vector2(minfo[aMap[x, y]].x, minfo[aMap[x, y]].y) / TEXSIZE;
			}
		}

		// Quad i uses vertices 4i to 4i+3 as triangles (0,1,2) and (2,3,0). 2400 / 6 = 400 quads,
		// which is 25 * 16 and matches the 1600 vertices.
		for (int i = 0; i < t.Length / 6; i++) {
			t[i * 6] = i * 4;
			t[i * 6 + 1] = i * 4 + 1;
			t[i * 6 + 2] = i * 4 + 2;
			t[i * 6 + 3] = i * 4 + 2;
			t[i * 6 + 4] = i * 4 + 3;
			t[i * 6 + 5] = i * 4;
		}

		// Vertices are set before triangles because Unity checks triangle indices against the
		// vertex array already on the mesh.
		aMesh.vertices = v;
		aMesh.uv = u;
		aMesh.triangles = t;

		aMesh.RecalculateNormals();
		aMesh.RecalculateBounds();
		aMesh.Optimize();
	}
	#endregion

	#endregion

	#region メッシュ作成
	// メッシュ作成
	private void CreateMesh()
	{
		// 頂点情報
		Vector3[] v = new Vector3[mapData.Length * 4];
		// UV情報
		Vector2[] u = new Vector2[mapData.Length * 4];
		// 描画する面の情報
		int[] t = new int[mapData.Length * 6];

		// Uses the same quad layout as the minimap but covers the whole grid, with a 0.1 outset.
		// Cell (x,y) starts at vertex (x * rows + y) * 4, which UpdateMesh depends on.
		int vi = 0;
		for (int x = 0; x < mapData.GetLength(0); x++) {
			for (int y = 0; y < mapData.GetLength(1); y++) {
				// 左上
				v[vi] = new Vector3(x * SIZE, (y + 1) * SIZE + 0.1f, 0);
				u[vi++] = new Vector2(info[mapData[x, y]].x, info[mapData[x, y]].y + SIZE) / TEXSIZE;
				// 右上
				v[vi] = new Vector3((x + 1) * SIZE + 0.1f, (y + 1) * SIZE + 0.1f, 0);
				u[vi++] = new Vector2(info[mapData[x, y]].x + SIZE, info[mapData[x, y]].y + SIZE) / TEXSIZE;
				// 右下
				v[vi] = new Vector3((x + 1) * SIZE + 0.1f, y * SIZE, 0);
				u[vi++] = new Vector2(info[mapData[x, y]].x + SIZE, info[mapData[x, y]].y) / TEXSIZE;
				// 左下
				v[vi] = new Vector3(x * SIZE, y * SIZE, 0);
				u[vi++] = new Vector2(info[mapData[x, y]].x, info[mapData[x, y]].y) / TEXSIZE;
			}
		}

		// t.Length / 6 equals mapData.Length, one quad per cell.
		for (int i = 0; i < t.Length / 6; i++) {
			t[i * 6] = i * 4;
			t[i * 6 + 1] = i * 4 + 1;
			t[i * 6 + 2] = i * 4 + 2;
			t[i * 6 + 3] = i * 4 + 2;
			t[i * 6 + 4] = i * 4 + 3;
			t[i * 6 + 5] = i * 4;
		}

		mesh = new Mesh();
		mesh.vertices = v;
		mesh.uv = u;
		mesh.triangles = t;

		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();
	}
	#endregion
	#region メッシュ更新
	// メッシュ更新
	private void UpdateMesh(int x, int y)
	{
		// Finds the cell's first vertex the same way CreateMesh placed it; on a 16-row map, cell
		// (2,3) starts at (2 * 16 + 3) * 4 = 140. mesh.uv returns a copy, so the changed array has
		// to be assigned back.
		int vi = (x * mapData.GetLength(1) + y) * 4;
		Vector2[] u = mesh.uv;
		u[vi++] = new Vector2(info[mapData[x, y]].x, info[mapData[x, y]].y + SIZE) / TEXSIZE;
		u[vi++] = new Vector2(info[mapData[x, y]].x + SIZE, info[mapData[x, y]].y + SIZE) / TEXSIZE;
		u[vi++] = new Vector2(info[mapData[x, y]].x + SIZE, info[mapData[x, y]].y) / TEXSIZE;
		u[vi++] = new Vector2(info[mapData[x, y]].x, info[mapData[x, y]].y) / TEXSIZE;
		mesh.uv = u;

		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.Optimize();
	}
	#endregion

	#region 当たり判定
	// マップとの当たり判定
	public CollisionData CheckBlockCollision(Rect aSrc, Rect aDst)
	{
		// aSrc is the rectangle before the move and aDst the one after. Only one axis is tested
		// per call: any change in x takes this branch chain, and y is tested only when x is
		// unchanged. Cells are scanned from the leading edge before the move to the leading edge
		// after it, nearest first, and the first solid cell is returned.
		Rect over;
		// 左
		if (aSrc.x < aDst.x) {
			// Moving toward larger x from xMax 2.5 * SIZE to 4.2 * SIZE scans columns 2 through 4
			// over the rows covered by aDst.
			int s = Mathf.FloorToInt(aSrc.xMax / SIZE);
			int e = Mathf.FloorToInt(aDst.xMax / SIZE);
			int ys = Mathf.FloorToInt(aDst.yMin / SIZE);
			int ye = Mathf.FloorToInt(aDst.yMax / SIZE);

			// 範囲外の当たり判定
			over = CheckMapOver(s, ys);
			// Only the two corner cells of the scan range are checked against the bounds, and this
			// happens before the loop indexes mapData. A crossing reports chip None with the
			// border strip.
			if (over.width != 0) return SetCollisionData(MapChip.None, over.x, over.y, over.width, over.height);
			over = CheckMapOver(e, ye);
			if (over.width != 0) return SetCollisionData(MapChip.None, over.x, over.y, over.width, over.height);

			for (int x = s; x <= e; x++) {
				for (int y = ys; y <= ye; y++) {
					// The entry's block flag marks a solid chip.
					if (info[mapData[x, y]].block) {
						return SetCollisionData(mapData[x, y], x * SIZE, y * SIZE);
					}
				}
			}
		}
		// 右
		else if (aSrc.x > aDst.x) {
			int s = Mathf.FloorToInt(aSrc.xMin / SIZE);
			int e = Mathf.FloorToInt(aDst.xMin / SIZE);
			int ys = Mathf.FloorToInt(aDst.yMin / SIZE);
			int ye = Mathf.FloorToInt(aDst.yMax / SIZE);

			// 範囲外の当たり判定
			over = CheckMapOver(s, ys);
			if (over.width != 0) return SetCollisionData(MapChip.None, over.x, over.y, over.width, over.height);
			over = CheckMapOver(e, ye);
			if (over.width != 0) return SetCollisionData(MapChip.None, over.x, over.y, over.width, over.height);

			// Moving toward smaller x, the scan walks columns downward from the old left edge to
			// the new one.
			for (int x = s; x >= e; x--) {
				for (int y = ys; y <= ye; y++) {
					if (info[mapData[x, y]].block) {
						return SetCollisionData(mapData[x, y], x * SIZE, y * SIZE);
					}
				}
			}
		}
		// 上
		else if (aSrc.y < aDst.y) {
			int xs = Mathf.FloorToInt(aDst.xMin / SIZE);
			int xe = Mathf.FloorToInt(aDst.xMax / SIZE);
			int s = Mathf.FloorToInt(aSrc.yMax / SIZE);
			int e = Mathf.FloorToInt(aDst.yMax / SIZE);

			// 範囲外の当たり判定
			over = CheckMapOver(xs, s);
			if (over.width != 0) return SetCollisionData(MapChip.None, over.x, over.y, over.width, over.height);
			over = CheckMapOver(xe, e);
			if (over.width != 0) return SetCollisionData(MapChip.None, over.x, over.y, over.width, over.height);

			// For vertical moves, rows form the outer loop, so the nearest row is checked in full
			// first.
			for (int y = s; y <= e; y++) {
				for (int x = xs; x <= xe; x++) {
					if (info[mapData[x, y]].block) {
						return SetCollisionData(mapData[x, y], x * SIZE, y * SIZE);
					}
				}
			}
		}
		// 下
		else if (aSrc.y > aDst.y) {
			int xs = Mathf.FloorToInt(aDst.xMin / SIZE);
			int xe = Mathf.FloorToInt(aDst.xMax / SIZE);
			int s = Mathf.FloorToInt(aSrc.yMin / SIZE);
			int e = Mathf.FloorToInt(aDst.yMin / SIZE);

			// 範囲外の当たり判定
			over = CheckMapOver(xs, s);
			if (over.width != 0) return SetCollisionData(MapChip.None, over.x, over.y, over.width, over.height);
			over = CheckMapOver(xe, e);
			if (over.width != 0) return SetCollisionData(MapChip.None, over.x, over.y, over.width, over.height);

			for (int y = s; y >= e; y--) {
				for (int x = xs; x <= xe; x++) {
					if (info[mapData[x, y]].block) {
						return SetCollisionData(mapData[x, y], x * SIZE, y * SIZE);
					}
				}
			}
		}

		// Also reached when aSrc and aDst share the same position.
		return null;
	}

	private CollisionData SetCollisionData(MapChip aChip, float x, float y)
	{
		return SetCollisionData(aChip, x, y, SIZE, SIZE);
	}

	private CollisionData SetCollisionData(MapChip aChip, float x, float y, float width, float height)
	{
		// coll is shared, so each call overwrites the result a caller may still hold from an
		// earlier call. For None, Find returns the table's first entry.
		coll.info = infoBase.Find(i => i.chip == aChip);
		coll.x = x;
		coll.y = y;
		coll.width = width;
		coll.height = height;

		return coll;
	}

	/// <summary>
	/// A zero-width Rect means the cell is inside the map, and callers test width for this. x is
	/// checked before y, so a corner cell reports a side strip; the top case returns a strip inside
	/// the top row rather than beyond it.
	/// </summary>
	private Rect CheckMapOver(int x, int y)
	{
		// 範囲外の当たり判定
		if (x < 0) return new Rect(-1, 0, 1, height);
		if (x >= mapData.GetLength(0)) return new Rect(width, 0, 1, height);
		if (y < 0) return new Rect(0, -1, width, 1);
		if (y >= mapData.GetLength(1)) return new Rect(0, height - 1, width, 1);

		return new Rect(0, 0, 0, 0);
	}
	#endregion

	// マップ構築
	public void BuildMap(MapChip aChip, Vector3 aPos)
	{
		// Flooring maps the world position to a cell. Positions outside the grid are ignored, and
		// placing the chip a cell already holds skips the mesh update.
		int x = Mathf.FloorToInt(aPos.x / SIZE);
		int y = Mathf.FloorToInt(aPos.y / SIZE);

		if (x < 0 || y < 0 || x >= mapData.GetLength(0) || y >= mapData.GetLength(1)) {
			return;
		}
		if (mapData[x, y] == aChip) return;
		mapData[x, y] = aChip;
		UpdateMesh(x, y);
	}

	#region ブロック選択用メッシュ作成
	/// <summary>
	/// Gives aObj a quad showing the chip's atlas picture, sized to its RectTransform, and sets the
	/// label to the chip's table name.
	/// </summary>
	public void SetBlockListItem(MapChip aChip, GameObject aObj, Text aText)
	{
		CreateBlockMesh(aObj, aChip);
		aText.text = info[aChip].name;
	}

	// マップチップ作成
	private void CreateBlockMesh(GameObject aObj, MapChip aChip)
	{
		// The quad is centred on the object's local origin, half of sizeDelta out on each side.
		RectTransform rect = aObj.GetComponent<RectTransform>();
		Vector3[] v = new Vector3[]
		{
			new Vector3(-rect.sizeDelta.x / 2,   rect.sizeDelta.y / 2),
			new Vector3( rect.sizeDelta.x / 2,   rect.sizeDelta.y / 2),
			new Vector3( rect.sizeDelta.x / 2, - rect.sizeDelta.y / 2),
			new Vector3(-rect.sizeDelta.x / 2, - rect.sizeDelta.y / 2),
		};
		Vector2[] u = new Vector2[]
		{
			new Vector2(info[aChip].x,         info[aChip].y + SIZE) / TEXSIZE,
			new Vector2(info[aChip].x + SIZE, info[aChip].y + SIZE) / TEXSIZE,
			new Vector2(info[aChip].x + SIZE, info[aChip].y) / TEXSIZE,
			new Vector2(info[aChip].x,         info[aChip].y) / TEXSIZE,
		};
		// Uses the same two-triangle winding as the map quads.
		int[] t = new int[]
		{
			0, 1, 2, 2, 3, 0
		};

		Mesh blockMesh = new Mesh();
		blockMesh.vertices = v;
		blockMesh.uv = u;
		blockMesh.triangles = t;

		blockMesh.RecalculateNormals();
		blockMesh.RecalculateBounds();
		blockMesh.Optimize();

		MeshRenderer blockRend = aObj.AddComponent<MeshRenderer>();
		blockRend.material = Resources.Load<Material>("Materials/Map");
		// This sort order draws block pictures above the map, which uses ORDER_MAP.
		blockRend.sortingOrder = Include.ORDER_GUILISTIMG;

		aObj.AddComponent<MeshFilter>().mesh = blockMesh;
	}

	// マップチップの表示を切り替える
	public void ChangeBlockListMesh(MapChip aChip, Mesh aMesh, Vector2 aSize,
		float left, float right, float top, float bottom)
	{
		// Moves each edge inward by its margin and crops the UVs by the same fraction, so the
		// picture is cut rather than squeezed. With aSize.x 100 and left 25, the left edge moves
		// in by 25 and the UV starts SIZE * 0.25 into the chip. Only vertices and UVs are set, so
		// aMesh must already have four vertices and its triangles.
		Vector3[] v = new Vector3[]
		{
			new Vector3(-aSize.x / 2 + left,   aSize.y / 2 - top),
			new Vector3( aSize.x / 2 - right,   aSize.y / 2 - top),
			new Vector3( aSize.x / 2 - right, - aSize.y / 2 + bottom),
			new Vector3(-aSize.x / 2 + left, - aSize.y / 2 + bottom),
		};
		float l = SIZE * left / aSize.x;
		float r = SIZE * right / aSize.x;
		float t = SIZE * top / aSize.y;
		float b = SIZE * bottom / aSize.y;
		Vector2[] u = new Vector2[]
		{
			new Vector2(info[aChip].x + l,         info[aChip].y + SIZE - t) / TEXSIZE,
			new Vector2(info[aChip].x + SIZE - r, info[aChip].y + SIZE - t) / TEXSIZE,
			new Vector2(info[aChip].x + SIZE - r, info[aChip].y + b) / TEXSIZE,
			new Vector2(info[aChip].x + l,         info[aChip].y + b) / TEXSIZE,
		};
		aMesh.vertices = v;
		aMesh.uv = u;
	}
	#endregion

	// ブロック名を取得
	public string GetBlockName(MapChip aChip)
	{
		// Throws KeyNotFoundException for a chip that is not in the table.
		return info[aChip].name;
	}
}
