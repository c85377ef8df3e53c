/*
 * Holds game tuning values and state flags as public statics that any code can read or change.
 * They keep their values across scene loads for the whole run, so a flag that is set stays set
 * until something resets it.
 */
using UnityEngine;

public class Twenty48Data
{
    public static int TrapNum = 6;
    public static int RepealNum = 1;
    public static int ReplaceNum = 1;
    public static int DeleteNum = 1;

    public static float XStartPos = -446;  //X轴起始点
    public static float YStartPos = 731;   //Y轴起始点
    public static float XOffset = 297;     //X轴偏移量
    public static float YOffset = 152;     //Y轴偏移量
    public static float IntervalTime = 0.08f;  //间隔时间
    public static int Revive_Count = 1;              //复活次数
    public static float Resurrection_WaitingTime = 10.0f;    //复活界面等待选择时间    
    public static int NumMaxScore = 1000000;  

    public static bool isBoom = false;
    public static bool isRotation = false;
    public static bool isOver = false;
    public static bool isCanPause = false;
    public static bool isCanRepeal = false;
    /// <summary>
    /// Unlike the other members, this is a compile-time constant and cannot be reassigned.
    /// </summary>
    public const string Notads = "sb_removeads";      //去广告
    public static bool isCanDraw = false;
    public static bool SpecCanDrag = false;
    public static bool isRecover = false;
    public static bool isLevelUp = false;
    public static bool PlayAnimation = false;
    public static bool isDontCamDrag = false;
    /// <summary>
    /// Starts at the enum's zero value until it is assigned.
    /// </summary>
    public static FromType fromType;
}
