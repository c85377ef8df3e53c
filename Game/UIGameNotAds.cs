/// <summary>
/// Runs the purchase page that the result screen's button opens, wiring its close and buy buttons
/// in Awake. While the page is open, Start closes the platform's elect view, and both Hide and
/// OnDestroy show it again at the same 400 by 400 rectangle on the right edge. Each platform call
/// is skipped when GameLogic.isDebug is set. Closing the page after the game has ended reopens the
/// result panel on UIGameRun.
/// </summary>
public class UIGameNotAds : BaseUIPage{

    private UnityEngine.UI.Button closeBtn;
    private UnityEngine.UI.Button restoreBtn;
    private UnityEngine.UI.Button buyBtn;

    public UIGameNotAds() : base(UIPageType.Normal, UIPageMode.DoNothing, UIPageCollider.None)
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/Panel_RequestNoAds";
    }

    protected override void Awake()
    {
        closeBtn = transform.Find("Static_Image_Bg/Button_Close").GetComponent<UnityEngine.UI.Button>();
        // Closing after game over calls OpenClearing, which brings the result screen back with a
        // fresh screenshot.
        closeBtn.onClick.AddListener(() => {

            UIManager.Instance.ClosePage<UIGameNotAds>();
            if (Twenty48Data.isOver)
            {
                UIManager.Instance.GetPage<UIGameRun>().OpenClearing();
                Twenty48Data.isOver = true;
            }
        });


        buyBtn = transform.Find("Static_Image_Bg/Button_Ok").GetComponent<UnityEngine.UI.Button>();
        buyBtn.onClick.AddListener(() => {

            if (GameLogic.isDebug)
            {
                return;
            }
			
			// Sends the product id with the price parsed to 3.99 and a trailing 0. In debug builds
			// the handler returns before this call, so nothing is bought.
			PlatformUtil.Instance().OnBuyGoogs("sb_removeads", double.Parse("3.99"), 0);
        });
    }

    protected override void Start()
    {
        if (GameLogic.isDebug)
        {
            return;
        }
        PlatformUtil.Instance().OnCloseElect();
    }

    public override void Hide()
    {
        base.Hide();
        if (GameLogic.isDebug)
        {
            return;
        }
        PlatformUtil.Instance().OnShowElect(UnityEngine.Screen.width - 400, UnityEngine.Screen.height / 2 - 200, 400, 400);
    }

    protected override void OnDestroy()
    {
        if (GameLogic.isDebug)
        {
            return;
        }
        PlatformUtil.Instance().OnShowElect(UnityEngine.Screen.width - 400, UnityEngine.Screen.height / 2 - 200, 400, 400);
    }
}
