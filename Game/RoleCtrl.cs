/*
 * Collision controller for characters that caches the object's Animator and stops or resumes its
 * animation when paused or continued.
 */
using UnityEngine;


public class RoleCtrl:CollisionGoCtrl {

    public RoleType roleType;

    public float moveSpeed;
    protected float turnSpeed;
    protected Animator animator;

    protected Vector3 turnDeviation = Vector3.zero;
    protected Vector3 posDeviation = Vector3.zero;

    public RoleCtrl(GameObject _go) : base(_go)
    {
        this.animator = _go.GetComponent<Animator>();
    }

    public override void OnPause()
    {
        animator.enabled = false;
    }
    public override void OnContinue()
    {
        animator.enabled = true;
    }
}
