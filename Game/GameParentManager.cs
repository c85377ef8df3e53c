/*
 * Caches the scene objects named CardParent and theFirstCard in static fields. Each is looked up
 * by name on first access, and again whenever the cached reference reads as null, such as after
 * the object is destroyed.
 */
using UnityEngine;
public class GameParentManager
{
    private static GameObject cardParent;
    private static GameObject theFirstCard;
    public static GameObject CardParent
    {
        get
        {
            if (cardParent == null)
            {
                cardParent = GameObject.Find("CardParent"); 
              

            }          
            return cardParent;
        }
       
    }
    
    public static GameObject TheFirstCard
    {
        get
        {
            if (theFirstCard == null)
            {
                theFirstCard = GameObject.Find("theFirstCard");
            }          
            return theFirstCard;
        }
       
    }
}
