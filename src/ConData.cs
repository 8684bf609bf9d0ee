using UnityEngine;

//--モーション番号（タップしたアイテムの番号と同じ）--//
public class ConData
{
    public const int MOTION_NONE = 0;       //なし
    public const int MOTION_ARM = 1;        //右腕
    public const int MOTION_LEGRIGHT = 2;   //右足
    public const int MOTION_FACE = 3;       //頭
    public const int MOTION_LEG = 4;        //左足
    public const int MOTION_BODY = 5;       //体
}
