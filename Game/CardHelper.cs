/*
 * Static helpers for cards. UI raycasts find the column or delete button under a screen point.
 * Other helpers toggle Image alpha, build resource paths, and convert a card into a special type
 * by swapping its icon and Info.Type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardHelper
{

    //通过传参来取得对应卡牌的图片
    public static string GetPrefabName(int value)
    {
        // For example, value 8 gives "Card/Card8".
        return "Card/Card" + value;
    }

    //将透明度关闭，避免在作用时出现图片
    public static void ImageDisappear(Image image)
    {
        // Only alpha matters here: 0 hides the image while keeping its sprite.
        image.color = new Color(255, 255, 255, 0);
    }

    //将透明度调整回正常
    public static void ImageAppear(Image image)
    {
        image.color = new Color(255, 255, 255, 255);
    }

    /// <summary>
    ///返回一条指向对应UIline的射线（触发的碰撞器），如果没有任何碰撞反射方向返回空
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public static LineController GetRaycastLine(Vector2 position)
    {
        // Builds a synthetic pointer event at the given point and asks every raycaster of the
        // current EventSystem for hits. The first hit in the EventSystem's sorted order that
        // carries a LineController is returned, or null if none does.
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = position;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        if (results.Count > 0)
        {
            for (int i = 0; i < results.Count; ++i)
            {
                var result = results[i];
                var line = result.gameObject.GetComponent<LineController>();
                if (line != null)
                {
                    return line;
                }
            }
        }
        return null;
    }

    //返回位置下的回收区域按钮，没有则返回空
    public static ButtonDelete GetDeleteButton(Vector2 position)
    {
        // Same raycast as GetRaycastLine but matching ButtonDelete; Card.OnPointerUp uses it for
        // drops that did not commit to a column.
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = position;
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        if (results.Count > 0)
        {
            for (int i = 0; i < results.Count; ++i)
            {
                var result = results[i];
                var deleteButton = result.gameObject.GetComponent<ButtonDelete>();
                if (deleteButton != null)
                {
                    return deleteButton;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 把父类卡片变为炸弹卡片,改变图片
    /// </summary>
    /// <param name="card"></param>
    public static void BoomImage(Card card)
    {
        // Icon and type are set together so the sprite and Info.Type agree; the card's Value is
        // left unchanged.
        card.ChangeIcon("Boom");
        card.Info.Type = CardType.Boom;
    }
    /// <summary>
    /// 把父类卡片变为撤回卡片
    /// </summary>
    /// <param name="card"></param>
    public static void RepealImage(Card card)
    {
        card.ChangeIcon("Repeal");
        card.Info.Type = CardType.Repeal;

    }
    /// <summary>
    /// 把父类卡片变为 置换卡片
    /// </summary>
    /// <param name="card"></param>
    public static void DisplacementImage(Card card)
    {
        card.ChangeIcon("Replace");
        card.Info.Type = CardType.Replace;
    }
    public static void btnMove(Button btn)
    {

    }

}
