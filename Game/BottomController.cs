/*
 * On Start, finds the scene object named GameObject, keeps it as BottomParent, then runs the
 * four-pass loop in initCreatBottom.
 */
using Common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class BottomController : MonoBehaviour
{
    public GameObject BottomParent;

    public void Start()
    {
        BottomParent = GameObject.Find("GameObject");
  
         initCreatBottom();        
    }

    public void initCreatBottom()
    {
        for (var i = 0; i < 4; i++)
        {
          

        }

    }

   
    
    
}
