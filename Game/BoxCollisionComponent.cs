using UnityEngine;

/// <summary>
/// Relays Unity collision callbacks to the controller given by SetCtrl.
/// </summary>
public class BoxCollisionComponent : BaseCollisionComponent
{
    [HideInInspector]
    public ICollisionCtrl goCtrl;

    public void SetCtrl(ICollisionCtrl _ctrl)
    {
        goCtrl = _ctrl;
    }

    /// <summary>
    /// Only contacts with another BoxCollisionComponent pass, and only once a controller is set.
    /// </summary>
    bool DetectionValid(GameObject _go)
    {
        return _go.GetComponent<BoxCollisionComponent>() != null && goCtrl != null;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!DetectionValid(collision.gameObject)) return;
        goCtrl.OnCollisionEnter(collision);
    }

    void OnCollisionStay(Collision collision)
    {
        if (!DetectionValid(collision.gameObject)) return;
        goCtrl.OnCollisionStay(collision);
    }

    void OnCollisionExit(Collision collision)
    {
        if (!DetectionValid(collision.gameObject)) return;
        goCtrl.OnCollisionExit(collision);
    }
}
