/*
 * Receiver of Unity's enter, stay and exit trigger callbacks, each given the other Collider.
 */
using UnityEngine;

public interface ITriggerCtrl
{
    void OnTriggerEnter(Collider other);
    void OnTriggerStay(Collider other);
    void OnTriggerExit(Collider other);
}
