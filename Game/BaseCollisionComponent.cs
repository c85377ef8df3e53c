/*
 * Base component holding a box type and role type, both hidden from the Inspector.
 */
using UnityEngine;



public class BaseCollisionComponent : MonoBehaviour
{
    [HideInInspector]
    public BoxType boxType; //用于检测自身的碰撞类型
    [HideInInspector]
    public RoleType roleType; //用于检测自身的碰撞角色类型
}
