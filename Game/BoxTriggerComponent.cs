/*
 * Relays Unity trigger callbacks to an ITriggerCtrl assigned through SetCtrl, but only for
 * contacts where the other object also carries a BoxTriggerComponent; until SetCtrl is called,
 * every trigger event is dropped.
 */
using UnityEngine;

public class BoxTriggerComponent : BaseCollisionComponent
{
    [HideInInspector]
    public ITriggerCtrl goCtrl; //自身的交互控制器

    public void SetCtrl(ITriggerCtrl _ctrl)
    {
        goCtrl = _ctrl;
    }

    /// <summary>
    ///  检测是否可用,如果物体的状态还没有建立，则跳过检测
    /// </summary>
    /// <param name="go"></param>
    /// <returns></returns>
    bool DetectionValid(GameObject _go)
    {
        BoxTriggerComponent triggerComponent = _go.GetComponent<BoxTriggerComponent>();
        if (triggerComponent != null && goCtrl != null)
        {
            return true;
        }
        return false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!DetectionValid(other.gameObject)) return;
        goCtrl.OnTriggerEnter(other);// 触发状态中间的目标会执行,各种逻辑
    }

    void OnTriggerStay(Collider other)
    {
        if (!DetectionValid(other.gameObject)) return;
        goCtrl.OnTriggerStay(other);// 触发状态中间的目标会执行,各种逻辑
    }

    void OnTriggerExit(Collider other)
    {
        if (!DetectionValid(other.gameObject)) return;
        goCtrl.OnTriggerExit(other);
    }
}
