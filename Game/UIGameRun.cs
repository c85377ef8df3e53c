/*
 * Drives the in-game HUD. Awake finds each widget by a fixed hierarchy path and wires the buttons,
 * and Start resets the texts and hides the five overlay panels. Update then polls the static
 * CardManager, GameDataManager and Twenty48Data values every frame to refresh texts, slide
 * buttons, run a pending boom, tick the revive countdown and fill the level bar. Flags carry
 * requests between frames: isBoom runs Boom once, PlayAnimation times the level-up panel, and
 * isRevice gates the countdown. A run ends through OpenRecive, then either a revive or the Over
 * state, and OpenClearing shows the result screen.
 */
using DG.Tweening;

public class UIGameRun : BaseUIPage
{
	public UnityEngine.UI.Text Score;

	public UnityEngine.UI.Text StarNum;

	public UnityEngine.UI.Text ReplacementNum;

	public UnityEngine.UI.Text DeleteText;

	public UnityEngine.UI.Text RepealText;

	public UnityEngine.UI.Text DrawCardText;

	public UnityEngine.UI.Text RunMaxScoreText;

	public UnityEngine.UI.Text RunText_Level;

	public UnityEngine.UI.Text photoScoreText;

	public UnityEngine.UI.Text photoMaxScoreText;

	public UnityEngine.UI.Text ResultMaxScoreText;

	public UnityEngine.UI.Text ResultText_Star_Num;

	public UnityEngine.UI.Text ResultText_Score;

	public UnityEngine.UI.Text PauseText_Star_Num;

	public UnityEngine.UI.Text PauseText_Score;

	public UnityEngine.UI.Text PauseMaxScore;

	public UnityEngine.UI.Button Button_Pause;
	
	public UnityEngine.UI.Button ReplacementBtn;

	public UnityEngine.UI.Button DeleteBtn;

	public UnityEngine.UI.Button RepealBtn;

	public UnityEngine.UI.Button DrawCardBtn;

	public UnityEngine.UI.Button continueBtn;

	public UnityEngine.UI.Button skipBtn;

	public UnityEngine.UI.Button PauseResetBtn;

	public UnityEngine.UI.Button PauseContinue;

	public UnityEngine.UI.Button PauseRankBtn;

	public UnityEngine.UI.Button PausePraiseBtn;

	public UnityEngine.UI.Button PauseNotAdsBtn;

	public UnityEngine.UI.Button PauseSetBtn;

	public UnityEngine.UI.Button ResultPlayBtn;

	public UnityEngine.UI.Button ResultNotAdsBtn;

	public UnityEngine.UI.Button ResultShareBtn;

	public UnityEngine.UI.Button ResultRankBtn;

	public UnityEngine.UI.Button ResultPraiseBtn;

	public UnityEngine.UI.Button DoubleStarClose;

	public UnityEngine.UI.Button DoubleStarButton_Double;

	public LineController BackGround;
	
	public LineController line;

    public UIWorkerSlotEffect BackParent;

	public UnityEngine.UI.Image UpgradeImage;

	public UnityEngine.UI.Image RunGoldCupImage;

	public UnityEngine.UI.Image ResultGoldCupImage;

	public UnityEngine.UI.Image DeleteVideo;

	public UnityEngine.UI.Image NextBackGroundRotation;

	public UnityEngine.UI.Image reciveCountDownImage;

	public UnityEngine.UI.Image Image_Good;

    public UnityEngine.UI.Image RepealVideo;

    public UnityEngine.UI.Image ReplacementVideo;

    public UnityEngine.GameObject revicePanal;

	public UnityEngine.GameObject PausePanal;

	public UnityEngine.GameObject Text_Animation_StarAddition;

	public UnityEngine.GameObject LeveUpPanal;

	public UnityEngine.GameObject resultPanal;

	public UnityEngine.GameObject imageStarDoubleStar;

	public UnityEngine.GameObject DoubleStarPanal;

	public UnityEngine.Animation anim;
	
	public UnityEngine.Transform starPos;

	private UnityEngine.UI.RawImage shootRawimage;

	private UnityEngine.UI.RawImage photoRaw;

	/// <summary>
	/// Starting local x positions of the tool buttons, recorded in Start. Update slides the buttons
	/// relative to these values.
	/// </summary>
	private float Deletex;

	private float Repealx;

	private float DrawCardx;

	private float ReplaceX;

	/// <summary>
	/// Seconds the level-up panel has been shown. Update hides the panel at 2.4 and resets this to
	/// 0.
	/// </summary>
	private float time;

	/// <summary>
	/// True while the revive countdown runs. OpenRecive sets it, and ReviveCallback and the
	/// screenshot callback in OpenClearing clear it.
	/// </summary>
	private bool isRevice;

	/// <summary>
	/// Total seconds the revive offer lasts, copied from Twenty48Data.Resurrection_WaitingTime when
	/// the panel opens.
	/// </summary>
	private float reviceCountdown;

	/// <summary>
	/// Fraction of the countdown left, from 1 down to 0, also used directly as the timer image's
	/// fill amount.
	/// </summary>
	private float curCountdown;

	/// <summary>
	/// Last result screenshot, set by SetRawimage and sent by the share button together with the
	/// message.
	/// </summary>
	private UnityEngine.Texture2D sharePhoto;

	/// <summary>
	/// Share messages picked at random. Only the second has a {0} slot, which string.Format fills
	/// with the best score; the other two ignore the extra argument.
	/// </summary>
	private string[] msgArr = new string[] {
		"I am playing Square Now,Join us!",
		"WOW,I Got {0} Scores,Come to Play with me!",
		"I am the high ranking on the leaderboard of this,Let's play together!"
	};

	public UIGameRun()
		: base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None)
	{
	}

	protected override string PrefabPathName()
	{
		return "Prefabs/UI/Panel_GameRun";
	}

	/// <summary>
	/// Each lookup uses a path relative to the page root. If an object in the prefab is renamed,
	/// Find returns null and the following GetComponent call throws.
	/// </summary>
	protected override void Awake()
	{
		RunText_Level = transform.Find("BackGround/Up/Text_Level").GetComponent<UnityEngine.UI.Text>();
		UpgradeImage = transform.Find("BackGround/Up/Level_ProgressBar/Image_ProgressBar").GetComponent<UnityEngine.UI.Image>();
		RunGoldCupImage = transform.Find("BackGround/Up/MaxScore").GetComponent<UnityEngine.UI.Image>();
        Score = transform.Find("BackGround/Up/Score").GetComponent<UnityEngine.UI.Text>();
        StarNum = transform.Find("BackGround/Up/StarBackGround/StarNum").GetComponent<UnityEngine.UI.Text>();
        ReplacementNum = transform.Find("UI_Down/ReplacementBtn/Button_Image/ReplacementNum").GetComponent<UnityEngine.UI.Text>();
        DeleteText = transform.Find("UI_Down/DeleteBtn/Button_Image/DeleteText").GetComponent<UnityEngine.UI.Text>();
        ResultMaxScoreText = transform.Find("Panel_Result/Text_MaxScore").GetComponent<UnityEngine.UI.Text>();
        ResultText_Score = transform.Find("Panel_Result/Text_Score").GetComponent<UnityEngine.UI.Text>();
        RunMaxScoreText = transform.Find("BackGround/Up/MaxScore/MaxScoreText").GetComponent<UnityEngine.UI.Text>();
        DeleteVideo = transform.Find("UI_Down/DeleteBtn/Button_Image/Video").GetComponent<UnityEngine.UI.Image>();
        ReplacementVideo = transform.Find("UI_Down/ReplacementBtn/Button_Image/Video").GetComponent<UnityEngine.UI.Image>();
        DrawCardText = transform.Find("UI_Down/DrawCardBtn/Button_Image/DrawCardText").GetComponent<UnityEngine.UI.Text>();
        NextBackGroundRotation = transform.Find("UI_Down/NextCardsBackGround/NextBackGroundRotation").GetComponent<UnityEngine.UI.Image>();

		Button_Pause = transform.Find("BackGround/Up/Button_Pause").GetComponent<UnityEngine.UI.Button>();
		Button_Pause.onClick.AddListener(() => {
			TestExtend.PlayAudio(Button_Pause);
			
			CardHelper.btnMove(Button_Pause);
			

			// When Twenty48Data.isCanPause is true, the click only plays its sound and press
			// motion. Otherwise an interstitial is requested before the pause page opens.
			if (Twenty48Data.isCanPause)
			{
				return;
			}
			
			PlatformUtil.Instance().OnShowAdInterstitial("INTER_AD_2");
			
			
			UIManager.Instance.ShowPage<Panel_GamePause>();
		});

		ReplacementBtn = transform.Find("UI_Down/ReplacementBtn").GetComponent<UnityEngine.UI.Button>();
		ReplacementBtn.onClick.AddListener(() => {

			// The first press ever (saved flag equal to 1) clears the flag and opens the tutorial
			// page. It then falls through to the normal action below.
			if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstReplace") == 1)
			{
				Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstReplace", 0);
				UIManager.Instance.ShowPage<Panel_Teaching_Exchange>();
			}
			Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Button_Tab);
			
			CardHelper.btnMove(ReplacementBtn);
			// With no replacements left, the press requests a rewarded ad tagged ReplaceNumAdd
			// instead of replacing a card.
			if (CardManager.ReplaceNum <= 0)
			{
                PlatformUtil.Instance().OnShowAdRewarded("ReplaceNumAdd", "MIXED_AD_1");
				return;
			}
			CardManager._instance.Displacement();
		});

		DeleteBtn = transform.Find("UI_Down/DeleteBtn").GetComponent<UnityEngine.UI.Button>();
		DeleteBtn.onClick.AddListener(() => {

			if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstDelete") == 1)
			{
				Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstDelete", 0);
				UIManager.Instance.ShowPage<Panel_Teaching_Delete>();
			}
			Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Button_Delete);
			
			CardHelper.btnMove(DeleteBtn);
			// Same pattern as replacement: at zero uses the press requests a rewarded ad tagged
			// DeleteNumAdd, and otherwise the delete effect starts.
			if (CardManager.DeleteNum <= 0)
			{

                PlatformUtil.Instance().OnShowAdRewarded("DeleteNumAdd", "MIXED_AD_1");
				return;
			}
			CardManager._instance.DeleteBtnEffect();
		});

		DrawCardBtn = transform.Find("UI_Down/DrawCardBtn").GetComponent<UnityEngine.UI.Button>();
		DrawCardBtn.onClick.AddListener(() => {

			if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstDrawCard") == 1)
			{
				Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstDrawCard", 0);
				UIManager.Instance.ShowPage<Panel_Teaching_DrawCard>();
			}

			Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Button_DrawCard);
			
			CardHelper.btnMove(DrawCardBtn);
			// Drawing needs at least one star and Twenty48Data.isCanDraw. Without both, the press
			// only plays its sound and motion.
			if (CardManager.StarNum > 0 && Twenty48Data.isCanDraw == true)
			{
				
				CardManager._instance.DrawSpextalCard();
			}
		});

		skipBtn = transform.Find("Panel_Resurrection/Static_Image_Bg/Button_Close").GetComponent<UnityEngine.UI.Button>();
		skipBtn.onClick.AddListener(() =>
		{
			TestExtend.PlayAudio(skipBtn);
			CardHelper.btnMove(skipBtn);
			// Skipping gives up the revive and moves the game straight to the Over state.
			// ReviceCountdown shows this button only once half the time has passed.
			GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
		});

        continueBtn = transform.Find("Panel_Resurrection/Static_Image_Bg/Button_Resurrection").GetComponent<UnityEngine.UI.Button>();
        continueBtn.onClick.AddListener(() => {
			
            TestExtend.PlayAudio(continueBtn);
            // Hiding the panel does not stop the countdown. ReviceCountdown keeps running while
            // isRevice is true, until ReviveCallback or the screenshot callback in OpenClearing
            // clears it.
            revicePanal.SetActive(false);
            CardHelper.btnMove(continueBtn);
            PlatformUtil.Instance().OnShowAdRewarded("ReviveReward", "MIXED_AD_2");
		});

		ResultText_Star_Num = transform.Find("Panel_Result/Text_Star_Num").GetComponent<UnityEngine.UI.Text>();
		ResultPlayBtn = transform.Find("Panel_Result/Button_Start").GetComponent<UnityEngine.UI.Button>();
		ResultGoldCupImage = transform.Find("Panel_Result/Static_Image_MaxScore").GetComponent<UnityEngine.UI.Image>();
				
		ResultPlayBtn.onClick.AddListener(() => {
			TestExtend.PlayAudio(ResultPlayBtn);
			if (GameLogic.isDebug)
			{
				GameStateManager.Instance.EnterNextState(GameStateEnum.Run);
			}
		});

		ResultNotAdsBtn = transform.Find("Panel_Result/Button_ExemptAdvertising").GetComponent<UnityEngine.UI.Button>();
		ResultNotAdsBtn.onClick.AddListener(() => {
			TestExtend.PlayAudio(ResultNotAdsBtn);
            CardHelper.btnMove(ResultNotAdsBtn);
            UIManager.Instance.ShowPage<UIGameNotAds>();
		});

		ResultShareBtn = transform.Find("Panel_Result/Button_Share").GetComponent<UnityEngine.UI.Button>();
		ResultShareBtn.onClick.AddListener(() => {
			TestExtend.PlayAudio(ResultShareBtn);

			CardHelper.btnMove(ResultShareBtn);

            // The integer Range excludes its upper bound, so index is 0, 1 or 2 for the three
            // messages.
            var index = UnityEngine.Random.Range(0, msgArr.Length);
			PlatformUtil.Instance().OnNativeShare(string.Format(msgArr[index], GameDataManager.MaxScore.ToString()), sharePhoto);
		});

		ResultRankBtn = transform.Find("Panel_Result/Button_Rank").GetComponent<UnityEngine.UI.Button>();
		ResultRankBtn.onClick.AddListener(() => {
			TestExtend.PlayAudio(ResultRankBtn);
			
			CardHelper.btnMove(ResultRankBtn);
			if (GameLogic.isDebug)
			{
				return;
			}
			PlatformUtil.Instance().OnShowRanking();
		});

		ResultPraiseBtn = transform.Find("Panel_Result/Button_Praise").GetComponent<UnityEngine.UI.Button>();
		ResultPraiseBtn.onClick.AddListener(() => {
			TestExtend.PlayAudio(ResultPraiseBtn);
			
			CardHelper.btnMove(ResultPraiseBtn);
			if (GameLogic.isDebug)
			{
				return;
			}
			PlatformUtil.Instance().OnGoAppStore();
		});

		DoubleStarPanal = transform.Find("Panel_GameDoubleStar").gameObject;
		DoubleStarClose = transform.Find("Panel_GameDoubleStar/Static_Image_Bg/Button_Close").GetComponent<UnityEngine.UI.Button>();
		DoubleStarClose.onClick.AddListener(() => {
			TestExtend.PlayAudio(DoubleStarClose);
			
			CardHelper.btnMove(DoubleStarClose);
			DoubleStarPanal.SetActive(false);

		});

		DoubleStarButton_Double = transform.Find("Panel_GameDoubleStar/Static_Image_Bg/Button_Double").GetComponent<UnityEngine.UI.Button>();
		DoubleStarButton_Double.onClick.AddListener(() => {
			TestExtend.PlayAudio(DoubleStarButton_Double);
            // Requests a rewarded ad tagged DoubleStar. The panel stays open here and closes
            // through its close button or PanalSetActive.
            PlatformUtil.Instance().OnShowAdRewarded("DoubleStar", "MIXED_AD_2");
		});

		imageStarDoubleStar = transform.Find("Panel_GameDoubleStar/Static_Image_Bg/Static_Image_Star").gameObject;

		photoRaw = transform.Find("Photo").GetComponent<UnityEngine.UI.RawImage>();

		shootRawimage = transform.Find("Panel_Result/Image_Screenshots/Shoot").GetComponent<UnityEngine.UI.RawImage>();
		reciveCountDownImage = transform.Find("Panel_Resurrection/Static_Image_Bg/Image_Time").GetComponent<UnityEngine.UI.Image>();

		revicePanal = transform.Find("Panel_Resurrection").gameObject;
		PausePanal = transform.Find("Panel_GamePause").gameObject;
		resultPanal = transform.Find("Panel_Result").gameObject;

		starPos = transform.Find("Up_AnimatorPos/SrarPos").transform;

		Text_Animation_StarAddition = transform.Find("BackGround/Up/StarBackGround/Text_Animation_StarAddition").gameObject;

		Image_Good = transform.Find("Panel_Good/Image_Good").GetComponent<UnityEngine.UI.Image>();

		LeveUpPanal = transform.Find("LeveUp").gameObject;
	}

	/// <summary>
	/// Draws each display once so the page is right before the first Update. It also hides the
	/// revive, pause, result, level-up and double-star panels whatever their state in the prefab.
	/// </summary>
	protected override void Start()
	{
		// OpenNum is also called in PanalSetActive and on every frame of the revive countdown.
		PlatformUtil.Instance().OpenNum();

        // The gold cup image is changed once the saved best reaches Twenty48Data.NumMaxScore.
        // OpenClearing runs the same check for the result screen's cup.
        if (GameDataManager.MaxScore >= Twenty48Data.NumMaxScore)
        {
			GameUtil.ChangeSelf(RunGoldCupImage);
        }

		TestExtend.SetActive(Image_Good.transform, false);
		TestExtend.SetActive(ResultRankBtn, false);
        

		// Button positions are recorded only while GameLogic.isMove is set. The flag is cleared
		// right away, so the capture happens once each time the flag is raised.
		if (GameLogic.isMove)
		{	
			Deletex = DeleteBtn.transform.localPosition.x;
			ReplaceX = ReplacementBtn.transform.localPosition.x;
			DrawCardx = DrawCardBtn.transform.localPosition.x;
			GameLogic.isMove = false;
		}


		ResultText_Score.text = string.Empty;

		Score.text = CardManager.FinalScore.ToString();

        StarNum.text = CardManager.StarNum.ToString();

		// Both tool counters are shown against a fixed maximum of 1, for example 0/1 or 1/1.
		ReplacementNum.text = CardManager.ReplaceNum.ToString()+"/1";

		DeleteText.text = CardManager.DeleteNum.ToString()+"/1";

        DeleteVideo.color = new UnityEngine.Color(255f, 255f, 255f, 0f);
        ReplacementVideo.color = new UnityEngine.Color(255f, 255f, 255f, 0f);

		RunText_Level.text = "等级"+" "+GameDataManager.LevelNum.ToString();

		RunMaxScoreText.text = GameUtil.ShowScore(GameDataManager.MaxScore);
		revicePanal.SetActive(false);
		PausePanal.SetActive(false);
		resultPanal.SetActive(false);
		LeveUpPanal.SetActive(false);
		DoubleStarPanal.SetActive(false);
	}


	public override void Update()
	{
		// When GameLogic.Open is 1, the ad-backed revive and double buttons and both tool buttons
		// are shown. For any other value the two ad buttons are hidden, and each tool button whose
		// count is exactly 0 is hidden; nothing in that branch shows them again.
		if (GameLogic.Open == 1)
		{
			TestExtend.SetActive(continueBtn, true);
			TestExtend.SetActive(DoubleStarButton_Double, true);

			TestExtend.SetActive(ReplacementBtn, true);

			TestExtend.SetActive(DeleteBtn, true);
		}
		else
		{

			TestExtend.SetActive(continueBtn, false);
			TestExtend.SetActive(DoubleStarButton_Double, false);
			if (CardManager.ReplaceNum == 0)
			{

				TestExtend.SetActive(ReplacementBtn, false);
			}
			if (CardManager.DeleteNum == 0)
			{

				TestExtend.SetActive(DeleteBtn, false);
			}
		}

		RunMaxScoreText.text = GameUtil.ShowScore(GameDataManager.MaxScore);

		Score.text = GameUtil.ShowScore(CardManager.FinalScore);
		

		// A negative star count is clamped to 0 in the shared CardManager value itself, not only
		// in the text.
		if (CardManager.StarNum <= 0)
		{
			CardManager.StarNum = 0;
		}
		StarNum.text = CardManager.StarNum.ToString();

		ReplacementNum.text = CardManager.ReplaceNum.ToString()+"/1";

		DeleteText.text = CardManager.DeleteNum.ToString()+"/1";

        // From a score of 100, the delete and replace buttons slide 265 units right and the draw
        // button 265 units left of their recorded x, over 1 second. Below 100 they slide back. The
        // tween is restarted on every frame.
        if (CardManager.FinalScore >= 100)
        {
            DeleteBtn.transform.DOLocalMoveX(Deletex + 265f, 1, false);
            ReplacementBtn.transform.DOLocalMoveX(ReplaceX + 265f, 1, false);
            DrawCardBtn.transform.DOLocalMoveX(DrawCardx - 265, 1, false);
        }
        else
        {
            DeleteBtn.transform.DOLocalMoveX(Deletex, 1, false);
            ReplacementBtn.transform.DOLocalMoveX(ReplaceX, 1, false);
            DrawCardBtn.transform.DOLocalMoveX(DrawCardx, 1, false);
        }

        // Turns the next-cards background 1 degree per frame while a replacement is available, so
        // the spin speed follows the frame rate.
        if (CardManager.ReplaceNum > 0)
        {
            NextBackGroundRotation.transform.Rotate(0f, 0f, 1f, UnityEngine.Space.Self);
        }
        
                
		if (Twenty48Data.isBoom)
		{
			Boom();
		}

        Video();

		ReviceCountdown();

		ProgressBar();

		// ProgressBar has already raised LevelNum, so LevelNum - 1 looks up the definition of the
		// level just completed. An Ads value of 0 there skips the interstitial and the page
		// refresh.
		if (Twenty48Data.PlayAnimation)
		{
			time += UnityEngine.Time.deltaTime;
			if (time >= 2.4f)
			{
				time = 0f;
				LeveUpPanal.SetActive(false);
				Twenty48Data.PlayAnimation = false;
				PlayerDef playerDefByLevel = PlayerDefs.Instance.GetPlayerDefByLevel(GameDataManager.LevelNum - 1);
				if (playerDefByLevel.Ads == 0)
				{
					return;
				}
				PlatformUtil.Instance().OnShowAdInterstitial("INTER_AD_1");
				UIManager.Instance.ShowPage<UIGameRun>();
			}
		}
	}

	/// <summary>
	/// Reparents the star under starPos and tweens it to that anchor's origin over 0.5 s.
	/// AnimationPlay adds the star only when the tween completes, so each call is worth one star.
	/// </summary>
	public void StarEffect(UnityEngine.GameObject obj)
	{
		obj.transform.SetParent(starPos);
        obj.transform.DOLocalMove(UnityEngine.Vector3.zero, 0.5f, false).onComplete = delegate
        {
            AnimationPlay();
        };
	}

	/// <summary>
	/// Plays the +star animation, adds one to CardManager.StarNum and saves the new total at once.
	/// For example, 7 stars become 8, and 8 is stored under PlayerStarNum.
	/// </summary>
	public void AnimationPlay()
	{
		Text_Animation_StarAddition.SetActive(true);
		Text_Animation_StarAddition.GetComponent<UnityEngine.Animation>().Play();
		CardManager.StarNum++;
		Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerStarNum", CardManager.StarNum);
	}

	/// <summary>
	/// Takes a pooled star under the double-star image and lifts it 200 units in 0.5 s. It then
	/// hands the star to StarEffect, which flies it to the counter and adds one star.
	/// </summary>
	public void DoubleStar()
	{
		UnityEngine.GameObject star = GameObjectPool.Get("Card/Star", imageStarDoubleStar.transform.gameObject);
		star.transform.localPosition = UnityEngine.Vector3.zero;
        star.transform.DOLocalMove(new UnityEngine.Vector3(0f, 200f,0f), 0.5f, false).onComplete = delegate
        {
            UIManager.Instance.GetPage<UIGameRun>().StarEffect(star);
        };
	}

	public void PanalSetActive(bool ifActive)
	{
		PlatformUtil.Instance().OpenNum();
		DoubleStarPanal.SetActive(ifActive);
	}

	/// <summary>
	/// Fades each tool's video badge in when its count is 0 or less, and out while uses remain.
	/// This is the same condition under which its button requests a rewarded ad.
	/// </summary>
	private void Video()
	{
		if (CardManager.DeleteNum > 0)
		{
			CardHelper.ImageDisappear(DeleteVideo);
		}
		else
		{
			CardHelper.ImageAppear(DeleteVideo);
		}

		if (CardManager.ReplaceNum > 0)
		{
			CardHelper.ImageDisappear(ReplacementVideo);
		}
		else
		{
			CardHelper.ImageAppear(ReplacementVideo);
		}
	}

	/// <summary>
	/// Handles one boom request. It plays the effect on the background object numbered by
	/// Card.LineBackBoomNum (index 3 finds BackGround3), clears isBoom so it does not repeat,
	/// removes that index's saved boom data and saves the card state.
	/// </summary>
	private void Boom()
	{
		UnityEngine.Debug.Log(Card.LineBackBoomNum);
		BackGround = transform.Find("Panel_CardBackGround/BackGround/BackGround" + Card.LineBackBoomNum.ToString()).GetComponent<LineController>();
		UnityEngine.Debug.Log(BackGround);
		BackGround.PlayBoom();
		Twenty48Data.isBoom = false;
		Singleton<GamePlayerPrefsManager>.Instance.BoomDelete(Card.LineBackBoomNum);
		CardManager._instance.SaveInfo();
	}

	/// <summary>
	/// Offers a revive only while GameDataManager.reviveCount is above 0; otherwise the game goes
	/// straight to Over. The offer refills the timer, hides the skip button and clears
	/// CardManager.isOpenRecive before the countdown starts.
	/// </summary>
	public void OpenRecive()
	{
		if (GameDataManager.reviveCount > 0)
		{
			revicePanal.SetActive(true);
			skipBtn.gameObject.SetActive(false);
			reviceCountdown = Twenty48Data.Resurrection_WaitingTime;
			curCountdown = 1f;
			reciveCountDownImage.fillAmount = curCountdown;
			CardManager.isOpenRecive = false;
			isRevice = true;
			return;
		}
		GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
	}

	/// <summary>
	/// Each frame subtracts deltaTime divided by the total wait, so the fill drops from 1 to 0 in
	/// exactly the wait time. With a 10 s wait, skip appears after 5 s and the Over state is
	/// requested at 10 s.
	/// </summary>
	private void ReviceCountdown()
	{
		if (!isRevice)
		{
			return;
		}
		PlatformUtil.Instance().OpenNum();
		curCountdown -= UnityEngine.Time.deltaTime / reviceCountdown;
		reciveCountDownImage.fillAmount = curCountdown;
		if (curCountdown < 0.5f)
		{
			skipBtn.gameObject.SetActive(true);
		}
		if (curCountdown <= 0f)
		{
			GameStateManager.Instance.EnterNextState(GameStateEnum.Over);
		}
	}

	/// <summary>
	/// Ends the countdown, restores the board through CardManager and uses up one revive.
	/// OpenRecive offers another only while the count stays above 0.
	/// </summary>
	public void ReviveCallback()
	{
		isRevice = false;
		CardManager._instance.Revice();
		GameDataManager.reviveCount--;
	}

	/// <summary>
	/// Fills the result texts from the saved stars and scores, swaps the revive panel for the
	/// result panel, then captures the photo area through the main camera. The screenshot arrives
	/// in the callback. The callback stores it for display and sharing, stops the revive countdown
	/// and, outside debug, shows the elect view.
	/// </summary>
	public void OpenClearing()
	{

        Twenty48Data.isOver = true;
		SetPhoto();
		ResultText_Star_Num.text = GameDataManager.PlayerStarNum.ToString();
		ResultText_Score.text = GameUtil.ShowScore(CardManager.FinalScore);
		ResultMaxScoreText.text = GameUtil.ShowScore(GameDataManager.MaxScore);
		revicePanal.SetActive(false);
        resultPanal.SetActive(true);

		if (GameDataManager.MaxScore >= Twenty48Data.NumMaxScore)
		{
			GameUtil.ChangeSelf(ResultGoldCupImage);
		}
		Singleton<TakePhoto>.Instance.Shoot(photoRaw.GetComponent<UnityEngine.RectTransform>(), UnityEngine.Camera.main, delegate(UnityEngine.Texture2D _t)
		{
			photoRaw.gameObject.SetActive(false);
			SetRawimage(_t);
            isRevice = false;
            if (!GameLogic.isDebug)
            {
                // This rectangle is 400 by 400 on the right edge, centred vertically. On a 1080 by
                // 1920 screen it starts at x 680, y 760.
                PlatformUtil.Instance().OnShowElect(UnityEngine.Screen.width - 400, UnityEngine.Screen.height / 2 - 200, 400, 400);
            }
		});

	}

	/// <summary>
	/// This public overload sets the photo image's texture. The parameterless private overload
	/// below only hides that image.
	/// </summary>
	public void SetPhoto(UnityEngine.Texture2D _t)
	{
		photoRaw.texture = _t;
	}

	private void SetPhoto()
	{
		photoRaw.gameObject.SetActive(false);
	}

	/// <summary>
	/// Keeps the texture for both the result thumbnail and the share button.
	/// </summary>
	public void SetRawimage(UnityEngine.Texture2D _t)
	{
		sharePhoto = _t;
		shootRawimage.texture = _t;
	}

	/// <summary>
	/// Shows the pause panel with the current score, the best score and the saved star count, each
	/// formatted as on the result screen.
	/// </summary>
	private void OpenPause()
	{
		PausePanal.SetActive(true);
		PauseText_Score.text = GameUtil.ShowScore(CardManager.FinalScore);
		PauseMaxScore.text = GameUtil.ShowScore(GameDataManager.MaxScore);
		PauseText_Star_Num.text = GameDataManager.PlayerStarNum.ToString();
	}

    /// <summary>
    /// Loads the sprite named SpecialName from Resources under Card/SpecialCard. It shows the
    /// sprite on the praise image and sets Twenty48Data.isRecover.
    /// </summary>
    public void ComboEffect(string SpecialName)
    {
        string str = "Card/SpecialCard/" + SpecialName;
        UnityEngine.Sprite s = UnityEngine.Resources.Load(str,typeof(UnityEngine.Sprite)) as UnityEngine.Sprite;
        Image_Good.sprite = s;
        TestExtend.SetActive(Image_Good.transform, true);
        Twenty48Data.isRecover = true;
    }
    /// <summary>
    /// Hides the praise image and resets its color to opaque white, so it is fully visible the next
    /// time ComboEffect shows it.
    /// </summary>
    public void ComboEffectRecover()
    {
        TestExtend.SetActive(Image_Good.transform, false);
        Image_Good.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
    }

	/// <summary>
	/// Raises at most one level per frame. When TotalPoints reaches the current level's LevelUpNum,
	/// it increments and saves LevelNum, subtracts the threshold, saves the remainder and returns
	/// without redrawing the bar. For example, 250 points with a threshold of 200 gives one level
	/// up and 50 points carried over; a larger surplus levels up again on later frames.
	/// </summary>
	private void ProgressBar()
	{
		PlayerDef playerDefByLevel = PlayerDefs.Instance.GetPlayerDefByLevel(GameDataManager.LevelNum);
		if (CardManager.TotalPoints >= playerDefByLevel.LevelUpNum)
		{
			GameDataManager.LevelNum++;
			LeveUpPanal.SetActive(true);
			Twenty48Data.PlayAnimation = true;
			Singleton<SoundManager>.Instance.PlayMusic(SoundManager.LevelUp);
			RunText_Level.text = "等级" + " " + GameDataManager.LevelNum.ToString();
            UnityEngine.Debug.Log(GameDataManager.LevelNum);
			Singleton<GamePlayerPrefsManager>.Instance.SaveData("LevelNum", GameDataManager.LevelNum);
			CardManager.TotalPoints -= playerDefByLevel.LevelUpNum;
			Singleton<GamePlayerPrefsManager>.Instance.SaveData("TotalPoints", CardManager.TotalPoints);
			Twenty48Data.isDontCamDrag = false;
			return;
		}
		// The fill is the ratio rounded to two decimals through decimal formatting. For example,
		// 150 of 400 gives 0.375, which formats as 0.38.
		UpgradeImage.fillAmount = float.Parse(((decimal)CardManager.TotalPoints / playerDefByLevel.LevelUpNum).ToString("f2"));
	}
}
