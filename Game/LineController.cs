/*
 * Manages one column of stacked cards. AddCard either appends a dropped card or starts a merge
 * chain: MergeAnimation, MergeAndClear, Merge and DoMerge pair the incoming card with the top card
 * of listCard, double its value, and check again until nothing matches. At the start of AddCard,
 * SetInfoList and SetTypeList take the snapshot that Repeal restores. After each move, listCard is
 * mirrored into DetermineScoreList and the Continue lists for saving. UI keeps its own list of the
 * same card objects, so listCard and that list must change together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LineController : MonoBehaviour
{

    /// <summary>
    /// Set true when a move ends, whether the card was appended directly or a merge chain finished.
    /// </summary>
    public bool isAnimationfinish;

    //判断是否满了
    [HideInInspector]
    public List<Card> listCard = new List<Card>();
    /// <summary>
    /// Values-only mirror of listCard, rebuilt by SetInfoContinue, that DetermineScore uses to
    /// simulate merges without touching any card.
    /// </summary>
    public List<int> DetermineScoreList;
    [HideInInspector]
    public List<int> InfoValue;
    public GameObject WhiteBack;
    public GameObject GrayBack;
    public Transform OneImage;
    public Transform CardFinalParent;
    public UIWorkerSlotEffect UI;

    /// <summary>
    /// Shared by every column; text() writes this column's number into it.
    /// </summary>
    public static int LineBackNum = 0;
    //判断是那一列
    public int LinControllerNum;

    public bool isFull;
    public bool isUndetermined;
    //判断是否生成bom
    public bool isBoom;
    public bool isMerge;
    /// <summary>
    /// Reset at every AddCard and set only when a merge chain ends on 1024 or 2048.
    /// </summary>
    public static bool isMerge1024;
    public static bool isMerge2048;
    public static bool isUseStar;
    GameObject clone;
    public void text()
    {
        LineBackNum = LinControllerNum;
    }
    public void SetIsActive(bool isActive)
    {
        WhiteBack.SetActive(isActive);
    }
    public void SetIsActiveGray(bool isActive)
    {
        GrayBack.SetActive(isActive);
    }
    public GameObject NumCombo;//合并得分预制体

    /// <summary>
    /// Number of merges in the current chain. It is the score multiplier and selects the combo
    /// message.
    /// </summary>
    public int time;

    public int CardNum;
    /// <summary>
    /// Parallel with SpecialCardIndex: the type and the listCard index of each special card in the
    /// undo snapshot.
    /// </summary>
    public List<CardType> cardType;
    public List<int> SpecialCardIndex;


    public Card SpecialCard;

    /// <summary>
    /// Save state rebuilt after each move. InfoValueContinue and SpecialCardIndexContinue line up
    /// by listCard index.
    /// </summary>
    public List<int> InfoValueContinue;
    public List<CardType> cardTypeContinue;
    public List<int> SpecialCardIndexContinue;
    /// <summary>
    /// 1 after a direct add, 2 after a merge chain; openRecive only logs it.
    /// </summary>
    public int num;
    public void AddCard(Card card)
    {
        // The snapshot must be taken before listCard changes, because Repeal restores exactly this
        // state.
        SetInfoList();
        SetTypeList();
        CardManager.isCount = true;
        Twenty48Data.isCanPause = false;
        time = 0;
        card.transform.DOScaleY(1, 0.5f);
        isMerge1024 = false;
        isMerge2048 = false;
        // CanMerge may rewrite a value of 1 on either card, so this test also prepares the values
        // for the merge.
        if (CanMerge(card))
        {

            isMerge = true;
            Twenty48Data.isCanPause = true;
            time += 1;
            CardNum = card.Info.Value;
            MergeAnimation(card);
        }
        else
        {
            // No match: the card simply joins the column, the save lists are rebuilt and the full
            // check runs.
            isAnimationfinish = true;
            isMerge = false;
            listCard.Add(card);
            SetInfoContinue();
            SetTypeContinue();
            CardManager._instance.SaveInfo();
            num = 1;
            CheckLose();
        }
    }
    /// <summary>
    /// A value of 1 acts as a wildcard. With top 8 and incoming 1, the incoming card becomes 8 and
    /// the result is true. With top 1 and incoming 16, the top becomes 16. With top 4 and incoming
    /// 8, the result is false. An empty column always returns false. The Replace and Repeal flags
    /// are set even when no merge follows.
    /// </summary>
    public bool CanMerge(Card card)
    {
        if (card.Info.Type != CardType.Normal)
        {
            if (card.Info.Type == CardType.Replace) isRepealReplace = true;
            if (card.Info.Type == CardType.Repeal) isRepealRepeal = true;
        }
        if (listCard.Count > 0)
        {
            if (card.Info.Value == 1 || listCard[listCard.Count - 1].Info.Value == 1)
            {
                if (card.Info.Value == 1)
                {
                    card.Info.Value = listCard[listCard.Count - 1].Info.Value;
                }
                else
                {
                    listCard[listCard.Count - 1].Info.Value = card.Info.Value;
                }
                return true;
            }
            return listCard[listCard.Count - 1].Info.Value == card.Info.Value;
        }
        return false;
    }



    /// <summary>
    /// 合并执行
    /// </summary>
    void Merge(Card card)
    {
        // If either card is special, Replace raises ReplaceNum only from 0 to 1 and saves it. Boom
        // sets isBoom and records this column in Card.LineBackBoomNum.
        if (card.Info.Type != CardType.Normal || listCard[listCard.Count - 1].Info.Type != CardType.Normal)
        {
            if (card.Info.Type == CardType.Replace || listCard[listCard.Count - 1].Info.Type == CardType.Replace)
            {

                if (CardManager.ReplaceNum == 0)
                {
                    CardManager.ReplaceNum++;
                    Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerReplaceNum", CardManager.ReplaceNum);

                }
            }
            if (card.Info.Type == CardType.Boom || listCard[listCard.Count - 1].Info.Type == CardType.Boom)
            {
                isBoom = true;
                Card.LineBackBoomNum = LinControllerNum;
            }
        }
        CardInfo newInfo = MergeInfo(card.Info);
        // The merged card comes from the pool by its doubled value and takes the top card's
        // position.
        clone = GameObjectPool.Get(CardHelper.GetPrefabName(newInfo.Value), UI.CardFinalParent.gameObject);
        clone.transform.localPosition = listCard[listCard.Count - 1].transform.localPosition;

        Singleton<SoundManager>.Instance.PlayMusic(SoundManager.MergerCard);

        Card newCard = clone.GetComponent<Card>();
        clone.transform.localScale = new Vector3(1, 1, 1);
        // The top card is destroyed through UI and removed from listCard before the save lists are
        // rebuilt, so the saved state holds one card fewer while the effect plays.
        ClearLastOperation(listCard[listCard.Count - 1]);
        listCard.RemoveAt(listCard.Count - 1);
        SetInfoContinue();
        SetTypeContinue();
        card.Info.Type = CardType.Normal;

        newCard.Info = newInfo;
        newCard.UnableDrag();
        var effect = newCard.GetComponentInChildren<Spine.Unity.SkeletonGraphic>();
        // Both the floating text and the score use the incoming card's value times time.
        ScoreEffect(card);
        CalculateScore(card);
        // The chain continues only from the effect's completion callback, so each step waits for
        // its animation.
        effect.GetComponent<EffectPlay>().PlayMergeAnimation(newCard, () => { Merge1(newCard); });

    }

    void Merge1(Card card)
    {
        // DoMerge is reached only through here, after the merge effect has finished.
        DoMerge(card);
    }




    /// <summary>
    /// DoMerge()执行合并 MergeAndClear()清除
    /// </summary>
    /// <param name="card"></param>
    void DoMerge(Card card)
    {

        // Example: column [8, 4], drop 4. The first merge gives 8 with time 1. Here it meets the
        // top 8, so time becomes 2 and a 16 is made. The column is then empty, so 16 is appended,
        // and time 2 shows no combo message.
        if (CanMerge(card))
        {
            Twenty48Data.isCanPause = true;
            time += 1;
            MergeAnimation(card);
        }
        else
        {
            ComBo();
            Twenty48Data.isDontCamDrag = false;

            isAnimationfinish = true;
            Twenty48Data.isCanPause = false;
            isMerge = false;
            Twenty48Data.isCanPause = false;
            listCard.Add(card);

            SetInfoContinue();
            SetTypeContinue();
            CardManager._instance.SaveInfo();
            // Reaching 1024 or 2048 spawns a star, and on the first such merge shows the tutorial
            // page, which then stores 0 so it is shown only once.
            if (card.Info.Value == 1024 || card.Info.Value == 2048)
            {
                StarEffect(card);
                isMerge1024 = true;
                // This only pulls a count above 999 back to 999; lower counts stay as they are.
                if (CardManager.StarNum >= 999)
                {
                    CardManager.StarNum = 999;
                }
                if (Singleton<GamePlayerPrefsManager>.Instance.GetIntData("FirstMerge1024") == 1)
                {
                    Singleton<GamePlayerPrefsManager>.Instance.SaveData("FirstMerge1024", 0);
                    UIManager.Instance.ShowPage<Panel_Teaching_1024or2048>();
                }
                else
                {
                    UIManager.Instance.GetPage<UIGameRun>().PanalSetActive(true);
                }
                // A 2048 is already added and saved in the Continue lists before it is removed and
                // blown up here; PlayContinue drops any 2048 it reads back.
                if (card.Info.Value == 2048)
                {
                    isMerge2048 = true;
                    listCard.Remove(card);
                    var effect = card.GetComponentInChildren<Spine.Unity.SkeletonGraphic>();
                    effect.GetComponent<EffectPlay>().PlayBoomAnimation(card, () =>
                    {
                        Destroy(card.gameObject);
                    });
                    CardManager.isCount = false;
                    CardManager._instance.DrawSpextalCard();
                }
                Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerStarNum", CardManager.StarNum);
            }
            else
            {
                CardManager.isCount = true;
            }
            // With a Boom involved, the finished card is not registered with UI;
            // Twenty48Data.isBoom tells the rest of the game instead.
            if (isBoom)
            {
                Twenty48Data.isBoom = true;

            }
            else
            {
                if (card.Info.Value != 2048)                
                    AddLastOperation(card);
            }
            num = 2;
            CheckLose();
        }
    }

    /// <summary>
    /// The incoming card rises one YOffset, then its Y scale shrinks to 0, each over IntervalTime,
    /// before the merge data work runs.
    /// </summary>
    void MergeAnimation(Card card)
    {
        Sequence sequence = DOTween.Sequence();

        sequence.Append(card.transform.DOLocalMoveY(
           card.transform.localPosition.y + Twenty48Data.YOffset * 1, Twenty48Data.IntervalTime));

        sequence.Append(card.transform.DOScaleY(0, Twenty48Data.IntervalTime));

        sequence.AppendCallback(() =>
        {
            MergeAndClear(card);
        });
    }
    /// <summary>
    /// Merge reads the incoming card's Info before ClearLastOperation removes that card from UI and
    /// destroys it.
    /// </summary>
    void MergeAndClear(Card card)
    {
        Merge(card);
        ClearLastOperation(card);
    }


    /// <summary>
    /// Doubles Value, for example 32 becomes 64.
    /// </summary>
    public CardInfo MergeInfo(CardInfo info)
    {
        info.Value *= 2;
        return info;
    }

    public void ClearLastOperation(Card card)
    {
        UI.RemoveChild(card.gameObject, null);
    }

    public void AddLastOperation(Card card)
    {

        UI.AddChild(card.gameObject, false, null);
    }

    int DetermineTime;
    int DetermineTotalPoints;
    /// <summary>
    /// Predicts the points a card of this value would score here, using DetermineScoreList only.
    /// Example: list [4, 2], value 2. The first step scores 4×1 and leaves [4]. The next scores 8×2
    /// and leaves []. Then 8 is pushed, giving [8] and 20 points added to
    /// CardManager.DetermineTotalPoints.
    /// </summary>
    public void DetermineScore(int value)
    {
        DetermineTime = 0;
        DetermineTotalPoints = 0;
        if (DetermineCanMerge(ref value))
        {
            DetermineTime++;
            CanDetermineScore(value);
        }
        else
        {
            DetermineScoreList.Add(value);
        }
    }

    /// <summary>
    /// Step k of the chain scores the doubled value times k. Once the running total reaches the
    /// level's LevelUpNum, dragging is blocked and LevelUpNum is subtracted from the total.
    /// </summary>
    void CanDetermineScore(int value)
    {
        var Score = DetermineMergeInfo(value);
        DetermineTotalPoints = Score * DetermineTime;
        CardManager.DetermineTotalPoints += DetermineTotalPoints;
        var data = PlayerDefs.Instance.GetPlayerDefByLevel(GameDataManager.LevelNum);
        if (CardManager.DetermineTotalPoints >= data.LevelUpNum)
        {
            Twenty48Data.isDontCamDrag = true;
            CardManager.DetermineTotalPoints = CardManager.DetermineTotalPoints - data.LevelUpNum;
            Debug.Log(CardManager.DetermineTotalPoints);

        }
        // The matched top entry must go before the recursion, so the next step compares against
        // the entry beneath it.
        DetermineScoreList.RemoveAt(DetermineScoreList.Count - 1);
        DoDetermineScore(Score);
    }

    /// <summary>
    /// Same as DetermineScore but keeps DetermineTime, so later steps get a larger multiplier.
    /// </summary>
    void DoDetermineScore(int value)
    {
        if (DetermineCanMerge(ref value))
        {
            DetermineTime++;
            CanDetermineScore(value);
        }
        else
        {
            DetermineScoreList.Add(value);
        }
    }

    int DetermineMergeInfo(int value)
    {
        return value *= 2;
    }

    /// <summary>
    /// Integer copy of CanMerge's rule; ref lets a wildcard 1 take the top value.
    /// </summary>
    bool DetermineCanMerge(ref int value)
    {
        if (DetermineScoreList.Count > 0)
        {
            if (value == 1 || DetermineScoreList[DetermineScoreList.Count - 1] == 1)
            {
                if (value == 1)
                {
                    value = DetermineScoreList[DetermineScoreList.Count - 1];
                }
                else
                {
                    DetermineScoreList[DetermineScoreList.Count - 1] = value;
                }
                return true;
            }
            return DetermineScoreList[DetermineScoreList.Count - 1] == value;
        }
        return false;
    }
    //放进List
    void SetInfoList()
    {
        InfoValue.Clear();
        for (int i = 0; i < listCard.Count; i++)
        {
            InfoValue.Add(listCard[i].Info.Value);

        }
    }
    void SetInfoContinue()
    {
        InfoValueContinue.Clear();
        // DetermineScoreList is rebuilt here too, so predictions always start from the actual
        // column.
        DetermineScoreList.Clear();
        for (int i = 0; i < listCard.Count; i++)
        {
            InfoValueContinue.Add(listCard[i].Info.Value);
            DetermineScoreList.Add(listCard[i].Info.Value);
        }
    }
    void SetTypeList()
    {
        // Records only special cards, together with their index in listCard.
        cardType.Clear();
        SpecialCardIndex.Clear();
        for (int i = 0; i < listCard.Count; i++)
        {
            if (listCard[i].Info.Type != CardType.Normal)
            {
                cardType.Add(listCard[i].Info.Type);
                SpecialCardIndex.Add(i);
            }
        }
    }
    /// <summary>
    /// Save codes: 1 Normal, 2 Replace, 3 Boom; other types are saved as 1. PlayContinue reads the
    /// codes by the same index as the values.
    /// </summary>
    void SetTypeContinue()
    {
        cardTypeContinue.Clear();
        SpecialCardIndexContinue.Clear();
        for (int i = 0; i < listCard.Count; i++)
        {
            if (listCard[i].Info.Type == CardType.Normal)
            {
                cardTypeContinue.Add(listCard[i].Info.Type);
                SpecialCardIndexContinue.Add(1);
            }
            else if (listCard[i].Info.Type == CardType.Replace)
            {
                SpecialCardIndexContinue.Add(2);
            }
            else if (listCard[i].Info.Type == CardType.Boom)
            {
                SpecialCardIndexContinue.Add(3);
            }
            else
            {
                SpecialCardIndexContinue.Add(1);
            }
        }
    }
    void CheckLose()
    {
        // The wait inside openRecive needs a coroutine, so the full check runs asynchronously
        // after the move.
        StartCoroutine(openRecive());
    }
    IEnumerator openRecive()
    {
        // A column counts as full at 8 or more cards. This is read before the wait.
        isFull = listCard.Count >= 8;

        // The revive page opens only if CardManager reports the board full and isOpenRecive is
        // still set. Clearing the flag afterwards stops it from opening again.
        if (CardManager._instance.ifIsFull() && CardManager.isOpenRecive)
        {
            yield return new WaitForSeconds(0.5f);
            if (isFull)
            {
                Debug.Log(num);
                UIManager.Instance.GetPage<UIGameRun>().OpenRecive();
                CardManager.isOpenRecive = false;
            }
        }
    }

    public void StarEffect(Card card)
    {
        // A pooled star rises 100 units over 0.5 s, then UIGameRun takes it over.
        var star = GameObjectPool.Get("Card/Star", card.transform.gameObject);
        star.transform.localPosition = Vector3.zero;
        star.transform.SetParent(card.transform);

        //星星上升特效
        var a = star.transform.DOLocalMove(new Vector3(0, 100, 0), 0.5f);
        a.onComplete = () =>
        {
            UIManager.Instance.GetPage<UIGameRun>().StarEffect(star);
        };
    }
    /// <summary>
    /// 单次得分上升特效
    /// </summary>
    /// <param name="card"></param>
    public void ScoreEffect(Card card)
    {
        // Floating score text, for example value 8 with time 2 shows 16. It rises 100 units, then
        // fades to alpha 0, half a second each, and is destroyed.
        var ScoreTextEffect = GameObjectPool.Get("Card/NumCombo", NumCombo);
        ScoreTextEffect.transform.localPosition = card.transform.localPosition;
        ScoreTextEffect.transform.SetAsLastSibling();
        var text = ScoreTextEffect.transform.GetComponent<Text>();
        text.text = (card.Info.Value * time).ToString();
        Sequence sequence = DOTween.Sequence();

        sequence.Append(text.transform.DOLocalMove(
           new Vector3(ScoreTextEffect.transform.localPosition.x, ScoreTextEffect.transform.localPosition.y + 100f, ScoreTextEffect.transform.localPosition.z), 0.5f));

        sequence.Append(text.DOColor(new Color(1f, 1f, 1f, 0f), 0.5f));
        sequence.AppendCallback(() =>
        {
            ScoreReturn(ScoreTextEffect);
        });

    }

    //对象池
    void ScoreReturn(GameObject obj)
    {
        Destroy(obj);
    }

    void ComBo()
    {
        // Combo tiers by merges in the chain: 3 Cool, 4 Nice, 5 Great, 6 or more Super; 1 or 2
        // show nothing.
        if (time == 3)
        {
            UIManager.Instance.GetPage<UIGameRun>().ComboEffect("Cool");
            Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Cool);
        }
        else if (time == 4)
        {
            UIManager.Instance.GetPage<UIGameRun>().ComboEffect("Nice");

            Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Nice);
        }

        if (time == 5)
        {
            UIManager.Instance.GetPage<UIGameRun>().ComboEffect("Great");

            Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Great);
        }
        else if (time >= 6)
        {
            UIManager.Instance.GetPage<UIGameRun>().ComboEffect("Super");

            Singleton<SoundManager>.Instance.PlayMusic(SoundManager.Super);
        }
    }

    public static bool isRepeal;
    /// <summary>
    /// Set by CanMerge when a Repeal or Replace card is added; Repeal clears them, and a set
    /// Replace flag refunds ReplaceNum.
    /// </summary>
    public bool isRepealRepeal;
    public bool isRepealReplace;
    /// <summary>
    /// Undoes the last move. It destroys the current cards and rebuilds them from the InfoValue
    /// snapshot. It restores the special images by SpecialCardIndex, then recreates the dragged
    /// card at theFirstCardPlace with CurDragValue and makes it draggable again.
    /// </summary>
    public void Repeal()
    {
        isMerge = false;

        UI.RefreshChild();
        for (int i = 0; i < listCard.Count; i++)
        {
            Destroy(listCard[i].gameObject);
        }
        listCard.Clear();
        DetermineScoreList.Clear();
        for (int i = 0; i < InfoValue.Count; i++)
        {
            var etc = GameObjectPool.Get("Card/Card" + InfoValue[i], UI.CardFinalParent.gameObject);
            etc.transform.localPosition = new Vector3(UI.tran_FirstPos.localPosition.x, UI.tran_FirstPos.localPosition.y - Twenty48Data.YOffset * i);
            Debug.Log(etc.transform.localPosition);
            Card card = etc.GetComponent<Card>();
            card.Info.Value = InfoValue[i];
            card.UnableDrag();
            listCard.Add(card);
            DetermineScoreList.Add(card.Info.Value);
            UI.AddChild2(card.gameObject);
        }


        for (int i = 0; i < cardType.Count; i++)
        {
            if (cardType[i] != CardType.Normal)
            {
                if (cardType[i] == CardType.Boom)
                {
                    CardHelper.BoomImage(listCard[SpecialCardIndex[i]]);

                }
                else if (cardType[i] == CardType.Repeal)
                {
                    CardHelper.RepealImage(listCard[SpecialCardIndex[i]]);
                    if (isRepealRepeal)
                    {
                        isRepealRepeal = false;
                    }
                }
                else if (cardType[i] == CardType.Replace)
                {
                    CardHelper.DisplacementImage(listCard[SpecialCardIndex[i]]);
                    if (isRepealReplace)
                    {
                        CardManager.ReplaceNum--;
                        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerReplaceNum", CardManager.ReplaceNum);
                        isRepealReplace = false;
                    }
                }
            }
            // Runs once per recorded special card, so it does not run at all when there were none.
            CardManager._instance.SaveInfo();
        }
        var clone = GameObjectPool.Get("Card/Card" + CardManager.CurDragValue, UI.CardFinalParent.gameObject);
        clone.transform.position = CardManager.theFirstCardPlace.position;
        clone.transform.SetParent(GameParentManager.CardParent.transform);
        Card newCard = clone.GetComponent<Card>();
        CardManager._instance.CardTheFirst(newCard);



        if (CardManager.SpecialCard != CardType.Normal)
        {

            if (CardManager.SpecialCard == CardType.Boom)
            {
                CardHelper.BoomImage(newCard);
            }
            else if (CardManager.SpecialCard == CardType.Repeal)
            {
                CardHelper.RepealImage(newCard);
            }
            else if (CardManager.SpecialCard == CardType.Replace)
            {
                CardHelper.DisplacementImage(newCard);
            }

        }

        // An AllPower card gets value 1, the wildcard value that CanMerge accepts against
        // anything.
        if (newCard.Info.Type == CardType.AllPower)
        {
            newCard.Info.Value = 1;
        }
        else
        {
            newCard.Info.Value = CardManager.CurDragValue;
        }
        newCard.SetOrderLast();
        newCard.CanDrag();
        isFull = listCard.Count >= 8;
    }
    /// <summary>
    /// 爆炸卡牌动画
    /// </summary>
    public void PlayBoom()
    {
        InfoValueContinue.Clear();
        SpecialCardIndexContinue.Clear();
        for (int i = listCard.Count - 1; i >= 0; i--)
        {

            StartCoroutine(YanshiFangfa(0.3f * (listCard.Count - 1 - i), listCard[i], (_card) =>
            {
                // Alpha 0 hides the card image while its Spine effect plays.
                _card.GetComponent<Image>().color = new Color(255, 255, 255, 0);

                Singleton<SoundManager>.Instance.PlayMusic(SoundManager.MergerCard);

                var effect = _card.GetComponentInChildren<Spine.Unity.SkeletonGraphic>();
                effect.GetComponent<EffectPlay>().PlayBoomAnimation(_card, () =>
                {
                    Destroy(_card.gameObject);

                });

            }));
        }
        UI.RefreshChild();
        // The list is cleared at once; each delayed callback keeps its own card reference.
        listCard.Clear();
        DetermineScoreList.Clear();
        isFull = listCard.Count >= 8;
    }

    /// <summary>
    /// Lerps FinalScore and TotalPoints from their current values to the targets over time seconds,
    /// saving the score each frame. Mathf.Lerp clamps t, so the last frame lands exactly on the
    /// targets.
    /// </summary>
    public IEnumerator ScoreAnimation(float time, float Score, float ScoreTotal)
    {
        float timer = 0f;

        //需要改动的值记录
        float InterimScore = CardManager.FinalScore;
        float InterimScoreTotal = CardManager.TotalPoints;
        while (timer < time)
        {
            timer += Time.deltaTime;

            CardManager.FinalScore = (int)Mathf.Lerp(InterimScore, Score, timer / time);

            CardManager.TotalPoints = (int)Mathf.Lerp(InterimScoreTotal, ScoreTotal, timer / time);

            Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerScore", CardManager.FinalScore);
            yield return null;
        }
    }

    public void CalculateScore(Card card)
    {
        // Example: a merge to 8 as the second step of a chain scores 8 × 2 = 16.
        int Score = card.Info.Value * time;

        int NewFinalScore = CardManager.FinalScore + Score;

        int TotalScore = CardManager.TotalPoints + Score;
        var data = PlayerDefs.Instance.GetPlayerDefByLevel(GameDataManager.LevelNum);
        if (CardManager.DetermineTotalPoints != TotalScore)
        {
            CardManager.DetermineTotalPoints = TotalScore;
        }

        // At or above LevelUpNum, the displayed total stops at LevelUpNum and TotalPoints is not
        // saved.
        if (TotalScore >= data.LevelUpNum)
        {
            StartCoroutine(ScoreAnimation(0.3f, NewFinalScore, data.LevelUpNum));

        }
        else
        {
            StartCoroutine(ScoreAnimation(0.3f, NewFinalScore, TotalScore));

            Singleton<GamePlayerPrefsManager>.Instance.SaveData("TotalPoints", TotalScore);
        }
       
        Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerScore", CardManager.FinalScore);
    }
    /// <summary>
    /// 复活功能
    /// </summary>
    public void Revice()
    {
        InfoValueContinue.Clear();
        for (int i = listCard.Count - 1; i >= 4; i--)
        {

            StartCoroutine(YanshiFangfa(0.3f * (listCard.Count - 1 - i), listCard[i], (_card) =>
            {
                Singleton<SoundManager>.Instance.PlayMusic(SoundManager.MergerCard);

                _card.GetComponent<Image>().color = new Color(255, 255, 255, 0);

                UI.RemoveChild(_card.gameObject);
                listCard.Remove(_card);
                isFull = listCard.Count >= 8;



                var effect = _card.GetComponentInChildren<Spine.Unity.SkeletonGraphic>();
                effect.GetComponent<EffectPlay>().PlayBoomAnimation(_card, () =>
                {
                    Destroy(_card.gameObject);
                    SetInfoContinue();
                    SetTypeContinue();
                    CardManager._instance.SaveInfo();
                });
            }));

        }
    }

    /// <summary>
    /// Empties the column and its save lists without any effects.
    /// </summary>
    public void Reset()
    {
        InfoValueContinue.Clear();
        SpecialCardIndexContinue.Clear();
        UI.RefreshChild();
        for (int i = 0; i < listCard.Count; i++)
        {
            Destroy(listCard[i].gameObject);
        }
        listCard.Clear();
        DetermineScoreList.Clear();
    }
    public static bool isContinue;
    /// <summary>
    /// Rebuilds the column from the Continue lists. Codes 2 and 3 restore Replace and Boom, and any
    /// value of 2048 is discarded. Afterwards the save lists are re-derived from the rebuilt
    /// listCard.
    /// </summary>
    public void PlayContinue()
    {
        UI.RefreshChild();
        for (int i = 0; i < listCard.Count; i++)
        {
            Destroy(listCard[i].gameObject);
        }
        listCard.Clear();
        DetermineScoreList.Clear();
        for (int i = 0; i < InfoValueContinue.Count; i++)
        {
            var etc = GameObjectPool.Get("Card/Card" + InfoValueContinue[i], UI.CardFinalParent.gameObject);
         
            etc.transform.localPosition = new Vector3(UI.tran_FirstPos.localPosition.x, UI.tran_FirstPos.localPosition.y - Twenty48Data.YOffset * i);
            Card card = etc.GetComponent<Card>();
            card.Info.Value = InfoValueContinue[i];
            card.UnableDrag();
            if (card.Info.Value == 2048)
            {
                Destroy(card.gameObject);
            }
            else
            {
                if (SpecialCardIndexContinue.Count > 0)
                {
                    if (SpecialCardIndexContinue[i] == 1)
                    {
                        card.Info.Type = CardType.Normal;

                    }
                    else if (SpecialCardIndexContinue[i] == 2)
                    {
                        Debug.Log("BBBB");
                        card.Info.Type = CardType.Replace;
                        Debug.Log(card.Info.Type);
                        CardHelper.DisplacementImage(card);
                    }
                    else if (SpecialCardIndexContinue[i] == 3)
                    {
                        Debug.Log("AAAAA");
                        card.Info.Type = CardType.Boom;
                        Debug.Log(card.Info.Type);
                        CardHelper.BoomImage(card);
                    }
                }
                listCard.Add(card);
                DetermineScoreList.Add(card.Info.Value);
                UI.AddChild(etc, false, null);
                isFull = listCard.Count >= 8;
            }
        }
        isContinue = true;
        SetInfoContinue();
        SetTypeContinue();
        CardManager._instance.SaveInfo();
    }
    /// <summary>
    /// Waits time seconds, then hands the card to the callback; PlayBoom and Revice use it for
    /// staggered effects.
    /// </summary>
    IEnumerator YanshiFangfa(float time, Card _card, Action<Card> _callback)
    {
        yield return new WaitForSeconds(time);
        if (_callback != null)
            _callback(_card);
    }
}
