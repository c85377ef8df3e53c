 /*
  * Controller wrapping a GameObject that attaches trigger or collision box components to it and
  * routes contact events to overridable hooks. Each Add method creates the component on the
  * wrapped object, points it back at a controller through SetCtrl, tags it with box and role
  * types, and records it as CollisionBox. The public OnTrigger and OnCollision methods forward
  * straight to protected virtual methods that are empty here, so derived controllers react by
  * overriding those.
  */
 using UnityEngine;

public class CollisionGoCtrl : BaseCtrl,ITriggerCtrl,ICollisionCtrl
{
    public BaseCollisionComponent CollisionBox;
    protected Collider collider;

    public CollisionGoCtrl(GameObject _go) : base(_go)
    {
        this.collider = gameobject.GetComponent<Collider>();
    }

    public T AddTriggerComponent<T>(ITriggerCtrl _ctrl, BoxType _boxType, RoleType _roleType = RoleType.None) where T : BoxTriggerComponent
    {
        T t = gameobject.AddComponent<T>();
       
        t.SetCtrl(_ctrl);
        t.boxType = _boxType;
        t.roleType = _roleType;
        // Only the latest added box is kept, so adding a second one replaces this reference.
        CollisionBox = t;
        return t;
    }

    public T AddCollisionComponent<T>(ICollisionCtrl _ctrl, BoxType _boxType, RoleType _roleType = RoleType.None) where T : BoxCollisionComponent
    {
        T t = gameobject.AddComponent<T>();
        t.SetCtrl(_ctrl);
        t.boxType = _boxType;
        t.roleType = _roleType;
       
        CollisionBox = t;
       
        return t;
    }

    public void RemoveComponent<T>() where T : MonoBehaviour
    {
        T t = gameobject.GetComponent<T>();

        if (t != null)
        {
            // Unity destroys the component at the end of the frame, so GetComponent can still find
            // it until then.
            Object.Destroy(t);
        }
    }


    #region Collision and Trigger
    public void OnTriggerEnter(Collider other)
    {
        TriggerEnter(other);
    }

    public void OnTriggerExit(Collider other)
    {
        TriggerExit(other);
    }

    public void OnTriggerStay(Collider other)
    {
        TriggerStay(other);
    }
    
    protected virtual void TriggerEnter(Collider other)
    {
        
    }

    protected virtual void TriggerStay(Collider other)
    {
        
    }

    protected virtual void TriggerExit(Collider other)
    {
        
    }

    

    public void OnCollisionEnter(Collision collision)
    {
        CollisionEnter(collision);
    }

    public void OnCollisionStay(Collision collision)
    {
        CollisionStay(collision);
    }

    public void OnCollisionExit(Collision collision)
    {
        CollisionExit(collision);
    }

    protected virtual void CollisionEnter(Collision collision)
    {
        
    }

    protected virtual void CollisionStay(Collision collision)
    {
        
    }

    protected virtual void CollisionExit(Collision collision)
    {
        
    }

    #endregion
}
