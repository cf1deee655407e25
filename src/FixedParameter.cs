/*
 * Holds the game's fixed values: scene names, tag names, gameplay limits, and the gimmick tile and
 * debug colour tables read by other classes.
 */
using UnityEngine;

public static class FixedParameter { //固定の値を集めたクラス

    ///<summary>シーン名の定義</summary>
    public const string SCENE_TITLE = "Title";
    public const string SCENE_STAGE_SELECT = "StageSelect";
    public const string SCENE_CREDIT = "Credit";
    public const string SCENE_MAIN_GAME = "MainGame";

    ///<summary>タグ名の定義</summary>
    public const string TAG_OL = "OL";
    public const string TAG_START_POINT = "StartPoint";
    public const string TAG_GOAL_POINT = "GoalPoint";
    public const string TAG_BLOCK = "Block";
    public const string TAG_GIMMICK_BOX = "Box";
    public const string TAG_GIMMICK_JUMPROPE = "JumpRope";
    public const string TAG_GIMMICK_JUMPBOX = "JumpBox";
    public const string TAG_GIMMICK_HOPPING = "Hopping";
    public const string TAG_GIMMICK_BALL = "Ball";
    public const string TAG_GIMMICK_BICYCLE = "Bicycle";
    public const string TAG_GIMMICK_CAR = "Car";
    public const string TAG_GIMMICK_IRONBAR = "IronBar";

    ///<summary>ゲームパラメータ</summary>
    public static readonly Vector3 INIT_CAMERA_POS = new Vector3(10f,3f,-10f);//カメラの初期位置
    /// <summary>
    /// Upper bound for stage numbers: GameManager.NextStageNo ignores larger values, and the result
    /// and next-stage code do not advance past it.
    /// </summary>
    public const int STAGE_NO_MAX = 50; //実装されてるステージ数

    //ポップアップアニメーションの時間
    public const float POPUP_SPEED = 0.3f;
    
    ///<summary>ギミック関連</summary>
    public static readonly Vector2[] GIMMICK_TIP_SIZE = 
    {
        new Vector2(60f, 60f),      //ギミック：箱
        new Vector2(60f, 120f),     //ギミック：縄跳び
        new Vector2(120f, 120f),    //ギミック：跳び箱
        new Vector2(240f, 120f),    //ギミック：障害物（ブランコ、ハードル）
        new Vector2(120f, 180f)     //ギミック　：自転車、クルマ、鉄棒
    };
    /// <summary>
    /// Each pivot puts the origin 30 px, half of one 60 px tile, from the left and bottom edges.
    /// For the 240x120 obstacle, 0.125*240 = 30 and 0.25*120 = 30; for 120x180, 0.16666*180 is
    /// about 30.
    /// </summary>
    public static readonly Vector2[] GIMMICK_TIP_PIVOT = 
    {
        new Vector2(0.5f, 0.5f),     //ギミック：箱
        new Vector2(0.5f, 0.25f),     //ギミック：縄跳び
        new Vector2(0.25f, 0.25f),    //ギミック：跳び箱
        new Vector2(0.125f, 0.25f),   //ギミック：障害物（ブランコ、ハードル）
        new Vector2(0.25f, 0.16666f)     //ギミック　：自転車、クルマ、鉄棒
    };
    /// <summary>
    /// Six entries for five tile kinds. The steps 60, 120, 120, 120, 180 equal the heights in
    /// GIMMICK_TIP_SIZE, so entry i is the sum of the heights of the kinds before it, and the last
    /// entry, 600, is their total.
    /// </summary>
    public static readonly int[] GIMMICK_TIP_UV_V =
    {
        0,      //V：０ｐｘ
        60,      //V：６０ｐｘ
        180,     //V：１８０ｐｘ
        300,     //V：３００ｐｘ
        420,     //V：４２０ｐｘ
        600      //V：６００ｐｘ
    };
    public const int STAGE_MAX_HAIGHT_POS_Y = 9;//ステージ作成可能なタイル　縦
    /// <summary>
    /// With 60 pixels per unit and 60-pixel tiles, one tile spans exactly one Unity unit.
    /// </summary>
    public const float PIXELS_TO_UNITS = 60;//Unity上で1m＝pixel*60
    public const float MAPTIP_SIZE = 60;//1タイルあたりのpixel数

    public const int GIMMICK_PUT_MAX_HAIGHT = 7;//ギミック設置可能な高さ
    public const int GIMMICK_DRAG_OFFSET = 1;//タップ位置からどれだけ上に座標があるべきか
    public const int GIMMICK_SLOT_NUM = 7;      //スロットの数
    public const int GIMMICK_SLOT_IMAGE_SIZE_X = 152;      //スロットの画像のＸサイズ
    public const int GIMMICK_SLOT_IMAGE_SIZE_Y = 122;      //スロットの画像のＹサイズ

    /// <summary>
    /// Matches the eight TAG_GIMMICK_ names above.
    /// </summary>
    public const int GIMMICK_KIND_NUM = 8;      //ギミック種類の数
    public const int OL_BACK_DISTANCE = 3;          //オフィスレディが常にいる地点
 
    ///<summary>デバッグ用</summary>
    public static readonly Color[] DEBUG_STAGE_OBJECT_INFO_COLOR =
    {
        new Color(136f/255f, 68f/255f, 17f/255f, 0.7f),   //茶色
        new Color(34f/255f, 102f/255f, 181f/255f, 0.7f),  //青
        new Color(1, 170f/255f, 0, 0.7f),        　        //黄色
        new Color(17f/255f, 170f/255f, 51f/255f, 0.7f),   //緑
        new Color(0, 170f/255f, 153f/255f, 0.7f),         //ネイビー
        new Color(227f/255f, 5f/255f, 35f/255f, 0.7f),
        new Color(221f/255f, 34f/255f, 17f/255f, 0.7f),
        new Color(54f/255f, 189f/255f, 37f/255f, 0.7f),
        new Color(255f/255f, 255f/255f, 255f/255f, 0.7f),
        new Color(93f/255f, 161f/255f, 227f/255f, 0.7f),
        new Color(0, 0, 0, 0.7f),
        new Color(255f/255f, 0, 220f/255f, 0.7f),
        new Color(62f/255f, 0, 255f/255f, 0.7f)
    };
}
