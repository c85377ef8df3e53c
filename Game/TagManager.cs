/*
 * Holds tag and name strings as static fields, each value equal to its field name. The fields are
 * writable statics, not constants, so code can change them at runtime.
 */
using UnityEngine;

public class TagManager : MonoBehaviour
{
    /*-----------------角色标签-------------------------*/
    public static string Obstacle= "Obstacle";
    public static string Bullet= "Bullet";

    public static string Lift="Lift";
    public static string Right="Right";
    public static string Super="Super";
    public static string Player="Player";
    public static string DoubledeckOrder= "DoubledeckOrder";
    public static string Move= "Move";

    /*-----------------Bounds-------------------------*/
    public static string G="G";
    public static string B="B";
    public static string Y="Y";
    public static string O="O";
    public static string R="R";
}
