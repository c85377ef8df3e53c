using UnityEngine.UI;

/// <summary>
/// A page that pops over the run page from "Prefabs/UI/&lt;class name&gt;"; its Button_Close
/// closes it back to the page beneath.
/// </summary>
public abstract class UIGamePopup : BaseUIPage
{
    private Button closeBtn;

    protected UIGamePopup() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/" + GetType().Name;
    }

    protected override void Awake()
    {
        closeBtn = transform.Find("Button_Close").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(closeBtn);
            UIManager.Instance.ClosePage(this);
        });
    }
}
