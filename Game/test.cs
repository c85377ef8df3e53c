/*
 * Add sets the shared GameLogic.Open value to 0, and Adds sets it to 1.
 */
using UnityEngine;

public class test : MonoBehaviour
{
    public void Add()
    {
        GameLogic.Open = 0;
    }
    public void Adds()
    {
        GameLogic.Open = 1;
    }

}
