/*
 * Receiver of the three collision callbacks that BoxCollisionComponent passes on to its
 * controller.
 */
using UnityEngine;

public interface ICollisionCtrl
{
    void OnCollisionEnter(Collision collision);
    void OnCollisionStay(Collision collision);
    void OnCollisionExit(Collision collision);
}
