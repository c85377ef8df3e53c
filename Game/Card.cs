/*
 * Holds a card's value data and implements dragging one card onto UI columns (LineController).
 * While dragging, the card follows the pointer and highlights the non-full column beneath it. On
 * release it either commits to that column, goes to a delete button, or snaps back to the pool
 * position. Committing sets shared CardManager and Twenty48Data flags and disables further
 * dragging. It then hands the card to the column's UIWorkerSlotEffect, whose tween chain ends with
 * LineController.AddCard.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//管理一个物体卡牌身上应该有的变量以及使用方法
public class CardInfo
{
    public CardType Type;

    public int Value = 2;

    public int AllPowerValue = 1;


};

public class Card : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private Image imageIcon;        //获取Card上的图片
    //获取本物体
    private Image imageSelf;
    //获取物体的初始值，便于拖回
    private Vector3 initial;
    
    /// <summary>
    /// Copied from LineController.LineBackNum each time a card is placed. LineBackBoomNum is set
    /// when the placed card is a bomb, and by the column where a bomb merges.
    /// </summary>
    public static int LineBackNum = 0;

    public static int LineBackBoomNum = 0;
    [HideInInspector]
    public LineController curLine;
    public CardInfo Info = new CardInfo();
    public CardType type;

    private ButtonDelete btnd;

    void Awake()
    {
        imageSelf = GetComponent<Image>();
        imageIcon = transform.Find("Image").GetComponent<Image>();
    }

    #region 遵守代理添加的功能函数
    //拖拽过程发生的
    public void OnDrag(PointerEventData eventData)
    {
        // The screen position is converted to world space and z is forced to 0.
        var worldPos = Camera.main.ScreenToWorldPoint(eventData.position);
        transform.position = new Vector3(worldPos.x, worldPos.y, 0);
        LineController line = CardHelper.GetRaycastLine(eventData.position);
        // Un-highlight the previous column when the pointer moves to a different column or off
        // every column.
        if (curLine != line && curLine != null)
        {
            curLine.SetIsActive(false);
        }
        // Full columns are never highlighted or stored in curLine.
        if (line != null && !line.isFull)
        {
            curLine = line;
            line.SetIsActive(true);
        }
       
    }
    //拖拽开始发生的
    public void OnPointerDown(PointerEventData eventData)
    {
        
    }

    //拖拽结束发生的
    public void OnPointerUp(PointerEventData eventData)
    {

        //放下卡牌的音效
        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.PlaceCard);
        // Clear the highlight left by OnDrag before deciding where the card lands.
        if (curLine != null)
        {
            curLine.SetIsActive(false);
        }
        //将拖到的position载入
        LineController line = CardHelper.GetRaycastLine(eventData.position);
        // A drop commits only if the column is not merging, its previous animation has finished,
        // the global SpecCanDrag flag is set, and the column is not full; any other case falls
        // through to the delete or return handling below.
        if (line != null && !line.isMerge && line.isAnimationfinish && Twenty48Data.SpecCanDrag)
        {
            CardManager.isOpenRecive = true;
            if (!line.isFull)
            {
                line.isBoom = false;
                Twenty48Data.isCanDraw = true;
                // Marks the column busy, so later drops onto it fail the check above until this
                // flag is set back to true.
                line.isAnimationfinish = false;
                Twenty48Data.isCanPause = true;
                Twenty48Data.isCanRepeal = true;
                //确定顺利会增加卡牌数量，发出能增加卡牌数量的信号
                transform.localScale = new Vector3(1, 1, 1);
                CardManager.isCreatNewCard = true;
                CardManager.isCreatCard = true;
                // Disabling this component stops further drag and pointer events from reaching
                // this card.
                UnableDrag();
                // CheckSecondUI raycasts the same position again and starts the hand-off to the
                // column.
                CheckSecondUI(eventData.position);
                CardManager.CurDragValue = Info.Value;
                CardManager.SpecialCard = Info.Type;
                return;
            }  //line中锁定了
        }
        //检测是否在回收区域
        ButtonDelete deleteButton = CardHelper.GetDeleteButton(eventData.position);
        if (deleteButton != null)
        {
            deleteButton.ButtonDeleteCard(this);
        }
        else
        {
            transform.position = GameParentManager.TheFirstCard.transform.position;             //回到卡池位置
        }
        
    }
    #endregion

    #region 封装函数=设置拖拽功能设置是否可拖拽等

    /// <summary>
    ///设置卡牌可拖拽
    /// </summary>
    public void CanDrag()
    {
        // Re-enables the component so the EventSystem delivers drag and pointer events to the card
        // again.
        this.enabled = true;
    }
    /// <summary>
    /// 卡牌不可拖拽
    /// </summary>
    public void UnableDrag()
    {
        this.enabled = false;
    }
    /// <summary>
    /// 使卡牌变大
    /// </summary>
    public void BigAnimation()
    {
        transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
    }

    /// <summary>
    /// 使卡牌变小
    /// </summary>
    public void SmallAnimation()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }
    /// <summary>
    /// 优先级最高，永远在最下面
    /// </summary>
    public void SetOrderFirst()
    {
        // The first sibling is drawn first, so the card renders beneath its siblings.
        transform.SetAsFirstSibling();
    }
    /// <summary>
    /// 优先级最低，在卡牌头顶,每当一个card停留时，应执行一次
    /// </summary>
    public void SetOrderLast()
    {
        // The last sibling is drawn last, so the card renders above its siblings.
        transform.SetAsLastSibling();
    }
    /// <summary>
    /// 检查第二层UI是否对卡牌有相应最后把值传到拖动的终结line的值方法
    /// </summary>
    /// <param name="pos"></param>
    public void CheckSecondUI(Vector2 pos)
    {
        LineController line = CardHelper.GetRaycastLine(pos);
        if (line != null)
        {
            // Only columns with a UIWorkerSlotEffect receive the card.
            var effect = line.GetComponent<UIWorkerSlotEffect>();
            if (effect != null)
            {
                line.DetermineScore(Info.Value);
                // AddChild's callback starts the size tween, and that tween's callback calls
                // AddCard. The card therefore joins the column's contents only at the end of this
                // chain, not at drop time.
                effect.AddChild(gameObject, true, () => {
                    effect.SetSizeWithTween1(transform, ()=>
                    {
                        line.AddCard(this);
                    });
                }); ;
                line.text(); //单纯的输出值的方法
                // Snapshot of LineController.LineBackNum taken right after the drop; the Boom copy
                // is refreshed only when the dropped card is a bomb.
                LineBackNum = LineController.LineBackNum;
                if (Info.Type == CardType.Boom)
                {
                    LineBackBoomNum = LineController.LineBackNum;
                }


            }
            
        }
    }
    #endregion
    #region 函数
    /// <summary>
    /// 替换中间图片
    /// </summary>
    /// <param name="SpecialName"></param>
    public void ChangeIcon(string SpecialName)
    {
        string path = "Card/SpecialCard/" + SpecialName;
        // For example, "Boom" loads Resources/Card/SpecialCard/Boom; a missing asset yields null.
        // ImageAppear restores the alpha that ImageDisappear sets to 0.
        Sprite obj = Resources.Load(path, typeof(Sprite)) as Sprite;
        CardHelper.ImageAppear(imageIcon);
        imageIcon.sprite = obj;
    }
    /// <summary>
    /// 替换本身的图片
    /// </summary>
    /// <param name="SpecialName"></param>
    public void ChangeSelf(string SpecialName)
    {
        string path = "Card/SpecialCard/" + SpecialName;
        Sprite obj = Resources.Load(path, typeof(Sprite)) as Sprite;
        // Same lookup as ChangeIcon but for the card's own Image, and without touching its alpha.
        imageSelf.sprite = obj;
    }
    #endregion

}
