/*
 * Builds each playable stage from CSV text assets and keeps a grid recording what occupies every
 * tile cell; the gimmick placement code queries and updates that grid. Awake allocates one record
 * per stage, and Start reads every stage's gimmick counts and settings into those records.
 * CreateStage then reads one layout file and spawns the tiles, background, house, office and OL
 * character. It also fills the grid, loads the gimmick slots and hands the stage record to
 * GameManager. UpdateStageObjectInfo writes gimmick footprints and fire cells into the grid, while
 * CheckGimmickPut, CheckGimmickFire and ArrivePosition read it to decide where a gimmick may go
 * and where it ends up.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class StageManager : SingletonMonoBehaviour<StageManager>
{

    //ステージオブジェクトの情報
    public enum eStageObjectsInfo
    {

        //＝＝＝＝＝＝＝＝＝＝＝＝
        //ビットたてる
        GIMMICK_BOX,
        GIMMICK_JUMPROPE,
        GIMMICK_BALL,
        GIMMICK_JUMPBOX,
        GIMMICK_CAR,
        GIMMICK_BICYCLE,
        GIMMICK_HOPPING,
        GIMMICK_IRONBAR,
        SPACE,//空白(何も置くことが出来る領域)
        OL,//OL(下に置くだけ)
        BLOCK,//床
        START,//スタートポジション
        GOAL,//ゴール
        //＝＝＝＝＝＝＝＝＝＝＝＝

        //炎
        GIMMICK_BOX_FIRE=100,
        /// <summary>
        /// This group starts at 100, so every fire kind compares greater than or equal to
        /// GIMMICK_BOX_FIRE and every plain kind (0 to 12) compares below it. The placement checks
        /// depend on that split. Fire kinds are paired with their plain kinds by name in
        /// UpdateStageObjectInfo and InsertSpaceInfo, not by adding 100, so it does not matter that
        /// car and bicycle are listed in different orders in the two groups.
        /// </summary>
        GIMMICK_JUMPROPE_FIRE,
        GIMMICK_BALL_FIRE,
        GIMMICK_JUMPBOX_FIRE,
        GIMMICK_BICYCLE_FIRE,
        GIMMICK_CAR_FIRE,
        GIMMICK_HOPPING_FIRE,
        GIMMICK_IRONBAR_FIRE,


    };

    //==============================
    // private変数
    //==============================
    private StageManager.eStageObjectsInfo[][] m_stageObjectsInfo;
    /// <summary>
    /// Indexed by stage number minus one, so stage 1 lives at index 0.
    /// </summary>
    private StageInfo[] m_stagesInfo;
    /// <summary>
    /// Taken from the length of grid row 0 at the end of CreateStage; the bounds checks in
    /// CheckGimmickFire and ArrivePosition compare x against it.
    /// </summary>
    private int m_stageWidth;
    [SerializeField]
    private GameObject m_stageTipPrafab;
    [SerializeField]
    private Texture2D m_stageTexture;
    [SerializeField]
    private GameObject m_housePrefab;
    [SerializeField]
    private GameObject m_officePrefab;
    [SerializeField]
    private GameObject m_OLPrefab;
    [SerializeField]
    private GameObject m_guidOLPrefab;
    /// <summary>
    /// Single guide instance made in Start and reused by PutGuidOL and HideGuidOL.
    /// </summary>
    private GameObject m_guidOL;
    /// <summary>
    /// Grid cell of the start tile, written by CreateStage; CheckGimmickPut forbids gimmicks at or
    /// left of its x.
    /// </summary>
    private Vector2 m_startPosision=Vector2.zero;
    /// <summary>
    /// Grid cell of the goal tile, written by CreateStage; CheckGimmickPut keeps gimmicks at least
    /// 4 columns short of its x.
    /// </summary>
    private Vector2 m_goalPosision=Vector2.zero;
    [SerializeField]
    private GameObject[] m_backgroundPrefab;
    [SerializeField]
    private GameObject[] m_ambEffectPrefab;
    /// <summary>
    /// Filled by LoadSlotInfo in gimmick kind order, skipping kinds the stage grants none of.
    /// </summary>
    private eGimmick[] m_slotGimmick;
    /// <summary>
    /// Parallel to m_slotGimmick: slot k holds how many of the gimmick in m_slotGimmick[k] the
    /// stage grants.
    /// </summary>
    private int[] m_slotGimmickNum;
    private int m_prevPlayStageNo;

    //プロパティ作成
    public StageManager.eStageObjectsInfo[][] StageObjectsInfo
    {
        // Rows are indexed by world y and columns by world x, because CreateStage places each tile
        // at (column, row); row 0 is the bottom. The grid is null until CreateStage runs.
        get { return this.m_stageObjectsInfo; }
    }


    public StageInfo[] StagesInfo
    {
        get { return this.m_stagesInfo; }
    }

    public int StageWidth
    {
        get { return this.m_stageWidth; }
    }

    //プロパティ作成
    public Vector2 StartPosition
    {
        get { return this.m_startPosision; }
    }
    public Vector2 GoalPosition
    {
        get { return this.m_goalPosision; }
    }

    public eGimmick[] SlotGimmick
    {
        get { return this.m_slotGimmick; }
    }

    public int[] SlotGimmickNum
    {
        get { return this.m_slotGimmickNum; }
    }


    public int PrevPlayStageNo
    {
        get { return this.m_prevPlayStageNo; }
        set { 
            // Values above STAGE_NO_MAX are ignored and the old value kept; there is no lower
            // bound.
            if(value<=FixedParameter.STAGE_NO_MAX)
                this.m_prevPlayStageNo = value; 
        }
    }


    //MonoBehaviour関数＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

    // Awake()
    // 呼出：初期化処理
    // 引数：無し
    // 戻値：無し
    //======================================================
    void Awake()
    {
        // The base class Awake runs first, then DontDestroyOnLoad keeps this object and its loaded
        // stage data alive across scene loads.
        base.Awake();
        DontDestroyOnLoad(this.gameObject);
        // Start fills these records, so they must exist before it runs; Unity calls Awake before
        // Start on the same object.
        m_stagesInfo = new StageInfo[FixedParameter.STAGE_NO_MAX];
        for (int i = 0; i < FixedParameter.STAGE_NO_MAX; ++i) {
            m_stagesInfo[i] = new StageInfo();
        }
        
        m_slotGimmick = new eGimmick[FixedParameter.GIMMICK_SLOT_NUM];
        m_slotGimmickNum = new int[FixedParameter.GIMMICK_SLOT_NUM];
    }

    //======================================================
    // Start()
    // 呼出：開始処理
    // 引数：無し
    // 戻値：無し
    //======================================================
    void Start()
    {

        // Stage numbers run from 1 to STAGE_NO_MAX inclusive, matching the range check in
        // LoadStageGimmickInfo.
        for (int i = 1; i <= FixedParameter.STAGE_NO_MAX; ++i)
        {
            LoadStageGimmickInfo(i);
        }


        // Parenting the guide to this object lets it persist with the manager across scene loads.
        // It stays hidden until PutGuidOL shows it.
        m_guidOL = Instantiate(m_guidOLPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        m_guidOL.transform.parent = this.transform;

        m_guidOL.SetActive(false);
    }



    //ステージギミック情報読みこみ

    void LoadStageGimmickInfo(int stageNo)
    {
        // Out-of-range numbers return silently and leave that record unchanged.
        if (stageNo < 1 || stageNo > FixedParameter.STAGE_NO_MAX)
        {
            //エラー
            return;
        }

        //ファイル読み込み
        string fillstr = string.Format("{0:00}", stageNo);
        // The "00" format pads to two digits, so stage 3 reads "StageInfo/stageInfo03" and stage
        // 12 reads "StageInfo/stageInfo12".
        TextAsset csv = Resources.Load("StageInfo/stageInfo" + fillstr) as TextAsset;
        StringReader reader = new StringReader(csv.text);

        //ステージ番号
        m_stagesInfo[stageNo - 1].no = stageNo;
        //スロットのステージギミック情報
        int lineCnt = 0;
        // Peek returns -1 at the end of the text, so every line is read, including any beyond the
        // four that are used.
        while (reader.Peek() > -1)
        {

            string line = reader.ReadLine();
            string[] values = line.Split(',');
            for (int i = 0; i < values.Length; ++i)
            {
                switch (lineCnt)
                {
                    case 0:
                        for (int j = 0; j < values.Length; ++j)
                        {
                            // Field j is the count for gimmick kind j, so "0,3,0,2" grants three
                            // of kind 1 and two of kind 3. A blank or non-numeric field makes
                            // int.Parse throw a FormatException.
                            m_stagesInfo[stageNo - 1].gimmick_num[j] = int.Parse(values[j]);


                        }
                        break;
                    case 1:
                        //開始時刻
                        m_stagesInfo[stageNo - 1].start_time = values[0];
                        break;
                    case 2:
                        //エクストリームゲージ最大値
                        m_stagesInfo[stageNo - 1].extreme_gauge_max = int.Parse(values[0]);
                        break;
                    case 3:
                        //(暫定)ギブス渡す時間
                        m_stagesInfo[stageNo - 1].perform_third = int.Parse(values[0]);
                        break;

                }

            }
            lineCnt++;
        }
    }


    //=======================================================
    // 関数名   
    //  - RoundPosition()
    // 呼出：現在位置を四捨五入
    // 引数：無し
    // 戻値：無し
    //======================================================
    public static Vector3 RoundPosition(Vector3 pos)
    {
        // Snaps a world position to its tile cell and drops z. Mathf.Round sends exact halves to
        // the even integer, so 2.5 becomes 2 and 3.5 becomes 4.
        return new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), 0f);
    }


    /// <summary>
    /// Packs the stage's nonzero gimmick counts into the slot arrays in kind order. For counts
    /// {0,3,0,2} (other kinds 0), slot 0 gets kind 1 with 3 and slot 1 gets kind 3 with 2. Start
    /// must have loaded the counts first; CreateStage calls this after building the grid.
    /// </summary>
    public void LoadSlotInfo(int stageNo)
    {
        for (int i = 0; i < FixedParameter.GIMMICK_SLOT_NUM; i++)
        {
            // Counts are reset so that slots left over from a previously loaded stage read 0.
            m_slotGimmickNum[i] = 0;
        }

        int slotNum = 0;
        for (int i = 0; i < FixedParameter.GIMMICK_KIND_NUM; i++)
        {
            int haveGimmickNum = m_stagesInfo[stageNo - 1].gimmick_num[i];
            // A kind the stage does not grant takes no slot; the slot at slotNum still reads the 0
            // written above.
            if (haveGimmickNum > 0)
            {

                m_slotGimmick[slotNum] = (eGimmick)i;
                m_slotGimmickNum[slotNum] = haveGimmickNum;
                slotNum++;

            }
        }




    }

    //ステージ番号に対応したステージを生成
    public void CreateStage(int stageNo)
    {

        // Out-of-range numbers return before any object is created, leaving the previous grid and
        // positions as they were.
        if (stageNo < 1 || stageNo > FixedParameter.STAGE_NO_MAX)
        {
            //エラー
            return;
        }

        //ファイル読み込み
        string fillstr = string.Format("{0:00}", stageNo);
        // Same two-digit padding as the info files, for example "StageData/stage07" for stage 7.
        TextAsset csv = Resources.Load("StageData/stage" + fillstr) as TextAsset;
        StringReader reader = new StringReader(csv.text);


        //親オブジェクト生成
        GameObject stageObj = new GameObject("Stage");

        //OL生成座標初期化
        Vector3 createOLPos = Vector3.zero;

        // Row counter for the layout lines: it starts at the top grid row and drops by one per
        // line, so the file lists rows from top to bottom. The grid has STAGE_MAX_HAIGHT_POS_Y + 1
        // rows, numbered 0 to that value.
        int row = FixedParameter.STAGE_MAX_HAIGHT_POS_Y;
        m_stageObjectsInfo = new eStageObjectsInfo[row + 1][];



        //最初はバックグラウオンド情報＝＝＝
        string line = reader.ReadLine();
        // The first line holds the background number, the ambient effect number and the tutorial
        // number, all 1-based; zero or less for the background means random.
        string[] values = line.Split(',');

        //初期化はInspectorから行ってます

        //背景	
        int backgroundNo = int.Parse(values[0]);
        //環境エフェクト	
        int ambEffectNo = int.Parse(values[1]);
        //チュートリアルの余白の作成番号
        int tutorialNo = int.Parse(values[2]);
        //背景画像番号、エフェクト番号※0以下はランダム要素入れる
        int chosenBackgroundNo = -1;
        int chosenAmbEffectNo = -1;
        if (backgroundNo <= 0)
        {
            // The int overload of Random.Range excludes its upper bound, so with 3 prefabs it
            // returns 1 to 4. Results above the prefab count fold to 1, giving background 1 a
            // higher share than the others, 2 in 4 in that case.
            chosenBackgroundNo = Random.Range(1, m_backgroundPrefab.Length + 3);
            //背景の割合候集計
            if (chosenBackgroundNo > m_backgroundPrefab.Length)
            {
                chosenBackgroundNo = 1;
            }
            //背景画像を親オブジェクトに入れてステージ生成
            GameObject backgroundObject = Instantiate(m_backgroundPrefab[(chosenBackgroundNo - 1)], Camera.main.gameObject.transform.position, Quaternion.identity) as GameObject;
            // Parenting to the main camera makes the background follow the camera, and the local
            // position then sets its offset from it.
            backgroundObject.transform.SetParent(Camera.main.gameObject.transform);
            backgroundObject.transform.localPosition = new Vector3(0, 2, 20);


            // Returns 0 to the prefab count, where 0 means no effect. An effect is spawned only
            // when the chosen background is not number 1.
            chosenAmbEffectNo = Random.Range(0, m_ambEffectPrefab.Length + 1);
            if (chosenBackgroundNo > 1 && chosenAmbEffectNo > 0)
            {

                //背景画像を親オブジェクトに入れてステージ生成
                GameObject ambEffect = Instantiate(m_ambEffectPrefab[chosenAmbEffectNo - 1], Camera.main.gameObject.transform.position, Quaternion.identity) as GameObject;
                // The effect is instantiated at the camera's position and keeps that world
                // position when parented, so it sits at the camera's local origin.
                ambEffect.transform.SetParent(Camera.main.gameObject.transform);

            }
        }
        else
        {
            //背景画像
            if (backgroundNo > 0)
            {
                // chosenBackgroundNo is recorded so that the house and office tinting below also
                // applies to a fixed background 2.
                chosenBackgroundNo = backgroundNo;
                //背景画像を親オブジェクトに入れてステージ生成
                GameObject backgroundObject = Instantiate(m_backgroundPrefab[(backgroundNo - 1)], Camera.main.gameObject.transform.position, Quaternion.identity) as GameObject;
                backgroundObject.transform.SetParent(Camera.main.gameObject.transform);
                backgroundObject.transform.localPosition = new Vector3(0, 2, 20);

            }

            //エフェクト	
            if (ambEffectNo > 0)
            {
                //エフェクト生成
                GameObject ambEffect = Instantiate(m_ambEffectPrefab[ambEffectNo - 1], Camera.main.gameObject.transform.position, Quaternion.identity) as GameObject;
                ambEffect.transform.SetParent(Camera.main.gameObject.transform);
            }
        }



        // チュートリアル見た目の為の処理
        GameObject tutorial = GameObject.Find("Tutorial");
        // The tutorial object is looked up by name in the scene; stages without one skip this
        // step.
        if (tutorial != null)
        {
            tutorial.GetComponent<Tutorial>().Open(tutorialNo);
        }

        //ステージデータ取得
        while (reader.Peek() > -1)
        {
            line = reader.ReadLine();
            values = line.Split(',');

            //ステージ情報配列生成
            if (row >= 0)
            {
                // Each row array is as wide as its CSV line, so rows can differ in width; only
                // rows at index 0 or above are recorded.
                m_stageObjectsInfo[row] = new eStageObjectsInfo[values.Length];
            }
            //マップ生成
            for (int i = 0; i < values.Length; ++i)
            {


                // Each field packs three numbers: thousands and above give the sprite row, the
                // hundreds and tens give the sprite column, and the units digit gives the tile
                // kind. For example, 12341 gives sprite row 12, sprite column 34 and tile kind 1.
                int bitInfo = int.Parse(values[i]);

                //空白なら何もしない
                int spriteRow = bitInfo / 1000;
                int spriteColumn = bitInfo % 1000 / 10;
                int tileKind = bitInfo % 10;



                // A field whose sprite row and column are both 0 makes no tile and becomes SPACE
                // whatever its tile kind; for example, 1 is an empty cell, not a goal.
                if (spriteColumn == 0 && spriteRow == 0)
                {
                    if (row >= 0)
                    {
                        m_stageObjectsInfo[row][i] = eStageObjectsInfo.SPACE;
                    }
                    continue;
                }

                //タイルの位置情報を設定
                Vector3 createPos = new Vector3(i, row, 0f);

                //タイル生成
                GameObject tip = Instantiate(m_stageTipPrafab, createPos, Quaternion.identity) as GameObject;
                tip.transform.parent = stageObj.transform;

                // Colliders are added only to recorded rows, and only for sprite rows below 14;
                // other tiles get no collider at all.
                if (row >= 0)
                {

                    if (spriteRow < 14)
                    {
                        //コライダーのアタッチ
                        tip.AddComponent<BoxCollider2D>();
                        // The extra 3D collider is added to edge tiles. These are tiles with an
                        // empty cell above them, tiles whose right neighbour is empty with tile
                        // kind below 3, tiles two cells left of a start cell, tiles just right of
                        // the goal, and tiles in the first column. Tiles with both sprite numbers
                        // equal to 16 are excluded from the first two cases. The check reads
                        // row+1, which was filled on the previous line, so rows must keep being
                        // parsed top to bottom.
                        if ((row + 1 <= FixedParameter.STAGE_MAX_HAIGHT_POS_Y && m_stageObjectsInfo[row + 1][i] == eStageObjectsInfo.SPACE && (spriteColumn != 16 || spriteRow != 16)) ||
                        (i + 1 < values.Length && int.Parse(values[i + 1]) / 1000 == 0 && int.Parse(values[i + 1]) % 1000 / 10 == 0 && int.Parse(values[i + 1]) % 10 < 3 && (spriteColumn != 16 || spriteRow != 16)) ||
                        (i + 2 < values.Length && int.Parse(values[i + 2]) % 10 == 0) ||
                        (i > 0 && m_stageObjectsInfo[row][i - 1] == eStageObjectsInfo.GOAL) || i == 0)
                        {
                            GameObject colliderObj = new GameObject("Collider");
                            colliderObj.AddComponent<BoxCollider>();
                            colliderObj.transform.SetParent(tip.transform);
                            colliderObj.transform.localPosition = Vector3.zero;
                        }
                    }
                }

                //画像を配置
                // Each sprite is a 60×60 pixel cut from the atlas. For example, sprite column 34
                // and sprite row 12 give a rect at (2040, 720). Sixty pixels per unit makes each
                // tile exactly one world unit.
                int ix = spriteColumn * (int)FixedParameter.MAPTIP_SIZE;
                int iy = spriteRow * (int)FixedParameter.MAPTIP_SIZE;
                SpriteRenderer renderer = tip.GetComponent<SpriteRenderer>();
                // The (0.5, 0.5) pivot centres the sprite on the integer tile position, so a tile
                // covers x-0.5 to x+0.5.
                renderer.sprite = Sprite.Create(m_stageTexture, new Rect(ix, iy, FixedParameter.MAPTIP_SIZE, FixedParameter.MAPTIP_SIZE), new Vector2(0.5f, 0.5f), FixedParameter.PIXELS_TO_UNITS, 1);

                // Lines that fall below row 0 are still drawn, but they get no colliders and no
                // grid entry.
                if (row < 0)
                {
                    continue;
                }
                // Tile kind 0 marks the start, 1 the goal, and 2 a drawn tile whose cell stays
                // free for gimmicks; any other kind is solid floor.
                switch (tileKind)
                {
                    case 0://StartPoint

                        tip.tag = "StartPoint";

                        // The OL is spawned one cell above the start tile. If the file holds
                        // several start cells, the last one read wins, which is the lowest and
                        // then the rightmost.
                        createOLPos = new Vector3(i, row + 1, 0f);

                        m_startPosision = new Vector2(i, row);
                        m_stageObjectsInfo[row][i] = eStageObjectsInfo.START;
                        //家の画像　ステージデータにしこみ
                        GameObject house = Instantiate(m_housePrefab, new Vector3(i, row, 0.1f), Quaternion.identity) as GameObject;
                        // Background 2 gets a tinted house, and the office below is tinted the
                        // same way.
                        if (chosenBackgroundNo == 2)
                        {
                            house.GetComponent<SpriteRenderer>().color = new Color(217f / 255f, 229f / 255f, 242f / 255f);
                        }
                        break;
                    case 1://GoalPoint
                        tip.tag = "GoalPoint";
                        m_goalPosision = new Vector2(i, row);
                        m_stageObjectsInfo[row][i] = eStageObjectsInfo.GOAL;
                        //ビルの画像　　ステージデータにしこみ
                        GameObject office = Instantiate(m_officePrefab, new Vector3(i, row, 0.1f), Quaternion.identity) as GameObject;
                        if (chosenBackgroundNo == 2)
                        {
                            office.GetComponent<SpriteRenderer>().color = new Color(200f / 255f, 210f / 255f, 225f / 255f);
                        }
                        break;
                    case 2://ステージ
                        m_stageObjectsInfo[row][i] = eStageObjectsInfo.SPACE;
                        // These tiles are pushed to z 0.1 and recorded as SPACE, so gimmicks can
                        // be placed over them.
                        tip.transform.position = new Vector3(tip.transform.position.x, tip.transform.position.y, 0.1f);
                        break;
                    default:
                        m_stageObjectsInfo[row][i] = eStageObjectsInfo.BLOCK;
                        break;
                }

            }
            row--;
        }

        // Width comes from the bottom row. That row is filled only when the file has at least
        // STAGE_MAX_HAIGHT_POS_Y + 1 layout lines.
        m_stageWidth = m_stageObjectsInfo[0].Length;

        // Runs after the grid is built and uses the counts that Start loaded for this stage.
        LoadSlotInfo(stageNo);

        //現在のステージ情報登録
        SingletonMonoBehaviour<GameManager>.Instance.CurrentStageInfo = m_stagesInfo[stageNo - 1];



        // createOLPos stays at the origin if the layout has no start cell. The OL is registered
        // with GameManager before GameManager.Init is called.
        GameObject ol = Instantiate(m_OLPrefab, createOLPos, Quaternion.identity) as GameObject;
        SingletonMonoBehaviour<GameManager>.Instance.RegistOL(ol);
        SingletonMonoBehaviour<GameManager>.Instance.Init();

        // Stages 1 to 5 start with the gauge set to 1000, assigned after Init.
        if (stageNo <= 5)
        {
            //1~5はＥＸゲージを満タンにしておく。
            SingletonMonoBehaviour<GameManager>.Instance.ExtremeGauge = 1000;
        }

        // Written straight to the field; stageNo already passed the range check at the top of the
        // method.
        m_prevPlayStageNo = stageNo;//今回のステージ名を代入
    }



    /// <summary>
    /// Records or erases an object's cells in the grid. With isSpace false it writes the object's
    /// kind over its footprint and marks its fire cell. With isSpace true it clears the footprint
    /// and removes the fire cell only if it still holds this object's fire kind. The position is
    /// snapped first, so callers may pass unrounded world positions.
    /// </summary>
    public void UpdateStageObjectInfo(GameObject obj, Vector3 putPos, bool isSpace = false)
    {
        putPos = RoundPosition(putPos);
        // An unrecognised tag keeps these defaults, so only the base cell is written, as SPACE,
        // and no fire cell is touched.
        eStageObjectsInfo gmkinfo = eStageObjectsInfo.SPACE;
        eStageObjectsInfo gmkinfo_fire = eStageObjectsInfo.SPACE;
        GimmickInfo gimmickInfo = null;
        switch (obj.tag)
        {
            case "OL":
                gmkinfo = eStageObjectsInfo.OL;
                break;
            case "Box"://縦横２
                gmkinfo = eStageObjectsInfo.GIMMICK_BOX;
                gmkinfo_fire = eStageObjectsInfo.GIMMICK_BOX_FIRE;
                gimmickInfo = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)eGimmick.BOX];
                break;
            case "JumpRope"://縦横２
                gmkinfo = eStageObjectsInfo.GIMMICK_JUMPROPE;
                gmkinfo_fire = eStageObjectsInfo.GIMMICK_JUMPROPE_FIRE;
                gimmickInfo = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)eGimmick.JUMPROPE];
                break;
            case "Ball":
                gmkinfo = eStageObjectsInfo.GIMMICK_BALL;
                gmkinfo_fire = eStageObjectsInfo.GIMMICK_BALL_FIRE;
                gimmickInfo = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)eGimmick.BALL];
                break;
            case "JumpBox":
                // A jump box writes SPACE at its base cell, so only its fire cell marks it in the
                // grid.
                gmkinfo =eStageObjectsInfo.SPACE;
                gmkinfo_fire = eStageObjectsInfo.GIMMICK_JUMPBOX_FIRE;
                gimmickInfo = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)eGimmick.JUMPBOX];
                break;
            case "Car":
                gmkinfo = eStageObjectsInfo.GIMMICK_CAR;
                gmkinfo_fire = eStageObjectsInfo.GIMMICK_CAR_FIRE;
                gimmickInfo = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)eGimmick.CAR];
                break;
            case "Bicycle":
                gmkinfo = eStageObjectsInfo.GIMMICK_BICYCLE;
                gmkinfo_fire = eStageObjectsInfo.GIMMICK_BICYCLE_FIRE;
                gimmickInfo = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)eGimmick.BICYCLE];
                break;
            case "Hopping":
                gmkinfo = eStageObjectsInfo.GIMMICK_HOPPING;
                gmkinfo_fire = eStageObjectsInfo.GIMMICK_HOPPING_FIRE;
                gimmickInfo = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)eGimmick.HOPPING];
                break;
            case "IronBar":
                gmkinfo = eStageObjectsInfo.GIMMICK_IRONBAR;
                gmkinfo_fire = eStageObjectsInfo.GIMMICK_IRONBAR_FIRE;
                gimmickInfo = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)eGimmick.IRONBAR];
                break;

            default:
                break;
        }

        // When erasing, the base cell takes its value from the cell to its right: if that cell
        // holds a box or jump box, the base cell becomes that kind's fire cell instead of SPACE.
        // For example, erasing the OL at (5,3) while (6,3) holds GIMMICK_BOX leaves (5,3) as
        // GIMMICK_BOX_FIRE.
        m_stageObjectsInfo[(int)putPos.y][(int)putPos.x] = (isSpace) ? InsertSpaceInfo(m_stageObjectsInfo[(int)putPos.y][(int)putPos.x + 1]) : gmkinfo;
        // Footprints relative to the snapped position: the character and the hopping gimmick take
        // 1 wide by 2 tall. Ball and bicycle take 2×2, car takes 4 wide by 2 tall, and iron bar
        // takes 2 wide by 3 tall. Any other kind writes only the base cell.
        if (gmkinfo == eStageObjectsInfo.OL || gmkinfo == eStageObjectsInfo.GIMMICK_HOPPING)
        {
            m_stageObjectsInfo[(int)putPos.y + 1][(int)putPos.x] = (isSpace) ? InsertSpaceInfo(m_stageObjectsInfo[(int)putPos.y + 1][(int)putPos.x + 1]) : gmkinfo;
        }else if(gmkinfo == eStageObjectsInfo.GIMMICK_BALL|| gmkinfo == eStageObjectsInfo.GIMMICK_BICYCLE){
            // When erasing, cells inside a footprint become plain SPACE; only the rightmost column
            // of a footprint checks its right neighbour through InsertSpaceInfo.
            m_stageObjectsInfo[(int)putPos.y + 1][(int)putPos.x] = (isSpace) ? eStageObjectsInfo.SPACE : gmkinfo;
            m_stageObjectsInfo[(int)putPos.y + 1][(int)putPos.x + 1] = (isSpace) ? InsertSpaceInfo(m_stageObjectsInfo[(int)putPos.y + 1][(int)putPos.x + 2]) : gmkinfo;
            m_stageObjectsInfo[(int)putPos.y][(int)putPos.x + 1] = (isSpace) ? InsertSpaceInfo(m_stageObjectsInfo[(int)putPos.y][(int)putPos.x + 2]) : gmkinfo;
       
        } else if (gmkinfo == eStageObjectsInfo.GIMMICK_CAR)
        {
            m_stageObjectsInfo[(int)putPos.y + 1][(int)putPos.x] = (isSpace) ? eStageObjectsInfo.SPACE : gmkinfo;
            m_stageObjectsInfo[(int)putPos.y + 1][(int)putPos.x + 1] = (isSpace) ? eStageObjectsInfo.SPACE : gmkinfo;
            m_stageObjectsInfo[(int)putPos.y + 1][(int)putPos.x + 2] = (isSpace) ? eStageObjectsInfo.SPACE : gmkinfo;
            m_stageObjectsInfo[(int)putPos.y + 1][(int)putPos.x + 3] = (isSpace) ? InsertSpaceInfo(m_stageObjectsInfo[(int)putPos.y + 1][(int)putPos.x + 4]) : gmkinfo;
            m_stageObjectsInfo[(int)putPos.y][(int)putPos.x + 1] = (isSpace) ? eStageObjectsInfo.SPACE : gmkinfo;
            m_stageObjectsInfo[(int)putPos.y][(int)putPos.x + 2] = (isSpace) ? eStageObjectsInfo.SPACE : gmkinfo;
            m_stageObjectsInfo[(int)putPos.y][(int)putPos.x + 3] = (isSpace) ? InsertSpaceInfo(m_stageObjectsInfo[(int)putPos.y][(int)putPos.x + 4]) : gmkinfo;
        }else if (gmkinfo == eStageObjectsInfo.GIMMICK_IRONBAR)
        {
            m_stageObjectsInfo[(int)putPos.y + 2][(int)putPos.x] = (isSpace) ? eStageObjectsInfo.SPACE : gmkinfo;
            m_stageObjectsInfo[(int)putPos.y + 2][(int)putPos.x + 1] = (isSpace) ? InsertSpaceInfo(m_stageObjectsInfo[(int)putPos.y + 2][(int)putPos.x + 2]) : gmkinfo;
            m_stageObjectsInfo[(int)putPos.y + 1][(int)putPos.x] = (isSpace) ? eStageObjectsInfo.SPACE : gmkinfo;
            m_stageObjectsInfo[(int)putPos.y + 1][(int)putPos.x + 1] = (isSpace) ? InsertSpaceInfo(m_stageObjectsInfo[(int)putPos.y + 1][(int)putPos.x + 2]) : gmkinfo;
            m_stageObjectsInfo[(int)putPos.y][(int)putPos.x + 1] = (isSpace) ? InsertSpaceInfo(m_stageObjectsInfo[(int)putPos.y ][(int)putPos.x + 2]) : gmkinfo;

        }

        // Only the gimmick tags set gimmickInfo, so the OL never gets a fire cell. The fire cell
        // lies at the snapped position plus fire_pos.
        if (gimmickInfo != null)
        {
            Vector2 firePos = gimmickInfo.fire_pos;
            if (!isSpace)
            {
                // A fire cell is written over SPACE or any plain kind other than box and block,
                // such as the OL or another gimmick's cell, but never over an existing fire kind
                // (100 and above).
                if (m_stageObjectsInfo[(int)putPos.y + (int)firePos.y][(int)putPos.x + (int)firePos.x] == eStageObjectsInfo.SPACE ||
                    (m_stageObjectsInfo[(int)putPos.y + (int)firePos.y][(int)putPos.x + (int)firePos.x] == gmkinfo &&
                    m_stageObjectsInfo[(int)putPos.y + (int)firePos.y][(int)putPos.x + (int)firePos.x] != eStageObjectsInfo.GIMMICK_BOX &&
                    m_stageObjectsInfo[(int)putPos.y + (int)firePos.y][(int)putPos.x + (int)firePos.x] != eStageObjectsInfo.BLOCK) ||
                    (m_stageObjectsInfo[(int)putPos.y + (int)firePos.y][(int)putPos.x + (int)firePos.x] < eStageObjectsInfo.GIMMICK_BOX_FIRE &&
                    m_stageObjectsInfo[(int)putPos.y + (int)firePos.y][(int)putPos.x + (int)firePos.x] != eStageObjectsInfo.GIMMICK_BOX &&
                    m_stageObjectsInfo[(int)putPos.y + (int)firePos.y][(int)putPos.x + (int)firePos.x] != eStageObjectsInfo.BLOCK))
                {
                    m_stageObjectsInfo[(int)putPos.y + (int)firePos.y][(int)putPos.x + (int)firePos.x] = gmkinfo_fire;
                }
            }
            else
            {
                // A fire cell that another gimmick has since replaced keeps its current value.
                if(m_stageObjectsInfo[(int)putPos.y + (int)firePos.y][(int)putPos.x + (int)firePos.x] == gmkinfo_fire)
                {
                    m_stageObjectsInfo[(int)putPos.y + (int)firePos.y][(int)putPos.x + (int)firePos.x] = eStageObjectsInfo.SPACE;
                }
            }


        }

    }
    /// <summary>
    /// Picks the value for a cleared cell from its right neighbour: a box turns it into box fire, a
    /// jump box into jump box fire, and anything else into SPACE.
    /// </summary>
    private eStageObjectsInfo InsertSpaceInfo(eStageObjectsInfo prevRightInfo)
    {
        eStageObjectsInfo spaceInfo = eStageObjectsInfo.SPACE;

        switch (prevRightInfo)
        {
            case eStageObjectsInfo.GIMMICK_BOX:
                spaceInfo = eStageObjectsInfo.GIMMICK_BOX_FIRE;
                break;
            case eStageObjectsInfo.GIMMICK_JUMPBOX:
                spaceInfo = eStageObjectsInfo.GIMMICK_JUMPBOX_FIRE;
                break;
            default:
                spaceInfo = eStageObjectsInfo.SPACE;
                break;

        }
        return spaceInfo;
    }
    //ギミック配置できるか可視的にわかるようになりました
    public bool CheckGimmickPut(Vector3 pos, eGimmick gimmick)
    {
        //特定の高さ 例:多きすぎず、低すぎずの幅
        //y軸の上限、下限、x軸の上限、下限

        if ((pos.y <= 0 || pos.x >= m_goalPosision.x - 2) || pos.x <= m_startPosision.x || pos.y>=FixedParameter.GIMMICK_PUT_MAX_HAIGHT|| pos.x>=m_goalPosision.x-4)
        {
            // Bounds come first, so the grid reads below never use y below 1. For example, with
            // the start at x 2 and the goal at x 40, only x 3 to 35 pass, for y from 1 up to below
            // GIMMICK_PUT_MAX_HAIGHT.
            return false;
        }



        // Box, jump rope and jump box have no extra footprint check, so they pass with this value
        // once the shared checks succeed.
        bool ret = true;

        //配置しようとする場所に炎があるか、置けない情報が存在したら置くことができない
        if (m_stageObjectsInfo[(int)pos.y][(int)pos.x] != eStageObjectsInfo.SPACE && (m_stageObjectsInfo[(int)pos.y][(int)pos.x] != eStageObjectsInfo.GIMMICK_BOX_FIRE || m_stageObjectsInfo[(int)pos.y][(int)pos.x] == eStageObjectsInfo.GIMMICK_JUMPBOX_FIRE))
        {

            // The base cell must be SPACE or box fire; every other kind, including jump box fire,
            // rejects the spot.
            return false;
        }

        //もしも下にブロックや他の情報があったら置けないように
        if (((m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x] != eStageObjectsInfo.BLOCK && m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x] != eStageObjectsInfo.GIMMICK_BOX) ||
            (m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x] >= eStageObjectsInfo.GIMMICK_BOX_FIRE)) || (m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x] == eStageObjectsInfo.START))
        {
            // The cell below the base cell must be BLOCK or GIMMICK_BOX; the other tests in this
            // condition reject nothing beyond that.
            return false;
        }

        //もしもOLがいたら配置できないように(最初は判定を取らない)
        Vector3 olPos = RoundPosition(SingletonMonoBehaviour<GameManager>.Instance.OLObj.transform.position);
        olPos = new Vector3(olPos.x, olPos.y, pos.z);
        if (gimmick == eGimmick.BOX && pos == olPos)
        {
            return false;
        }

        if (gimmick == eGimmick.HOPPING)
        {
            // Hopping needs the cell above to be SPACE or any fire kind.
            ret = ((m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x] == eStageObjectsInfo.SPACE) || (m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x] >= eStageObjectsInfo.GIMMICK_BOX_FIRE));
        }
        else if (gimmick == eGimmick.BALL || gimmick == eGimmick.BICYCLE)
        {
            // Ball and bicycle need the rest of their 2×2 footprint to be SPACE or box fire, and
            // ground under the right column; the left column's ground was checked above.
            ret = (m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x] == eStageObjectsInfo.SPACE || m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x] == eStageObjectsInfo.GIMMICK_BOX_FIRE) &&
            (m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x + 1] == eStageObjectsInfo.SPACE || m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x + 1] == eStageObjectsInfo.GIMMICK_BOX_FIRE) &&
            (m_stageObjectsInfo[(int)pos.y][(int)pos.x + 1] == eStageObjectsInfo.SPACE || m_stageObjectsInfo[(int)pos.y][(int)pos.x + 1] == eStageObjectsInfo.GIMMICK_BOX_FIRE) &&
            (m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x + 1] == eStageObjectsInfo.BLOCK || m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x + 1] == eStageObjectsInfo.GIMMICK_BOX);

        }
        else if (gimmick == eGimmick.CAR)
        {
            // Car accepts only plain SPACE over its 4×2 footprint, with no fire cells allowed, and
            // ground under columns x+1 to x+3.
            ret = (m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x] == eStageObjectsInfo.SPACE &&
            m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x + 1] == eStageObjectsInfo.SPACE &&
            m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x + 2] == eStageObjectsInfo.SPACE &&
            m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x + 3] == eStageObjectsInfo.SPACE &&
            m_stageObjectsInfo[(int)pos.y][(int)pos.x + 1] == eStageObjectsInfo.SPACE &&
            m_stageObjectsInfo[(int)pos.y][(int)pos.x + 2] == eStageObjectsInfo.SPACE &&
            m_stageObjectsInfo[(int)pos.y][(int)pos.x + 3] == eStageObjectsInfo.SPACE) &&
            (m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x + 1] == eStageObjectsInfo.BLOCK || m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x + 1] == eStageObjectsInfo.GIMMICK_BOX) &&
            (m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x + 2] == eStageObjectsInfo.BLOCK || m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x + 2] == eStageObjectsInfo.GIMMICK_BOX) &&
            (m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x + 3] == eStageObjectsInfo.BLOCK || m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x + 3] == eStageObjectsInfo.GIMMICK_BOX);
        }
        else if (gimmick == eGimmick.IRONBAR)
        {
            // Iron bar needs the rest of its 2×3 footprint to be SPACE or box fire, and ground
            // under the right column.
            ret = (m_stageObjectsInfo[(int)pos.y + 2][(int)pos.x] == eStageObjectsInfo.SPACE || m_stageObjectsInfo[(int)pos.y + 2][(int)pos.x] == eStageObjectsInfo.GIMMICK_BOX_FIRE) &&
            (m_stageObjectsInfo[(int)pos.y + 2][(int)pos.x + 1] == eStageObjectsInfo.SPACE || m_stageObjectsInfo[(int)pos.y + 2][(int)pos.x + 1] == eStageObjectsInfo.GIMMICK_BOX_FIRE) &&
            (m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x] == eStageObjectsInfo.SPACE || m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x] == eStageObjectsInfo.GIMMICK_BOX_FIRE) &&
            (m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x + 1] == eStageObjectsInfo.SPACE || m_stageObjectsInfo[(int)pos.y + 1][(int)pos.x + 1] == eStageObjectsInfo.GIMMICK_BOX_FIRE) &&
            (m_stageObjectsInfo[(int)pos.y][(int)pos.x + 1] == eStageObjectsInfo.SPACE || m_stageObjectsInfo[(int)pos.y][(int)pos.x + 1] == eStageObjectsInfo.GIMMICK_BOX_FIRE) &&
            (m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x + 1] == eStageObjectsInfo.BLOCK || m_stageObjectsInfo[(int)pos.y - 1][(int)pos.x + 1] == eStageObjectsInfo.GIMMICK_BOX);
        }
        return ret;
    }

    public bool CheckGimmickFire(Vector3 pos, eGimmick gimmick)
    {
        //配置できない領域に他の配置情報があれば置くことができない
        Vector2[] checkFirePos = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)gimmick].space_pos;
        // space_pos and block_pos are offsets from pos taken from the gimmick's GimmickInfos
        // entry. Any offset that lands outside the grid fails the check. The top bound is y below
        // STAGE_MAX_HAIGHT_POS_Y, so the topmost grid row always counts as outside.
        int length = checkFirePos.Length;
        for (int i = 0; i < length; ++i)
        {
            // Each space offset must hold SPACE, the OL, or any fire kind.
            if (((int)pos.y + (int)checkFirePos[i].y < 0 || (int)pos.x + (int)checkFirePos[i].x < 0) ||
                ((int)pos.x + (int)checkFirePos[i].x >= m_stageWidth || (int)pos.y + (int)checkFirePos[i].y >= FixedParameter.STAGE_MAX_HAIGHT_POS_Y) ||
                (m_stageObjectsInfo[(int)pos.y + (int)checkFirePos[i].y][(int)pos.x + (int)checkFirePos[i].x] != eStageObjectsInfo.SPACE
                &&m_stageObjectsInfo[(int)pos.y + (int)checkFirePos[i].y][(int)pos.x + (int)checkFirePos[i].x] != eStageObjectsInfo.OL
                && m_stageObjectsInfo[(int)pos.y + (int)checkFirePos[i].y][(int)pos.x + (int)checkFirePos[i].x] < eStageObjectsInfo.GIMMICK_BOX_FIRE))
            {
                return false;
            }
        }

        //配置しようとする領域に別の配置情報があれば置くことができない
        Vector2[] checkBlockPos = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)gimmick].block_pos;
        length = checkBlockPos.Length;
        for (int i = 0; i < length; ++i)
        {
           
            // Each block offset must hold floor, a box, or the start tile.
            if (((int)pos.y + (int)checkBlockPos[i].y < 0 || (int)pos.x + (int)checkBlockPos[i].x < 0) ||
                ((int)pos.x + (int)checkBlockPos[i].x >= m_stageWidth || (int)pos.y + (int)checkBlockPos[i].y >= FixedParameter.STAGE_MAX_HAIGHT_POS_Y) ||
                (m_stageObjectsInfo[(int)pos.y + (int)checkBlockPos[i].y][(int)pos.x + (int)checkBlockPos[i].x] != eStageObjectsInfo.BLOCK
                && m_stageObjectsInfo[(int)pos.y + (int)checkBlockPos[i].y][(int)pos.x + (int)checkBlockPos[i].x] != eStageObjectsInfo.GIMMICK_BOX &&
                m_stageObjectsInfo[(int)pos.y + (int)checkBlockPos[i].y][(int)pos.x + (int)checkBlockPos[i].x] != eStageObjectsInfo.START))
            {
          
                return false;
            }
        }





        return true;
    }

    //置いたときに対象がどこにつくか調べる
    public Vector3 ArrivePosition(Vector3 pos, eGimmick gimmick)
    {
        // Returns where a gimmick placed at pos ends up: pos plus arrive_pos, then moved by
        // continuous_arrive_pos for as long as the continuous checks pass. For example, from (5,3)
        // with arrive_pos (1,0) and step (1,0), checks passing at (6,3) and (7,3) and failing at
        // (8,3) give (8,3).
        Vector2 retPos = new Vector2(pos.x, pos.y)+SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)gimmick].arrive_pos;    
        if (SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)gimmick].isContinuous)
        {
            bool isExit = false;
            while (!isExit)
            {
                //配置できない領域に他の配置情報があれば停止
                //配置しようとする領域に別の配置情報があれば停止
                Vector2[] checkCoutinuousSpacePos = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)gimmick].continuous_space_pos;

                int length = checkCoutinuousSpacePos.Length;
                for (int i = 0; i < length; ++i)
                {
                    // Each continuous space offset must be inside the grid and hold SPACE or a
                    // fire kind; the first failure stops movement at the current position.
                    if (((int)retPos.y + (int)checkCoutinuousSpacePos[i].y < 0 || (int)retPos.x + (int)checkCoutinuousSpacePos[i].x < 0) ||
                        ((int)retPos.x + (int)checkCoutinuousSpacePos[i].x >= m_stageWidth || (int)retPos.y + (int)checkCoutinuousSpacePos[i].y >= FixedParameter.STAGE_MAX_HAIGHT_POS_Y) ||
                        (m_stageObjectsInfo[(int)retPos.y + (int)checkCoutinuousSpacePos[i].y][(int)retPos.x + (int)checkCoutinuousSpacePos[i].x] != eStageObjectsInfo.SPACE &&
                        m_stageObjectsInfo[(int)retPos.y + (int)checkCoutinuousSpacePos[i].y][(int)retPos.x + (int)checkCoutinuousSpacePos[i].x] < eStageObjectsInfo.GIMMICK_BOX_FIRE))
                    {
                        isExit = true;
                        break;
                    }
                }
                if (isExit)
                {
                    break;
                }

                // Jump rope skips the ground check, so only open space limits how far it moves.
                if (gimmick != eGimmick.JUMPROPE)
                {
                    Vector2[] checkCoutinuousBlockPos = SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)gimmick].continuous_block_pos;
                    length = checkCoutinuousBlockPos.Length;
                    for (int i = 0; i < length; ++i)
                    {
                        if (((int)retPos.y + (int)checkCoutinuousBlockPos[i].y < 0 || (int)retPos.x + (int)checkCoutinuousBlockPos[i].x < 0) ||
                            ((int)retPos.x + (int)checkCoutinuousBlockPos[i].x >= m_stageWidth || (int)retPos.y + (int)checkCoutinuousBlockPos[i].y >= FixedParameter.STAGE_MAX_HAIGHT_POS_Y) ||
                            (m_stageObjectsInfo[(int)retPos.y + (int)checkCoutinuousBlockPos[i].y][(int)retPos.x + (int)checkCoutinuousBlockPos[i].x] != eStageObjectsInfo.BLOCK &&
                            m_stageObjectsInfo[(int)retPos.y + (int)checkCoutinuousBlockPos[i].y][(int)retPos.x + (int)checkCoutinuousBlockPos[i].x] != eStageObjectsInfo.GIMMICK_BOX))
                        {
                            isExit = true;
                            break;
                        }
                    }
                    if (isExit)
                    {
                        break;
                    }
                }
                // The position advances only after both checks pass at the current position, so
                // the result is the first position where a check fails.
                retPos += SingletonMonoBehaviour<GimmickManager>.Instance.GimmickInfos[(int)gimmick].continuous_arrive_pos;
            }
        }

        return new Vector3(retPos.x, retPos.y, 0.0f);
    }

    public void PutGuidOL( Vector3 pos, eGimmick gimmick)
    {

        // The guide is placed at the gimmick's landing point, not at the pointer position. Start
        // must have created the guide first.
        Vector3 roundPos = ArrivePosition(pos, gimmick);

        m_guidOL.SetActive(true);
        m_guidOL.transform.position = roundPos;
    }

    public void HideGuidOL()
    {
        // The guide is only hidden, not destroyed, so PutGuidOL can show it again.
        m_guidOL.SetActive(false);
    }
}
