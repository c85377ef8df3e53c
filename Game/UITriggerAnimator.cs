/*
 * Subclass that adds nothing, so it behaves exactly like UIPageAnimator.
 */
using UnityEngine;

public class UITriggerAnimator : UIPageAnimator
{

}
