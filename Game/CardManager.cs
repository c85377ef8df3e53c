/*
 * Runs the two-card queue of a game whose cards carry power-of-two numbers, and keeps the counters
 * and saved state around it. init loads the delete, replace and star counts and the score, either
 * from player prefs after a reset or from GameDataManager. When loading from GameDataManager it
 * also restores each line's saved lists through GetInfo. It sets isCreatCard so that the next
 * Update deals cards. Update deals while isCreatCard is set, rebuilds the queue from saved values
 * when LineController.isContinue is raised, grays full lines and toggles dragging of the front
 * card. Delete, Displacement and the special-card draw change the front card and write the changed
 * counters back to prefs.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Spine.Unity;
using UnityEngine.Timeline;
using LitJson;

public class CardManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points at this object, so an older
    /// instance's teardown does not wipe a newer one.
    /// </summary>
    public static CardManager _instance = null;
    public static bool isOpenRecive;

    /// <summary>
    /// Screen anchors of the front (draggable) slot and the back slot; cards are tweened between
    /// these positions.
    /// </summary>
    public static Transform theFirstCardPlace;

    public static Transform theSecondCardPlace;

    /// <summary>
    /// Parent of every pooled card object; Reset destroys all of its children.
    /// </summary>
    public static Transform CardParent;

    /// <summary>
    /// The board lines; SaveInfo and GetInfo index entries 0 to 3 directly, so the list needs at
    /// least four entries.
    /// </summary>
    public List<LineController> ListBack = new List<LineController>();

    public static int CurDragValue;

    public static CardType SpecialCard;

    private SkeletonGraphic skeletonAnimation;

    public AnimationReferenceAsset DrawCardAnimation;

    private Card theFirstCard;

    private Card theSecondCard;

    /// <summary>
    /// Running balance used by CreatNewCard: +1 for each 2, 4, 8 or 16 rolled, -1 for each 32 or
    /// 64, and reset to 0 when it reaches Twenty48Data.TrapNum or on the opening deal.
    /// </summary>
    public int smallNumTime;

    /// <summary>
    /// Value rolled by the latest CreatNewCard call; it becomes the value of the next back card.
    /// </summary>
    public static int NumValue;

    public bool isInit;

    /// <summary>
    /// While set, Update calls CreatNewCard every frame; init and Delete set it, and the deal
    /// branches clear it.
    /// </summary>
    public static bool isCreatCard;

    /// <summary>
    /// Set by Delete so that the next CreatNewCard promotes the back card and deals a new back
    /// card.
    /// </summary>
    public static bool isCreatNewCard;

    public static int ReplaceNum;

    public static int DeleteNum;

    public static int StarNum;

    public static float Score;

    public static int FinalScore;

    public static int TotalPoints;

    public static int DetermineTotalPoints;

    /// <summary>
    /// Number of the current front card, captured whenever a card becomes the front card;
    /// NormalCard uses it to restore a card turned AllPower, whose Info.Value is 1.
    /// </summary>
    public static int theFirstCardValue;

    /// <summary>
    /// Read by init to take counters from prefs instead of GameDataManager; init clears it again.
    /// </summary>
    public static bool isReset;

    public static int Num;

    public static bool isRevice;

    public float CardChangeBigTime;

    public static bool isCardChangeBig;
    public static bool isCardMerge;

    /// <summary>
    /// Value of the back card in the opening deal, picked from 2, 4 or 8 with equal odds.
    /// </summary>
    public int NumValue1;

    /// <summary>
    /// When true, each special draw costs one star; init sets it.
    /// </summary>
    public static bool isCount;
    private void Awake()
    {
        _instance = this;
        // Child paths are fixed; Transform.Find returns null for a missing path, and later
        // position reads on that anchor then throw.
        CardParent = transform.Find("Panel_CardBackGround/CardParent");
        theFirstCardPlace = transform.Find("UI_Down/NextCardsBackGround/theFirstCard");
        theSecondCardPlace = transform.Find("UI_Down/NextCardsBackGround/theSecondCard");
        theFirstCard = gameObject.GetComponent<Card>();
        theSecondCard = gameObject.GetComponent<Card>();
        init();
        // Marks every line as finished animating, so ifAnimationFinish returns true from the start
        // whenever the list is non-empty.
        for (int i = 0; i < ListBack.Count; i++)
        {
            ListBack[i].isAnimationfinish = true; 
        }
    }

    private void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }

    public void init()
    {
        isInit = true;
        // Together with isInit, this makes the next Update deal the opening pair of cards.
        isCreatCard = true;
        StarNum = DeleteNum = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerStarNum");
        ReplaceNum = GameDataManager.PlayerReplaceNum;
        DeleteNum = GameDataManager.PlayerDeleteNum;
        // After Reset the counters were just written to prefs, so they are read back here;
        // otherwise they come from GameDataManager and the lines are refilled by GetInfo.
        if (isReset)
        {
            ReplaceNum = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerReplaceNum");
            DeleteNum = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerDeleteNum");
            FinalScore = 0;
            isReset = false;
            TotalPoints = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("TotalPoints");
            DetermineTotalPoints = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("TotalPoints");
            Debug.Log(TotalPoints);
        }
        else
        {
            ReplaceNum = GameDataManager.PlayerReplaceNum;
            DeleteNum = GameDataManager.PlayerDeleteNum;
            FinalScore = GameDataManager.ThisScore;
            GetInfo();
            TotalPoints = GameDataManager.TotalPoints;
            DetermineTotalPoints = GameDataManager.TotalPoints;
        }

        isCount = true;
        Twenty48Data.isCanDraw = true;
        Twenty48Data.SpecCanDrag = true;
    }

    /// <summary>
    /// Called every frame from Update; grays each full line and ungrays the rest.
    /// </summary>
    public void isGray()
    {
        for (int i = 0; i < ListBack.Count; i++)
        {
            if (ListBack[i].isFull)
            {
                ListBack[i].SetIsActiveGray(true);
            }
            else
            {
                ListBack[i].SetIsActiveGray(false);
            }
        }
    }

    /// <summary>
    /// Clears all saved prefs, revives every line and marks it not full, then writes the lines'
    /// current continue lists back through SaveInfo.
    /// </summary>
    public void Revice()
    {
        Singleton<GamePlayerPrefsManager>.Instance.Delete();
        for (int i = 0; i < ListBack.Count; i++)
        {
            ListBack[i].Revice();
            ListBack[i].isFull = false;
        }
        SaveInfo();
        isRevice = true;
    }

    /// <summary>
    /// Order matters: the counters are saved after prefs are wiped, because init, seeing isReset,
    /// reads ReplaceNum, DeleteNum and TotalPoints back from them.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < ListBack.Count; i++)
        {
            ListBack[i].Reset();
            ListBack[i].isFull = false;
        }
        isReset = true;
        FinalScore = 0;
        // Unity defers Destroy to the end of the frame, so childCount does not shrink while this
        // loop runs.
        for (int j = 0; j < CardParent.childCount; j++)
        {
            Destroy(CardParent.GetChild(j).gameObject);
        }
        Singleton<GamePlayerPrefsManager>.Instance.Delete();
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerDeleteNum", DeleteNum);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerReplaceNum", ReplaceNum);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerStarNum", StarNum);
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerScore", FinalScore);
        init();
    }

    /// <summary>
    /// Saves each of the first four lines' value list under PlayerInfoValue1 to PlayerInfoValue4
    /// and its special-card index list under PlayerInfoType1 to PlayerInfoType4; an empty list is
    /// skipped, leaving that key as it was.
    /// </summary>
    public void SaveInfo()
    {
        if (ListBack[0].InfoValueContinue.Count > 0 && ListBack[0].InfoValueContinue != null)
        {
            Singleton<GamePlayerPrefsManager>.Instance.PlayerInfoValueData(ListBack[0].InfoValueContinue, "PlayerInfoValue" + 1);
        }
        if (ListBack[1].InfoValueContinue.Count != 0 && ListBack[1].InfoValueContinue != null)
        {
            Singleton<GamePlayerPrefsManager>.Instance.PlayerInfoValueData(ListBack[1].InfoValueContinue, "PlayerInfoValue" + 2);
        }
        if (ListBack[2].InfoValueContinue.Count != 0 && ListBack[2].InfoValueContinue != null)
        {
            Singleton<GamePlayerPrefsManager>.Instance.PlayerInfoValueData(ListBack[2].InfoValueContinue, "PlayerInfoValue" + 3);
        }
        if (ListBack[3].InfoValueContinue.Count != 0 && ListBack[3].InfoValueContinue != null)
        {
            Singleton<GamePlayerPrefsManager>.Instance.PlayerInfoValueData(ListBack[3].InfoValueContinue, "PlayerInfoValue" + 4);
        }
        if (ListBack[0].SpecialCardIndexContinue.Count > 0 && ListBack[0].SpecialCardIndexContinue != null)
        {
            Singleton<GamePlayerPrefsManager>.Instance.PlayerInfoValueData1(ListBack[0].SpecialCardIndexContinue, "PlayerInfoType" + 1);
        }
        if (ListBack[1].SpecialCardIndexContinue.Count != 0 && ListBack[1].SpecialCardIndexContinue != null)
        {
            Singleton<GamePlayerPrefsManager>.Instance.PlayerInfoValueData1(ListBack[1].SpecialCardIndexContinue, "PlayerInfoType" + 2);
        }
        if (ListBack[2].SpecialCardIndexContinue.Count != 0 && ListBack[2].SpecialCardIndexContinue != null)
        {
            Singleton<GamePlayerPrefsManager>.Instance.PlayerInfoValueData1(ListBack[2].SpecialCardIndexContinue, "PlayerInfoType" + 3);
        }
        if (ListBack[3].SpecialCardIndexContinue.Count != 0 && ListBack[3].SpecialCardIndexContinue != null)
        {
            Singleton<GamePlayerPrefsManager>.Instance.PlayerInfoValueData1(ListBack[3].SpecialCardIndexContinue, "PlayerInfoType" + 4);
        }
    }

    /// <summary>
    /// A NullInfo flag of 1 is consumed, reset to 0, and nothing is loaded; otherwise each line
    /// gets its value list from jd1 to jd4 and its special-card list from jd11 to jd41, with a
    /// missing entry giving an empty list.
    /// </summary>
    public void GetInfo()
    {
        if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("NullInfo") == 1)
        {
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("NullInfo", 0);
        }
        else
        {
            JsonData jd1 = GameDataManager.jd1;
            JsonData jd2 = GameDataManager.jd2;
            JsonData jd3 = GameDataManager.jd3;
            JsonData jd4 = GameDataManager.jd4;
            if (jd1 != null)
            {
                GetJson(jd1, ListBack[0]);
            }
            else
            {
                ListBack[0].InfoValueContinue = new List<int>();
            }
            if (jd2 != null)
            {
                GetJson(jd2, ListBack[1]);
            }
            else
            {
                ListBack[1].InfoValueContinue = new List<int>();
            }
            if (jd3 != null)
            {
                GetJson(jd3, ListBack[2]);
            }
            else
            {
                ListBack[2].InfoValueContinue = new List<int>();
            }
            if (jd4 != null)
            {
                GetJson(jd4, ListBack[3]);
            }
            else
            {
                ListBack[3].InfoValueContinue = new List<int>();
            }
            //新增的type
            JsonData jd11 = GameDataManager.jd11;
            JsonData jd21 = GameDataManager.jd21;
            JsonData jd31 = GameDataManager.jd31;
            JsonData jd41 = GameDataManager.jd41;
            if (jd11 != null)
            {
                GetJson1(jd11, ListBack[0]);
            }
            else
            {
                ListBack[0].SpecialCardIndexContinue = new List<int>();
            }
            if (jd21 != null)
            {
                GetJson1(jd21, ListBack[1]);
            }
            else
            {
                ListBack[1].SpecialCardIndexContinue = new List<int>();
            }
            if (jd31 != null)
            {
                GetJson1(jd31, ListBack[2]);
            }
            else
            {
                ListBack[2].SpecialCardIndexContinue = new List<int>();
            }
            if (jd41 != null)
            {
                GetJson1(jd41, ListBack[3]);
            }
            else
            {
                ListBack[3].SpecialCardIndexContinue = new List<int>();
            }
            // Runs only after both lists of all four lines are set, so each line replays its full
            // saved state.
            for (int i = 0; i < ListBack.Count; i++)
            {
                ListBack[i].PlayContinue();
            }
        } 
    }

    /// <summary>
    /// Appends each JSON element, parsed from its string form as an int, to the line's
    /// InfoValueContinue and keeps existing entries; for example, [2, 8] adds 2 and then 8, and a
    /// non-integer element makes int.Parse throw.
    /// </summary>
    public void GetJson(JsonData jd, LineController list)
    {
        for (int a = 0; a < jd.Count; a++)
        {
            list.InfoValueContinue.Add(int.Parse(jd[a].ToString()));
        }
    }

    /// <summary>
    /// Same as GetJson, but fills SpecialCardIndexContinue.
    /// </summary>
    public void GetJson1(JsonData jd, LineController list)
    {
        for (int a = 0; a < jd.Count; a++)
        {
            list.SpecialCardIndexContinue.Add(int.Parse(jd[a].ToString()));
        }
    }

    /// <summary>
    /// Order within each frame: deal if requested, restore a saved pair if
    /// LineController.isContinue is set, gray full lines, then set the front card's drag state from
    /// Twenty48Data.isDontCamDrag.
    /// </summary>
    private void Update()
    {
        if (isCreatCard)
        {
            CreatNewCard();
        }
        if (LineController.isContinue)
        {
            // The continue flag stays raised until both card references exist, so the restore is
            // retried on later frames.
            if (theFirstCard == null || theSecondCard == null)
            {
                return;
            }
            CreatLast();
            LineController.isContinue = false;
        }
        isGray();
        if (Twenty48Data.isDontCamDrag)
        {
            theFirstCard.UnableDrag();
        }
        else
        {
            theFirstCard.CanDrag();
        }
    }

    /// <summary>
    /// True only when every line is full; an empty ListBack also gives true.
    /// </summary>
    public bool ifIsFull()
    {
        for (int i = 0; i < ListBack.Count; i++)
        {
            if (!ListBack[i].isFull)
            {
                return false;
            }
        }           
        return true;
    }

    /// <summary>
    /// True as soon as any one line reports its animation finished; false for an empty list.
    /// </summary>
    public bool ifAnimationFinish()
    {
        for (int i = 0; i < ListBack.Count; i++)
        {
            if (ListBack[i].isAnimationfinish)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// Rolls a value first, then acts on isInit (opening deal) and isCreatNewCard (advance the
    /// queue); with neither flag set it only rolls, and smallNumTime still moves.
    /// </summary>
    public void CreatNewCard()
    {
        string prefabName = string.Empty;
        // Once the balance equals TrapNum exactly, a 32 or 64 is forced with equal odds and the
        // balance is zeroed.
        if (smallNumTime == Twenty48Data.TrapNum)
        {
            int NumRandom = Random.Range(0, 2);
            if (NumRandom == 0)
            {
                NumValue = 32;
            }
            else
            {
                NumValue = 64;
            }
            prefabName = CardHelper.GetPrefabName(NumValue);
            smallNumTime = 0;
        }
        else
        {
            // Range(0, 110) gives 0 to 109: 2, 4, 8 and 16 each take 20 of 110, 32 takes 80 to 94
            // and 64 takes 95 to 109. For example, a roll of 87 yields 32 and lowers smallNumTime
            // by one.
            int CardValue = Random.Range(0, 110);
            if (CardValue >= 0 && CardValue < 20)
            {
                NumValue = 2;
                smallNumTime++;
            }
            if (CardValue >= 20 && CardValue < 40)
            {
                NumValue = 4;
                smallNumTime++;
            }
            if (CardValue >= 40 && CardValue < 60)
            {
                NumValue = 8;
                smallNumTime++;
            }
            if (CardValue >= 60 && CardValue < 80)
            {
                NumValue = 16;
                smallNumTime++;
            }
            if (CardValue >= 80 && CardValue < 95)
            {
                NumValue = 32;
                smallNumTime--;
            }
            if (CardValue >= 95)
            {
                NumValue = 64;
                smallNumTime--;
            }
            prefabName = CardHelper.GetPrefabName(NumValue);
        }
        // Opening deal: a card with the rolled value is made at the back slot and tweened to the
        // front, then a second card of 2, 4 or 8 fills the back slot.
        if (isInit)
        {
            string prefabName1 = string.Empty;
            int CardValue = Random.Range(0, 3);
            if (CardValue == 0)
            {
                NumValue1 = 2;
            }
            else if (CardValue == 1)
            {
                NumValue1 = 4; 
            }
            else
            {
                NumValue1 = 8;
            }
            prefabName1 = CardHelper.GetPrefabName(NumValue1);

            
            smallNumTime = 0;
            GameObject cardObject = GameObjectPool.Get(prefabName, CardParent.gameObject);
            cardObject.transform.position = theSecondCardPlace.position;
            theSecondCard = cardObject.GetComponent<Card>();

            theSecondCard.BigAnimation();

            theSecondCard.Info.Value = NumValue;
            theSecondCard.Info.Type = CardType.Normal;



            theSecondCard.transform.DOMove(theFirstCardPlace.position, 0.5f);

            // Both references point at the same card until theSecondCard is reassigned below.
            theFirstCard = theSecondCard;

            theFirstCardValue = theFirstCard.Info.Value;
            // The front and back values are saved under playerInfoTheFirst and PlayerInfoBottom
            // each time the queue changes.
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("playerInfoTheFirst", theFirstCard.Info.Value);

            theFirstCard.CanDrag();
            theFirstCard.SetOrderLast();

            GameObject cardObject1 = GameObjectPool.Get(prefabName1, CardParent.gameObject);
            cardObject1.transform.position = theSecondCardPlace.position;
            theSecondCard = cardObject1.GetComponent<Card>();
            theSecondCard.Info.Value = NumValue1;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerInfoBottom", theSecondCard.Info.Value);
            theSecondCard.Info.Type = CardType.Normal;
            theSecondCard.SetOrderFirst();
            theSecondCard.UnableDrag();
            isInit = false;
            isCreatCard = false;
        }

        // Advance: the back card moves to the front, becomes draggable and has its value recorded,
        // and a new back card with the rolled value takes its slot.
        if (isCreatNewCard)
        {
            theSecondCard.transform.DOMove(theFirstCardPlace.position, 0.5f);
            theSecondCard.transform.localScale = new Vector3(1f, 1f, 1f);
            theFirstCard = theSecondCard;
            theFirstCard.BigAnimation();
            theFirstCardValue = theFirstCard.Info.Value;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("playerInfoTheFirst", theFirstCard.Info.Value);
            theFirstCard.CanDrag();
            theFirstCard.SetOrderLast();

            GameObject cardObject = GameObjectPool.Get(prefabName, CardParent.gameObject);
            cardObject.transform.position = theSecondCardPlace.position;
            theSecondCard = cardObject.GetComponent<Card>();
            theSecondCard.Info.Value = NumValue;
            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerInfoBottom", theSecondCard.Info.Value);
            theSecondCard.Info.Type = CardType.Normal;
            theSecondCard.SetOrderFirst();
            theSecondCard.UnableDrag();
            isCreatNewCard = false;
            isCreatCard = false;
        }
    }

    /// <summary>
    /// Plays the draw effect on the given card and, when it completes, applies a random special
    /// effect through DrawSpextalCard1.
    /// </summary>
    public void EffectPlay1(Card card)
    {
        skeletonAnimation = card.GetComponentInChildren<SkeletonGraphic>();
        skeletonAnimation.GetComponent<EffectPlay>().PlayDrawCard(card, () => {
            DrawSpextalCard1();
        });
    }

    /// <summary>
    /// Blocks dragging and drawing while the effect plays on the front card; DrawSpextalCard1 later
    /// re-enables SpecCanDrag but leaves isCanDraw false.
    /// </summary>
    public void DrawSpextalCard()
    {
        Twenty48Data.SpecCanDrag = false;
        Twenty48Data.isCanDraw = false;
        skeletonAnimation = theFirstCard.GetComponentInChildren<SkeletonGraphic>();
        skeletonAnimation.GetComponent<EffectPlay>().PlayDrawCard(theFirstCard, () => {
            DrawSpextalCard1();
        });
    }

    /// <summary>
    /// Range(0, 3) gives 0, 1 or 2 with equal odds: swap image, AllPower or bomb. The star count
    /// drops by one only while isCount is set, and it is saved either way.
    /// </summary>
    public void DrawSpextalCard1()
    {
        switch (UnityEngine.Random.Range(0, 3))
        {
            case 0:
                DisplacementImage();
                break;
            case 1:
                AllPowerful();
                break;
            case 2:
                BoomImage();
                break;
        }
        if (isCount)
        {
            StarNum--;
        }
        Twenty48Data.SpecCanDrag = true;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerStarNum", StarNum);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so NormalTheFirstCard can still read the card;
    /// the raised flags make the next Update promote the back card and deal a new one.
    /// </summary>
    public void Delete()
    {
        if (theFirstCard.gameObject == null)
        {
            return;
        }
        Destroy(theFirstCard.gameObject);
        isCreatCard = true;
        isCreatNewCard = true;
        DeleteNum--;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerDeleteNum", DeleteNum);
        NormalTheFirstCard();
    }

    /// <summary>
    /// Reparents the front card to DeleteBtn and tweens it to the button's centre at 0.8 scale over
    /// 0.5s. It then plays its Animation and shrinks it to zero over 0.5s, and only after that
    /// calls Delete.
    /// </summary>
    public void DeleteBtnEffect()
    {
        if (theFirstCard.gameObject == null)
        {
            return;
        }
        theFirstCard.transform.SetParent(DeleteBtn.transform);
        Tweener tweener1 = theFirstCard.transform.DOLocalMove(Vector3.zero, 0.5f);
        theFirstCard.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.5f);
        tweener1.onComplete = () => {
            anim = theFirstCard.transform.GetComponent<Animation>(); ;
            anim.Play();
            Tweener tweener = theFirstCard.transform.DOScale(new Vector3(0f, 0f, 0f), 0.5f);
            tweener.onComplete = () => {
                Delete();
            };
        };
        
    }

    public GameObject DeleteBtn;
    Animation anim;
    /// <summary>
    /// Restores the front card's number before handing it to CardHelper.DisplacementImage, so an
    /// AllPower card shows its value again.
    /// </summary>
    public void DisplacementImage()
    {
        if (theFirstCard.gameObject == null)
        {
            return;
        }
        NormalCard();
        Debug.Log(1);
        CardHelper.DisplacementImage(theFirstCard);
    }

    /// <summary>
    /// Swaps the front and back cards: the front one tweens to the back slot, shrinks and stops
    /// dragging, and the back one does the reverse; ReplaceNum drops by one and is saved.
    /// </summary>
    public void Displacement()
    {
        // An AllPower card keeps Info.Value 1 as it moves to the back slot.
        if (theFirstCard.Info.Type == CardType.AllPower)
        {
            theFirstCard.Info.Value = 1;

        }
        theFirstCard.transform.DOMove(theSecondCardPlace.position, 0.5f);
        theFirstCard.SmallAnimation();
        theFirstCard.UnableDrag();
        theFirstCard.SetOrderFirst();
        theSecondCard.transform.DOMove(theFirstCardPlace.position, 0.5f);
        theSecondCard.BigAnimation();
        theSecondCard.CanDrag();
        // The references swap, and theFirstCardValue follows the new front card.
        Card c = theFirstCard;
        theFirstCard = theSecondCard;
        theSecondCard = c;
        theFirstCardValue = theFirstCard.Info.Value;
        ReplaceNum--;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerReplaceNum", ReplaceNum);
    }

    /// <summary>
    /// Turns the front card into an AllPower card with Info.Value 1 and fades its Image child;
    /// theFirstCardValue still holds the old number for NormalCard.
    /// </summary>
    public void AllPowerful()
    {
        if (theFirstCard.gameObject == null)
        {
            return;
        }

        theFirstCard.ChangeSelf("AllPower");
        CardHelper.ImageDisappear(theFirstCard.transform.Find("Image").GetComponent<Image>());
        theFirstCard.Info.Value = 1;
        theFirstCard.Info.Type = CardType.AllPower;
        Debug.Log(theFirstCard.Info.Value);
    }

    /// <summary>
    /// Makes the given card the front card without updating theFirstCardValue or prefs.
    /// </summary>
    public void CardTheFirst(Card card) {
        theFirstCard = card;
        theFirstCard.BigAnimation();
        theFirstCard.CanDrag();
    }

    /// <summary>
    /// An AllPower front card is turned back into its number first; cards of other types go to
    /// CardHelper.BoomImage unchanged.
    /// </summary>
    public void BoomImage()
    {
        if (theFirstCard.gameObject == null)
        {
            return;
        }
        if (theFirstCard.Info.Type == CardType.AllPower)
        {
            NormalCard();
        }
      
        CardHelper.BoomImage(theFirstCard);
    }

    /// <summary>
    /// Example: a 16 made AllPower has Info.Value 1 while theFirstCardValue is 16; this sets its
    /// face to 16 and its value back to 16.
    /// </summary>
    private void NormalCard() {
        theFirstCard.ChangeSelf(theFirstCardValue.ToString());
        theFirstCard.Info.Value = theFirstCardValue;
    }
    /// <summary>
    /// AllPower cards get their number back, other non-normal types fade their Image child, and the
    /// type always ends as Normal.
    /// </summary>
    public void NormalTheFirstCard()
    {
        if (theFirstCard.Info.Type != CardType.Normal)
        {
            if (theFirstCard.Info.Type == CardType.AllPower)
            {
                NormalCard();
            }
            else {
                CardHelper.ImageDisappear(theFirstCard.transform.Find("Image").GetComponent<Image>());
            }
        }
        theFirstCard.Info.Type = CardType.Normal;
    }

    /// <summary>
    /// Rebuilds both slots from GameDataManager's saved values. The old cards are destroyed, a
    /// front card is made at the back slot and tweened forward, and a new back card is made in
    /// place; both values are saved and isCreatCard is cleared.
    /// </summary>
    public void CreatLast()
    {
        Destroy(theFirstCard.gameObject);
        Destroy(theSecondCard.gameObject);
        GameObject cardObject = GameObjectPool.Get(CardHelper.GetPrefabName(GameDataManager.theFirstCard), CardParent.gameObject);
        cardObject.transform.position = theSecondCardPlace.position;
        theSecondCard = cardObject.GetComponent<Card>();
        theSecondCard.Info.Value = GameDataManager.theFirstCard;
        theSecondCard.Info.Type = CardType.Normal;
        theSecondCard.transform.DOMove(theFirstCardPlace.position, 0.5f);
        theFirstCard = theSecondCard;
        theFirstCardValue = theFirstCard.Info.Value;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("playerInfoTheFirst", theFirstCard.Info.Value);
        theFirstCard.BigAnimation();
        theFirstCard.CanDrag();
        theFirstCard.SetOrderLast();
        GameObject cardObject1 = GameObjectPool.Get(CardHelper.GetPrefabName(GameDataManager.theSecondCard), CardParent.gameObject);
        cardObject1.transform.position = theSecondCardPlace.position;
        theSecondCard = cardObject1.GetComponent<Card>();
        theSecondCard.Info.Value = GameDataManager.theSecondCard;
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerInfoBottom", theSecondCard.Info.Value);
        theSecondCard.Info.Type = CardType.Normal;
        theSecondCard.SmallAnimation();
        theSecondCard.SetOrderFirst();
        theSecondCard.UnableDrag();
        isCreatCard = false;
    }
}
