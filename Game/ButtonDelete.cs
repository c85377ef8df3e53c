/*
 * Handles a card dropped on the delete area. With deletions left, it spins and shrinks the card
 * and then deletes it. Otherwise it requests a rewarded ad and returns the card to the pool
 * position.
 */
using DG.Tweening;
using UnityEngine;

public class ButtonDelete : MonoBehaviour
{
    Animation anim;
    //动画效果播放完毕后得到的委托
    static TweenCallback ex;
    /// <summary>
    /// 删除卡牌
    /// </summary>
    /// <param name="card"></param>
    public void ButtonDeleteCard(Card card)
    {
        // With zero or negative CardManager.DeleteNum no card is removed here; the card only snaps
        // back to the first-card position.
        if (CardManager.DeleteNum <= 0)
        {
            //播放广告回收移除的卡牌
            PlatformUtil.Instance().OnShowAdRewarded("DeleteNumAdd", "MIXED_AD_1");
            card.transform.position = GameParentManager.TheFirstCard.transform.position;
            
        }
        else
        {
            //Play whirl animation
            anim = card.transform.GetComponent<Animation>();
            anim.Play();
            var ac = card.transform.DOScale(new Vector3(0, 0, 0),0.5f);
            // Delete runs only after the 0.5 s scale-to-zero tween completes.
            ac.onComplete = () =>
            {
                CardManager._instance.Delete();
            };
        }
    }
}
