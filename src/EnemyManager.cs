/*
 * Keeps the table of enemy kinds (sprite cells, hit boxes, colors, display names) and the list of
 * placed enemies, and routes per-frame updates, collision and attack tests, grid placement and
 * save and load through them. infoBase is the ordered kind table whose index is the saved form of
 * a kind, and info is a lookup filled from it in the constructor. Each placed enemy gets two quad
 * meshes cut from a 1024-texel texture when added. ConvertBinary and ConvertEnemy produce and read
 * the byte form, and one EnemyFuncOption instance serves both the edited enemy and option lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyManager
{
    /// <summary>
    /// Checked by IsEnemyMax and BuildEnemy; Add itself does not check it.
    /// </summary>
    private const int MAX_ENEMY = 50;
    /// <summary>
    /// Edge of a sprite cell in texels and of the quad in local units.
    /// </summary>
    const float SIZE = 32;
    /// <summary>
    /// In the table each kind's second cell sits SPSIZE texels right of its first: 0 to 33, 66 to
    /// 99, 132 to 165.
    /// </summary>
    const float SPSIZE = 33;
    /// <summary>
    /// Width and height of the texture, used to turn texel positions into 0–1 UVs.
    /// </summary>
    const float TEXSIZE = 1024;
    /// <summary>
    /// x,y and gx,gy are texel origins of a kind's two sprite cells; rect holds the hit box offset
    /// and size used in collision; color is in 0–1 components.
    /// </summary>
    private struct EnemyInfo
    {
        public EnemyEnum enemy;

        public float x;
        public float y;
        public float gx;
        public float gy;
        public Rect rect;
        public Vector4 color;
        public string name;

        public EnemyInfo(EnemyEnum aEnemy, float aX, float aY, float aGX, float aGY, Rect aRect, Vector4 aColor, string aName)
        {
            this.enemy = aEnemy;
            this.x = aX;
            this.y = aY;
            this.gx = aGX;
            this.gy = aGY;
            this.rect = aRect;
            this.color = aColor;
            this.name = aName;
        }
    }

    private enum SaveIdEnum{
        EnemyData = 0
    }

    private List<EnemyInfo> infoBase;
    private Dictionary<EnemyEnum,EnemyInfo> info;
    private List<EnemyData> enemy;
    private EnemyFuncOption option;

    public EnemyManager()
    {
        infoBase = new List<EnemyInfo>();
        // Entry order is the saved index of each kind, so reordering or inserting entries changes
        // which kind old saves load as; dividing by 255 gives 0–1 color components.
        infoBase.Add(new EnemyInfo(EnemyEnum.Slime, 0, 0, SPSIZE, 0, new Rect(0, 0, 14, 13), new Vector4(0, 148, 255, 255) / 255f,"スライム"));
        infoBase.Add(new EnemyInfo(EnemyEnum.Ghost, 66, 0, 99, 0, new Rect(0, 6, 15, 16), new Vector4(0, 148, 255, 255) / 255f,"ゴースト"));
        infoBase.Add(new EnemyInfo(EnemyEnum.Rocket, 132, 0, 165, 0, new Rect(0, 0, 28, 13), new Vector4(0, 148, 255, 255) / 255f,"ロケット"));
        info = new Dictionary<EnemyEnum, EnemyInfo>();
        enemy = new List<EnemyData>();
        foreach (EnemyInfo inf in infoBase)
        {
            info.Add(inf.enemy, inf);
        }
        option = new EnemyFuncOption();
    }
    /// <summary>
    /// Resets each placed enemy and gives it its kind's hit box.
    /// </summary>
    public void ActionInit()
    {
        foreach (EnemyData enemyD in enemy)
        {
            enemyD.ActionInit();
            enemyD.SetRect(info[enemyD.Enemy].rect.x,info[enemyD.Enemy].rect.y,
                info[enemyD.Enemy].rect.width,info[enemyD.Enemy].rect.height);
        }
    }
    public void Update()
    {
        // Walking from the end keeps the remaining indices valid if an enemy leaves the list
        // during its own Update.
        for (int i = enemy.Count - 1; i >= 0; i--)
        {
            enemy[i].Update();
        }
    }
    /// <summary>
    /// Builds both meshes from the kind's two cells; unlike BuildEnemy there is no cap or occupancy
    /// check here.
    /// </summary>
    public void Add(EnemyData aData)
    {
        aData.CreateObj(CreateMesh(info[aData.Enemy].x, info[aData.Enemy].y),CreateMesh(info[aData.Enemy].gx, info[aData.Enemy].gy));
        enemy.Add(aData);
        aData.UpdateInfoData();
    }
    /// <summary>
    /// Load path: colors with the flag false, where BuildEnemy passes true.
    /// </summary>
    public void AddWithSetColor(EnemyData aData)
    {
        Add(aData);
        aData.SetColor(info[aData.Enemy].color,false);
    }
    /// <summary>
    /// Destroy runs whether or not the enemy was in the list.
    /// </summary>
    public void Remove(EnemyData aData)
    {
        enemy.Remove(aData);
        aData.Destroy();
    }
    public EnemyData CheckCollision(Rect aRect)
    {
        return this.CheckCollision(aRect,null);
    }
    /// <summary>
    /// Returns the first live enemy in list order whose box overlaps aRect, skipping aExcept; null
    /// if none.
    /// </summary>
    public EnemyData CheckCollision(Rect aRect,EnemyData aExcept)
    {
        foreach (EnemyData enemyD in enemy)
        {
            if(enemyD.IsDied)continue;
            if (enemyD == aExcept)
            {
                continue;
            }
            // Box is centered on the position, shifted by the kind's rect offset: a Slime (rect
            // 0,0,14,13) at (100,50) gets (93,50,14,13).
            Rect enemyRect = 
                new Rect(enemyD.GetPosition().x - info[enemyD.Enemy].rect.width/2 - info[enemyD.Enemy].rect.x,
                    enemyD.GetPosition().y + info[enemyD.Enemy].rect.y,
                    info[enemyD.Enemy].rect.width,
                    info[enemyD.Enemy].rect.height);
            if (enemyRect.Overlaps(aRect))
            {
                return enemyD;
            }
        }
        return null;
    }
    /// <summary>
    /// Only the first overlapping live enemy is hit per call: Damage() true gives Damage, false
    /// gives Guard, no overlap gives None.
    /// </summary>
    public AttackObjReturnEnum CheckAttack(Rect aAttack)
    {
        foreach (EnemyData enemyD in enemy)
        {
            if(enemyD.IsDied)continue;
            Rect enemyRect =
                new Rect(enemyD.GetPosition().x - info[enemyD.Enemy].rect.width/2 - info[enemyD.Enemy].rect.x,
                    enemyD.GetPosition().y + info[enemyD.Enemy].rect.y,
                    info[enemyD.Enemy].rect.width,
                    info[enemyD.Enemy].rect.height);
            if (enemyRect.Overlaps(aAttack))
            {
                if(enemyD.Damage())
                {
                    return AttackObjReturnEnum.Damage;
                }
                return AttackObjReturnEnum.Guard;
            }
        }
        return AttackObjReturnEnum.None;
    }
    /// <summary>
    /// Quad is SIZE wide centered on x and rises from y=0, so the sprite stands on its position;
    /// x=66 gives u from 66/1024 to 98/1024.
    /// </summary>
    private Mesh CreateMesh( float x, float y)
    {
        Vector3[] vertices = {
            new Vector3(-SIZE / 2, 0+SIZE),
            new Vector3(SIZE / 2, 0+SIZE),
            new Vector3(SIZE / 2, 0),
            new Vector3(-SIZE / 2, 0)
        };
        Vector2[] uv = {
            new Vector2(x, y+SIZE-1) / TEXSIZE,
            new Vector2(x + SIZE, y+SIZE-1) / TEXSIZE,
            new Vector2(x + SIZE, y) / TEXSIZE,
            new Vector2(x, y) / TEXSIZE
        };
        int[] triangles = { 0, 1, 2, 2, 3, 0 };

        var mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.Optimize();
        return mesh;
    }

    public void LoadEnemy(CmnFileData aFile)
    {
        SaveManager.ReadEnemy(aFile, this);
    }
    public void SaveEnemy(CmnFileData aFile)
    {
        SaveManager.SaveEnemy(aFile, this);
    }
    /// <summary>
    /// A kind missing from info throws KeyNotFoundException; otherwise IndexOf finds its table
    /// position by struct value equality.
    /// </summary>
    public int ConvertEnemyToSave(EnemyEnum aEnemy)
    {
        return this.infoBase.IndexOf(info[aEnemy]);
    }
    /// <summary>
    /// An index outside infoBase throws ArgumentOutOfRangeException.
    /// </summary>
    public EnemyEnum ConvertSaveToEnemy(int aIndex)
    {
        return this.infoBase[aIndex].enemy;
    }
    /// <summary>
    /// Reads what ConvertBinary writes: skips the header byte, reads the tag and a two-byte count,
    /// then decodes each length-prefixed record into a new EnemyData and adds it with its kind's
    /// color.
    /// </summary>
    public void ConvertEnemy(byte[] aBin)
    {
        int readIndex = 1;
        for(;readIndex<aBin.Length;)
        {
            switch((SaveIdEnum)aBin[readIndex++])
            {
            case SaveIdEnum.EnemyData:
                ushort regNum = (ushort)((aBin[readIndex]<<8)+aBin[readIndex+1]);
                readIndex += 2;
                for(int i=0;i<regNum;i++)
                {
                    ushort leng = (ushort)((aBin[readIndex]<<8)+aBin[readIndex+1]);
                    readIndex += 2;
                    byte[] regData = new byte[leng];
                    Array.Copy(aBin,readIndex,regData,0,leng);
                    EnemyData regBuf = new EnemyData(this);
                    regBuf.ConvertEnemy(regData);
                    this.AddWithSetColor(regBuf);
                    readIndex += leng;
                }
                break;
            }
        }
    }
    /// <summary>
    /// Layout is header 0, EnemyData tag 0, big-endian count, then each record after its two-byte
    /// length; two enemies start 00 00 00 02.
    /// </summary>
    public List<byte> ConvertBinary()
    {
        List<byte> bin = new List<byte>();
        bin.Add(0);
        bin.Add(0);
        bin.Add((byte)(this.enemy.Count >> 8));
        bin.Add((byte)(this.enemy.Count & 0xff));

        foreach (EnemyData enemyD in this.enemy)
        {
            List<byte> tempList = enemyD.ConvertBinary();
            ushort leng = (ushort)tempList.Count;
            bin.Add((byte)(leng >> 8));
            bin.Add((byte)(leng & 0xff));
            bin.AddRange(tempList);
        }
        return bin;
    }
    public bool IsEnemyMax()
    {
        return this.enemy.Count >= MAX_ENEMY;
    }
    /// <summary>
    /// Returns true both when a new enemy is placed and when the cell is already taken, and false
    /// only when MAX_ENEMY is reached.
    /// </summary>
    public bool BuildEnemy(EnemyEnum aEnemy,Vector3 aPos)
    {
        if(GetEnemyData(aPos)!=null)
        {
            return true;
        }
        if (this.enemy.Count >= MAX_ENEMY)
        {
            return false;
        }
        EnemyData dat = new EnemyData(this, aEnemy,aPos, info[aEnemy].rect.width, info[aEnemy].rect.height);
        this.Add(dat);
        dat.SetColor(info[aEnemy].color,true);
        return true;
    }
    public EnemyData GetEnemyData(Vector3 aPos)
    {
        foreach (EnemyData enemyD in enemy)
        {
            // Matches by grid cell: the position over Include.BLOCK_SIZE is floored, so -0.5 cells
            // becomes cell -1.
            if (enemyD.SavePosition.x == Mathf.FloorToInt(aPos.x/Include.BLOCK_SIZE) && 
                enemyD.SavePosition.y == Mathf.FloorToInt(aPos.y/Include.BLOCK_SIZE))
            {
                return enemyD;
            }
        }
        return null;
    }
    public void SetEnemyPos(EnemyData aEnemy,Vector3 aPos)
    {
        // The occupancy check includes aEnemy itself, so a move within its current cell is
        // ignored.
        if(this.GetEnemyData(aPos)!=null)return;
        aEnemy.SetPosition(aPos);
    }
    public void SetEnemyListItem(EnemyEnum aEnemy,GameObject aObj, Text aText)
    {
        CreateEnemyMesh(aObj, info[aEnemy].enemy);
        aText.text = info[aEnemy].name;
    }
    /// <summary>
    /// Quad fills the RectTransform size centered on the object and shows the kind's first cell; a
    /// renderer and filter are added to aObj with material and texture loaded from Resources.
    /// </summary>
    private void CreateEnemyMesh( GameObject aObj, EnemyEnum aEnemy)
    {
        RectTransform rect = aObj.GetComponent<RectTransform>();
        Vector3[] vertices = {
            new Vector3(-rect.sizeDelta.x / 2, rect.sizeDelta.y / 2),
            new Vector3(rect.sizeDelta.x / 2, rect.sizeDelta.y / 2),
            new Vector3(rect.sizeDelta.x / 2, -rect.sizeDelta.y / 2),
            new Vector3(-rect.sizeDelta.x / 2, -rect.sizeDelta.y / 2)
        };
        Vector2[] uv = {
            new Vector2(info[aEnemy].x, info[aEnemy].y+SIZE-1) / TEXSIZE,
            new Vector2(info[aEnemy].x + SIZE, info[aEnemy].y+SIZE-1) / TEXSIZE,
            new Vector2(info[aEnemy].x + SIZE, info[aEnemy].y) / TEXSIZE,
            new Vector2(info[aEnemy].x, info[aEnemy].y) / TEXSIZE
        };
        int[] triangles = { 0, 1, 2, 2, 3, 0 };
        
        var mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.Optimize();
        var rend = aObj.AddComponent<MeshRenderer>();
        rend.material = Resources.Load<Material>("Materials/Enemy");
        rend.material.mainTexture = Resources.Load<Texture>("Textures/enemy");
        rend.sortingOrder = Include.ORDER_GUILISTIMG;
        aObj.AddComponent<MeshFilter>().mesh = mesh;
    }
    public void ChangeEnemyListMesh(EnemyEnum aEnemy,Mesh aMesh,Vector2 aSize,
        float left,float right,float top,float bottom)
    {
        Vector3[] vertices = {
            new Vector3(-aSize.x / 2+left, aSize.y / 2-top),
            new Vector3(aSize.x / 2-right, aSize.y / 2-top),
            new Vector3(aSize.x / 2-right, -aSize.y / 2+bottom),
            new Vector3(-aSize.x / 2+left, -aSize.y / 2+bottom)
        };
        // Insets are scaled into texels so the image crops as much as the quad shrinks: aSize.x 64
        // and left 16 give xl = 32*16/64 = 8.
        float xl = SIZE*left/aSize.x;
        float xr = SIZE*right/aSize.x;
        float yt = SIZE*top/aSize.y;
        float yb = SIZE*bottom/aSize.y;
        
        Vector2[] uv = {
            new Vector2(info[aEnemy].x+xl, info[aEnemy].y+SIZE-1-yt) / TEXSIZE,
            new Vector2(info[aEnemy].x + SIZE-xr, info[aEnemy].y+SIZE-1-yt) / TEXSIZE,
            new Vector2(info[aEnemy].x + SIZE-xr, info[aEnemy].y+yb) / TEXSIZE,
            new Vector2(info[aEnemy].x+xl, info[aEnemy].y+yb) / TEXSIZE
        };
        // Only vertices and UVs change; the mesh's triangle indices are kept.
        aMesh.vertices = vertices;
        aMesh.uv = uv;
    }
    public string GetEnemyName(EnemyEnum aEnemy)
    {
        return this.info[aEnemy].name;
    }
    /// <summary>
    /// Hands the enemy being edited to the same option instance that SetOptionList uses.
    /// </summary>
    public void SetEditEnemy(EnemyData aEnemy)
    {
        option.SetEnemy(aEnemy);
    }
    /// <summary>
    /// EnemyFunc.GetOptionList reaches the option entries for aType through here.
    /// </summary>
    public List<string> SetOptionList(EnemyFuncOptionTypeEnum aType)
    {
        return this.option.SetTypeComboBox(aType);
    }
}
