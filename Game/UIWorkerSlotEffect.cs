/*
 * Keeps its own list of the card objects in one column, parents them under CardFinalParent and
 * moves or scales them with DOTween. AddChild and AddChild2 run their work inside the coroutine
 * from Core.Instance.Such. Removal only updates the list, or also destroys the object. The
 * callbacks fire on fixed timers rather than at tween completion.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWorkerSlotEffect : MonoBehaviour
{
    //存储list值
    [HideInInspector]
    public List<GameObject> listChild = new List<GameObject>();
    //设置第一个坐标点
    [Tooltip("第一个位置")]
    public Transform tran_FirstPos;
    public Transform CardFinalParent;
    //动画时间
    [Tooltip("工人动画时间")]
    public float durationTime = 0.1f;
    public void RefreshChild()
    {
        listChild.Clear();
    }
    public void RemoveChild(GameObject card)
    {
        listChild.Remove(card);
    }

    /// <summary>
    /// Cards farther from the end shrink. The last index gives sqrt(1)-1 = 0, so full scale; four
    /// from the end gives sqrt(4)-1 = 1, so 0.2 smaller.
    /// </summary>
    float CalculateSize(int index)
    {
        float offsetY = Mathf.Sqrt(listChild.Count - index) - 1;
        return tran_FirstPos.localScale.x - offsetY / 5;
    }

   

    void SetSize(Transform child, int index)    
    {
        float size = CalculateSize(index);
        child.localScale = new Vector2(size, size);

    }
    public void SetSizeWithTween1(Transform child, Action callback)
    {
        child.DOScaleY(0.8f, 0.5f);
        StartCoroutine(Big(callback));
    }
    IEnumerator Big(Action callback)
    {
        yield return new WaitForSeconds(0.5f);
        if (callback != null)
            callback();
    }
    /// <summary>
    /// Squashes Y to 0.8 over 0.5 s and calls back after the same 0.5 s.
    /// </summary>
    public void SetSizeWithTween(Transform obj, Action callback)
    {
        StartCoroutine(Core.Instance.Such(() =>
        {
            SetSizeWithTween1(obj, callback);
        }));
    }
    void CalculatePos(int index, out float x, out float y)
    {
        // offsetY 0 gives x = 0, y = 0. offsetY 1 gives x1 = sqrt(3)-1 ≈ 0.732, so x ≈ 136.6 and y
        // = 10.
        float offsetY = Mathf.Sqrt(listChild.Count - index) - 1;

        //保持前后左右卡牌不会有缝隙，部分计算式子写成此格式，便于开发人员调试数据
        float x1 = Mathf.Sqrt(offsetY + 2) - 1; x = offsetY * 100 / x1;
        y = offsetY * 10;

    }
    void SetPosWithTween(GameObject obj)
    {
        // Targets the slot of the last list entry, which is the object just added by AddChild1.
        Vector3 backTargetPos = new Vector3(tran_FirstPos.localPosition.x, tran_FirstPos.localPosition.y - Twenty48Data.YOffset * (listChild.Count - 1));

        obj.transform.DOLocalMove(backTargetPos, 0.3f);

    }
    public void SetCardPosWithTween(GameObject obj, GameObject obj2, Action callback)
    {
        StartCoroutine(Core.Instance.Such(() =>
        {
            SetCardPosWithTween1(obj, obj2, callback);
        }));
    }
    /// <summary>
    /// Lifts obj one YOffset, then flattens obj2, each over 1 s; the callback fires after 0.1 s,
    /// independent of the sequence.
    /// </summary>
    public void SetCardPosWithTween1(GameObject obj, GameObject obj2, Action CallBack)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(obj.transform.DOLocalMoveY(
            obj.transform.localPosition.y + Twenty48Data.YOffset * 1, 1));
        sequence.Append(obj2.transform.DOScaleY(0, 1));
        StartCoroutine(CardTweenFinished(CallBack));
    }
    IEnumerator CardTweenFinished(Action callback)
    {
        yield return new WaitForSeconds(0.1f);

        if (callback != null)
            callback();
    }
    float CalculateLimitDistance()
    {
        return GetComponent<RectTransform>().rect.width - tran_FirstPos.GetComponent<RectTransform>().rect.width;
    }
    //加角色
    public void AddChild(GameObject obj, bool withAnim, Action callback)
    {
        StartCoroutine(Core.Instance.Such(() =>
        {
            AddChild1(obj, withAnim, callback);
        }));
    }
    /// <summary>
    /// Reparents, moves to the front and resets scale before listing, so the slot position counts
    /// this object.
    /// </summary>
    public void AddChild1(GameObject obj, bool withAnim, Action callback)
    {
        obj.transform.SetParent(CardFinalParent);
        obj.transform.SetAsLastSibling();
        obj.transform.localScale = new Vector3(1, 1, 1);
        listChild.Add(obj);
        DoAddChild(obj, withAnim, callback);
    }
    //加角色
    public void AddChild2(GameObject obj)
    {
        StartCoroutine(Core.Instance.Such(() =>
        {
            AddChild3(obj);
        }));
    }
    /// <summary>
    /// Lists an object that is already parented, as Repeal's pooled cards are.
    /// </summary>
    public void AddChild3(GameObject obj)
    {
        obj.transform.SetAsLastSibling();
        obj.transform.localScale = new Vector3(1, 1, 1);
        listChild.Add(obj);
    }
    void DoAddChild(GameObject obj, bool withAnim, Action callback)
    {
        if (withAnim)
        {
            SetPosWithTween(obj);
        }
        StartCoroutine(TweenFinished(callback));
    }
    //删角色
    public void RemoveChild(GameObject obj, Action callback)
    {
        listChild.Remove(obj);
        Destroy(obj);
        DoRemoveChild(obj, callback);
    }
    void DoRemoveChild(GameObject obj, Action callback)
    {
    }
    public IEnumerator TweenFinished(Action callback)
    {
        yield return new WaitForSeconds(0.1f);

        if (callback != null)
            callback();
    }
}
