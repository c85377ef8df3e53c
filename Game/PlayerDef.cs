/*
 * Plain data holder of five integer fields with no behaviour of its own.
 */
using UnityEngine;

public class PlayerDef{
    public int ID;
    public int Index;
    public int Level;
    public int LevelUpNum;
    public int Ads;
}
