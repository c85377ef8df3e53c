using UnityEngine.UI;

/// <summary>
/// Pause page: score, best score and stars; Button_Close goes back to the game.
/// </summary>
public class Panel_GamePause : UIGamePopup
{
    private Text scoreText;
    private Text maxScoreText;
    private Text starNumText;

    protected override void Awake()
    {
        base.Awake();
        scoreText = transform.Find("Text_Score").GetComponent<Text>();
        maxScoreText = transform.Find("Text_MaxScore").GetComponent<Text>();
        starNumText = transform.Find("Text_Star_Num").GetComponent<Text>();
    }

    protected override void Start()
    {
        scoreText.text = GameUtil.ShowScore(CardManager.FinalScore);
        maxScoreText.text = GameUtil.ShowScore(GameDataManager.MaxScore);
        starNumText.text = GameDataManager.PlayerStarNum.ToString();
    }
}
