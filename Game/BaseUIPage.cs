using System;
using UnityEngine;

public enum UIPageType
{
    Normal,
}

public enum UIPageMode
{
    DoNothing,
    HideOther,
}

public enum UIPageCollider
{
    None,
}

/// <summary>
/// A UI page made from its prefab on the first Show. UIManager keeps one instance per page type
/// and its page stack.
/// </summary>
public abstract class BaseUIPage
{
    public GameObject gameobject;
    public Transform transform;
    public object data;
    public UIPageMode mode;
    public bool isAsyncUI;

    protected BaseUIPage(UIPageType type, UIPageMode mode, UIPageCollider collider)
    {
        this.mode = mode;
    }

    public void Show()
    {
        if (gameobject == null)
        {
            // Every page type is Normal, so every page goes under the normal root.
            UnityEngine.Object prefab = Resources.Load(PrefabPathName());
            gameobject = GameObject.Instantiate(prefab, UIManager.Instance.normalRoot) as GameObject;
            gameobject.name = prefab.name;
            transform = gameobject.transform;
            Awake();
        }
        gameobject.SetActive(true);
        Start();
        UIManager.Instance.PopNode(this);
    }

    public void Show(Action callback)
    {
        Show();
        if (callback != null)
        {
            callback();
        }
    }

    public virtual void Hide()
    {
        if (gameobject != null)
        {
            gameobject.SetActive(false);
        }
    }

    public bool isActive()
    {
        return gameobject != null && gameobject.activeSelf;
    }

    /// <summary>
    /// True when showing this page returns to itself: it is already the top page.
    /// </summary>
    public bool CheckIfNeedBack()
    {
        return UIManager.Instance.GetTopPage() == this;
    }

    public virtual void Update()
    {
    }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected abstract string PrefabPathName();
}
