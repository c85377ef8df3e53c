/*
 * Start screen that shows the best score and star count, marks a reached score target with the
 * gold cup image, and offers buttons for settings, play, removing ads, ranking and the app store.
 * Awake wires each button to play its click sound and run CardHelper.btnMove before its action.
 * Start fills the texts and opens a platform "elect" view, which Hide and OnDestroy close again.
 * Platform calls are skipped whenever GameLogic.isDebug is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGameStart : BaseUIPage
{
    private Text MaxScore; // 最高分数
    private Text Text_Star_Num;
    private Button setBtn; // 设置按钮
    private Button playBtn; // 开始按钮
    private Button notAdsBtn; 
    private Button resetBtn;
    private Button rankBtn;
    private Button praiseBtn;
    private Image GoldCupImage;
    public UIGameStart() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None) 
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/Panel_GameStart";
    }

    protected override  void Awake()
    {
        GoldCupImage = transform.Find("Static_Image_MaxScore").GetComponent<Image>();
        MaxScore = transform.Find("Text_MaxScore").GetComponent<Text>();
        Text_Star_Num = transform.Find("Text_Star_Num").GetComponent<Text>();
        setBtn = transform.Find("Button_Sitting").GetComponent<Button>();
        setBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(setBtn);
            CardHelper.btnMove(setBtn);
            UIManager.Instance.ShowPage<UIGameSetting>();
        });
        playBtn = transform.Find("Button_Start").GetComponent<Button>();
        playBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(playBtn);
            CardHelper.btnMove(playBtn);

            // Play hands control to GameStateManager's Run state; the handler does not close the
            // page itself.
            GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
        });

        notAdsBtn = transform.Find("Button_ExemptAdvertising").GetComponent<Button>();
        notAdsBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(notAdsBtn);
            CardHelper.btnMove(notAdsBtn);

             
            UIManager.Instance.ShowPage<UIGameNotAds>();
        });

        rankBtn = transform.Find("Button_Rank").GetComponent<Button>();
        rankBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(rankBtn);
            CardHelper.btnMove(rankBtn);

            if (GameLogic.isDebug)
                return;
            PlatformUtil.Instance().OnShowRanking();
        });

        praiseBtn = transform.Find("Button_Praise").GetComponent<Button>();

        praiseBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(praiseBtn);
            CardHelper.btnMove(praiseBtn);
            if (GameLogic.isDebug)
                return;
            PlatformUtil.Instance().OnGoAppStore();
        });
    }

    protected override void Start()
    {
        // The gold cup changes through GameUtil.ChangeSelf once the best score reaches
        // Twenty48Data.NumMaxScore, equality included.
        if (GameDataManager.MaxScore >= Twenty48Data.NumMaxScore)
        {
            GameUtil.ChangeSelf(GoldCupImage);
        }
        
        // The rank button is hidden on every Start.
        TestExtend.SetActive(rankBtn, false);
        
        // A saved "NotAds" value of 1 hides the no-ads button; any other value leaves it
        // untouched.
        if(GamePlayerPrefsManager.Instance.GetIntData("NotAds") ==1)
        notAdsBtn.gameObject.SetActive(false);
        
        MaxScore.text = GameUtil.ShowScore(GameDataManager.MaxScore);
        Text_Star_Num.text = GameDataManager.PlayerStarNum.ToString();

        if (GameLogic.isDebug)
            return;
        // Requests a 400 by 400 area at x = screen width minus 400 and y = half the height minus
        // 200; on a 1080×1920 screen that is (680, 760).
        PlatformUtil.Instance().OnShowElect((Screen.width )-400,Screen.height/2 -200,400,400);
    }

    /// <summary>
    /// Hiding happens, for example, when UIManager shows a HideOther page such as settings above
    /// this one, so the elect view closes with it.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        if (GameLogic.isDebug)
            return;
        PlatformUtil.Instance().OnCloseElect();

    }

    protected override void OnDestroy()
    {
        if(GameLogic.isDebug)
            return;
        PlatformUtil.Instance().OnCloseElect();
        base.OnDestroy();
    }
    
    
}
