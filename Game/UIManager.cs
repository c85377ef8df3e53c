/*
 * Lazily builds the UI root and tracks every page shown through it. The first Instance access
 * creates a scaled, camera-rendered canvas with three stretched child roots and a fresh
 * EventSystem. Pages are cached in pageDict under their type name, while pageList acts as a stack
 * whose last entry is the top page. ShowPage registers a page, sets its data and calls Show;
 * PopNode moves a page to the top and hides those below for HideOther pages; the ClosePage forms
 * pop or remove pages and reshow the one beneath; Update forwards the frame tick to active pages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIManager:MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy; while it is null, reading Instance builds a new
    /// root through InitRoot.
    /// </summary>
    private static UIManager instance = null;

    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                InitRoot();
            }
            return instance;
        }
    }

    public Transform root;
    public Transform fixedRoot;
    public Transform normalRoot;
    public Transform popupRoot;
    public Camera uiCamera;

    private Dictionary<string, BaseUIPage> pageDict = new Dictionary<string, BaseUIPage>();
    private List<BaseUIPage> pageList = new List<BaseUIPage>();

    private void Awake()
    {
        instance = this;
    }
     
    static void InitRoot()
    {
        var go = new GameObject("UIRoot");
        go.layer = LayerMask.NameToLayer("UI");
        // AddComponent runs the new manager's Awake, which also assigns instance; this assignment
        // keeps the returned component.
        instance = go.AddComponent<UIManager>();
        RectTransform rootRectTran = go.AddComponent<RectTransform>();
        Canvas canvas = go.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.pixelPerfect = true;
        GraphicRaycaster grr = go.AddComponent<GraphicRaycaster>();
        instance.root = go.transform;
        // Both the canvas and uiCamera take Camera.main as it is at the first Instance access.
        canvas.worldCamera = Camera.main;
        instance.uiCamera = Camera.main;

        CanvasScaler scaler = go.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // Layouts target 1242×2208; Expand uses the smaller of the width and height ratios, so a
        // 1080×1920 screen (same aspect) scales by 1080/1242 ≈ 0.87, and on other aspects the
        // reference area still fits while the canvas grows along the extra axis.
        scaler.referenceResolution = new Vector2(1242, 2208);
        scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;

        // The three roots are plain RectTransforms without their own Canvas, so they draw in
        // sibling order: NormalRoot, then FixedRoot, then PopupRoot on top.
        var normalCanvas = CreateSubCanvasForRoot(go.transform, 0);
        normalCanvas.name = "NormalRoot";
        instance.normalRoot = normalCanvas.transform;
        instance.normalRoot.transform.localScale = Vector3.one;

        var fixedCanvas = CreateSubCanvasForRoot(go.transform, 250);
        fixedCanvas.name = "FixedRoot";
        instance.fixedRoot = fixedCanvas.transform;
        instance.fixedRoot.transform.localScale = Vector3.one;

        var popupCanvas = CreateSubCanvasForRoot(go.transform, 500);
        popupCanvas.name = "PopupRoot";
        instance.popupRoot = popupCanvas.transform;
        instance.popupRoot.transform.localScale = Vector3.one;

        //EventSystem
        var eventSystemGO = GameObject.Find("EventSystem");
        // Any object named EventSystem is destroyed at once, before its replacement is created
        // under UIRoot, so only one EventSystem handles input.
        if (eventSystemGO != null)
        {
            DestroyImmediate(eventSystemGO);
        }
        var eventsystem = new GameObject("EventSystem");
        eventsystem.layer = LayerMask.NameToLayer("UI");
        eventsystem.transform.SetParent(go.transform);
        eventsystem.AddComponent<EventSystem>();
        eventsystem.AddComponent<StandaloneInputModule>();
    }


    static GameObject CreateSubCanvasForRoot(Transform root,int sort)
    {
        GameObject subCanvasGo = new GameObject("canvas");
        subCanvasGo.transform.parent = root;
        subCanvasGo.layer = LayerMask.NameToLayer("UI");
        RectTransform rectToScale = subCanvasGo.AddComponent<RectTransform>();
        // The edge calls zero the size and offset; widening the anchors to 0..1 afterwards turns
        // that zero size delta into a rect that exactly fills the parent.
        rectToScale.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
        rectToScale.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
        rectToScale.anchorMin = Vector2.zero;
        rectToScale.anchorMax = Vector2.one;
        return subCanvasGo;
    }

    private void OnDestroy()
    {
        instance = null;
    }


    //清空面板列表
    public void ClearList()
    {
        pageList.Clear();
    }

    //清空面板字典
    public void ClearPanelDict()
    {
        pageDict.Clear();
    }

    //关闭所有面板
    public void ClearAllPanel()
    {
        // Both collections are only emptied; no page is hidden or destroyed, and a later
        // ShowPage<T> builds a new instance for a forgotten type.
        ClearList();
        ClearPanelDict();
    }

    #region 显示页面
    /// <summary>
    /// 通过字典展示页面
    /// </summary>
    private void ShowPage<T>(System.Action callback, object pageData,bool isAsync) where T : BaseUIPage, new()
    {
        Type t = typeof(T);
        // The key is the type's full name, the same string that GetPage and ClosePage<T> look up
        // and that ClosePage rebuilds with GetType().ToString().
        var pageName = t.ToString();
        if (pageDict != null && pageDict.ContainsKey(pageName))
        {
            ShowPage(pageName, pageDict[pageName], callback, pageData, isAsync);
        }
        else
        {
            T p = new T();
            ShowPage(pageName, p, callback, pageData, isAsync);
        }
    }

    /// <summary>
    /// 统一接口，页面进行展示，并且在面板列表增加该页面
    /// </summary>
    private void ShowPage(string pageName, BaseUIPage pageInstance, System.Action callback, object pageData,bool isAsync)
    {
        if (string.IsNullOrEmpty(pageName) || pageInstance == null)
        {
            Debug.LogError("[UI] show page error with :" + pageName + " maybe null instance.");
            return;
        }
            
        if (pageDict == null)
        {
            pageDict = new Dictionary<string, BaseUIPage>();
        }

        BaseUIPage p;
        // If the name is already registered, the cached page is shown and the passed instance
        // ignored; ShowPage("UIGameStart", fresh) with a cached UIGameStart shows the cached one.
        if (pageDict.ContainsKey(pageName))
        {
            p = pageDict[pageName];
        }
        else
        {
            pageDict.Add(pageName, pageInstance);
            p = pageInstance;
        }

        // data is overwritten on every call, with null when the overload takes no page data.
        p.data = pageData;
        if (isAsync)
        {
            p.Show(callback);
        }
        else
        {
            p.Show();
        }
    }
     
    /// <summary>
    /// Overloads without a callback use Show(); every overload with a callback parameter sets
    /// isAsync and uses Show(callback), even when the callback passed is null.
    /// </summary>
    public void ShowPage<T>() where T : BaseUIPage, new()
    {
        ShowPage<T>(null,null,false);
    }

    public void ShowPage<T>(object pageData) where T : BaseUIPage, new()
    {
        ShowPage<T>(null, pageData,false);
    }

    public void ShowPage(string pageName, BaseUIPage pageInstance)
    {
        ShowPage(pageName, pageInstance, null, null,false);
    }

    public void ShowPage(string pageName, BaseUIPage pageInstance, object pageData)
    {
        ShowPage(pageName, pageInstance, null, pageData,false);
    }

    public void ShowPage<T>(System.Action callback) where T : BaseUIPage, new()
    {
        ShowPage<T>(callback, null, true);
    }

    public void ShowPage<T>(System.Action callback, object pageData) where T : BaseUIPage, new()
    {
        ShowPage<T>(callback, pageData, true);
    }

    public void ShowPage(string pageName, BaseUIPage pageInstance, System.Action callback)
    {
        ShowPage(pageName, pageInstance, callback, null, true);
    }

    public void ShowPage(string pageName, BaseUIPage pageInstance, System.Action callback, object pageData)
    {
        ShowPage(pageName, pageInstance, callback, pageData, true);
    }
    #endregion
    #region 关闭页面
    /// <summary>
    /// 把页面节点逻辑放在这里，方便外部调用,需要UI层逻辑
    /// </summary>
    public void PopNode(BaseUIPage page)
    {
        //新的UI加进来
        if (pageList == null)
        {
            pageList = new List<BaseUIPage>();
        }

        if (page == null)
        {
            Debug.LogError("[UI] page popup is null.");
            return;
        }

        //检查如果是回到自身，那么直接return,无需处理
        if (CheckIfNeedBack(page))
            return;

        // Unless CheckIfNeedBack returns true, which leaves the stack as it is, a listed page is
        // moved to the end instead of added twice: [A, B, C] with A becomes [B, C, A].
        bool isFind = false;
        for (int i = 0; i < pageList.Count; i++)
        {
            /** 如果在页面列表找到 就取出来重置再放到队尾 **/
            if (pageList[i].Equals(page))
            {
                pageList.RemoveAt(i);
                pageList.Add(page);
                isFind = true;
                break;
            }
        }

        /** 加入页面 **/
        if (!isFind)
        {
            pageList.Add(page);
        }
        // Making the page its parent's last child draws it above its siblings.
        HideOldNodes();
        page.transform.SetAsLastSibling();
    }

    private static bool CheckIfNeedBack(BaseUIPage page)
    {
        if (page == null)
        {
            return false;
        }

        return page.CheckIfNeedBack();
    }

    private void HideOldNodes()
    {
        if (pageList.Count < 0)
        {
            return;
        }
        // PopNode has just put a page at the end, so the list is not empty here; for a HideOther
        // top page, every active page below is hidden, nearest first.
        BaseUIPage pageModel = pageList[pageList.Count - 1];
        //弹出后隐藏其他节点
        if (pageModel.mode == UIPageMode.HideOther)
        {
            for (int i = pageList.Count - 2; i >= 0; i--)
            {
                if (pageList[i].isActive())
                {
                    pageList[i].Hide();
                }
            }
        }
    }

    /// <summary>
    /// 关闭最上层页面
    /// </summary>
    public void ClosePage()
    {
        // The bottom page can't be closed this way: with one page or none nothing happens. With
        // [Start, Setting], Setting is removed, Start is reshown through ShowPage, then Setting is
        // hidden.
        if (pageList == null || pageList.Count <= 1)
        {
            return;
        }

        BaseUIPage closePage = pageList[pageList.Count - 1];
        pageList.RemoveAt(pageList.Count - 1);
          
        if (pageList.Count > 0)
        {
            //最上层关闭后，底下页面展示
            BaseUIPage top = pageList[pageList.Count - 1];
            //一定要底部或之前的界面弹出,避免上下交替的体验
            if (top.isAsyncUI)
            {
                // For an async page below, the closed page is hidden only from the callback passed
                // to that page's Show.
                ShowPage(top.GetType().ToString(), top, () => { closePage.Hide(); });
            }
            else
            {
                ShowPage(top.GetType().ToString(), top);
                closePage.Hide();
            }
        }
    }

    /// <summary>
    /// 关闭某个页面,需要UI逻辑，要考虑重新打开某个关掉的页面的情况，不是只能打开最上面的
    /// </summary>
    public void ClosePage(BaseUIPage target)
    {
        if (target == null)
        {
            return;
        }

        //已经关闭的直接清除，不关闭了 
        if (!target.isActive() && pageList != null)
        {
            // An inactive target is only removed from the list, wherever it sits, and is not
            // hidden again.
            for (int i = 0; i < pageList.Count; i++)
            {
                if (pageList[i] == target)
                {
                    pageList.RemoveAt(i);
                    break;
                }
            }
            return;
        }

        //如果是最上层界面打开界面等同于打开新界面,所以先关闭才打开,避免上下交替关闭打开体验
        if (pageList != null && pageList.Count >= 1 && pageList[pageList.Count - 1] == target)
        {
            // A target on top is popped and the page below reshown as in ClosePage(); if it was
            // the only entry, the list is now empty and control falls through to the final Hide.
            pageList.RemoveAt(pageList.Count - 1);

            if (pageList.Count > 0)
            {
                //最上层关闭后，底下页面展示
                BaseUIPage top = pageList[pageList.Count - 1];
                //一定要底部或之前的界面弹出,避免上下交替的体验
                if (top.isAsyncUI)
                {
                    ShowPage(top.GetType().ToString(), top, () => { target.Hide(); });
                }
                else
                {
                    ShowPage(top.GetType().ToString(), top);
                    target.Hide();
                }

                return;
            }
        }
        //否则从列表中移除该页面并隐藏
        else if (target.CheckIfNeedBack())
        {
            // A target lower in the stack is removed only when its CheckIfNeedBack returns true;
            // otherwise it stays listed and is just hidden below.
            for (int i = 0; i < pageList.Count; i++)
            {
                if (pageList[i] == target)
                {
                    pageList.RemoveAt(i);
                    target.Hide();
                    break;
                }
            }
        }

        target.Hide();
    }

    /// <summary>
    /// 通过字典关闭页面
    /// </summary>
    public void ClosePage<T>() where T : BaseUIPage
    {
        // Looks up the same type-name key ShowPage<T> stored; an unregistered type only logs an
        // error.
        Type t = typeof(T);
        var pageName = t.ToString();
        if (pageDict != null && pageDict.ContainsKey(pageName))
        {
            ClosePage(pageDict[pageName]);
        }
        else
        {
            Debug.LogError(pageName + "havnt show yet!");
        }
    }

    /// <summary>
    /// 通过字典关闭页面
    /// </summary>
    public void ClosePage(string pageName)
    {
        // pageName must be the key's full type name, e.g. "UIGameSetting" for a page shown with
        // ShowPage<UIGameSetting>().
        if (pageDict != null && pageDict.ContainsKey(pageName))
        {
            ClosePage(pageDict[pageName]);
        }
        else
        {
            Debug.LogError(pageName + " havnt show yet!");
        }
    }
    #endregion

    #region 获取页面
    /// <summary>
    /// 获取页面
    /// </summary>
    public T GetPage<T>() where T : BaseUIPage, new()
    {
        // Returns the cached instance for T, or null if T was never shown or the dictionary was
        // cleared.
        if (pageDict == null)
        {
            return null;
        }

        string pageName = typeof(T).ToString();
        if (pageDict.ContainsKey(pageName))
        {
            return (T)pageDict[pageName];
        }

        return null;
    }

    /// <summary>
    /// 返回当前最上层页面
    /// </summary>
    public BaseUIPage GetTopPage()
    {
        if (pageList == null || pageList.Count == 0)
        {
            return null;
        }

        return pageList[pageList.Count - 1];
    }
    #endregion

    /// <summary>
    /// 更新所有处于激活状态的页面
    /// </summary>
    private void Update()
    {
        if (pageList != null)
        {
            // Pages are ticked in stack order, bottom first, and only those whose isActive returns
            // true.
            for (int i = 0; i < pageList.Count; i++)
            {
                if (pageList[i].isActive())
                {

                    pageList[i].Update();
                }
            }
        }
    }
}
