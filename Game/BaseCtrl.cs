using UnityEngine;

/// <summary>
/// Controller bound to a GameObject; subclasses react to pause and continue.
/// </summary>
public class BaseCtrl
{
    public GameObject gameobject;

    public BaseCtrl(GameObject _go)
    {
        gameobject = _go;
    }

    public virtual void OnPause()
    {
    }

    public virtual void OnContinue()
    {
    }
}
