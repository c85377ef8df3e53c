/*
 * Settings page with on/off switches for sound, music and shock, plus a purchase-restore button.
 * Awake finds the buttons under the page's transform and wires their click handlers. Start reads
 * the saved "SoundOpen", "MusicOpen" and "ShockOpen" ints from GamePlayerPrefsManager and shows
 * one button of each pair. A click goes through SetSoundState, SetMusicState or SetShockState,
 * which swap the visible button, save the new value and pass the on/off flag to SoundManager, so
 * the saved prefs and the shown buttons stay in step.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIGameSetting : BaseUIPage
{
    private Button closeBtn;  
    private Button soundOpen;
    private Button soundClose;
    private Button musicOpen;
    private Button musicClose;
    private Button shockOpen;
    private Button shockClose;
    private Button restoreBtn;
        
    /// <summary>
    /// HideOther mode makes UIManager hide the active pages beneath this one when PopNode puts it
    /// on top.
    /// </summary>
    public UIGameSetting() : base(UIPageType.Normal, UIPageMode.HideOther, UIPageCollider.None) 
    {
    }

    protected override string PrefabPathName()
    {
        return "Prefabs/UI/UIGameSetting";

    }
    
    protected override  void Awake()
    {
        // The close button closes UIManager's top page, which need not be this one; with one page
        // or none in the stack nothing closes.
        closeBtn = transform.Find("Button_Black").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(closeBtn);
            UIManager.Instance.ClosePage();
        });
        
        // Each setting is a pair of which only one button shows: Open is visible while the saved
        // value is 1, clicking it saves 0 and swaps in Close, and clicking Close saves 1 and swaps
        // back.
        soundOpen = transform.Find("Button_SoundOpen").GetComponent<Button>();
        soundOpen.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(transform);
            SetSoundState(0);
        });
        
        soundClose = transform.Find("Button_SoundClose").GetComponent<Button>();
        soundClose.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(transform);
            SetSoundState(1);
        });
        
        musicOpen= transform.Find("Button_MusicOpen").GetComponent<Button>();
        musicOpen.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(transform);
            SetMusicState(0);
        });
        
        musicClose = transform.Find("Button_MusicClose").GetComponent<Button>();
        musicClose.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(transform);
            SetMusicState(1);
        });

        shockOpen= transform.Find("Button_ShockOpen").GetComponent<Button>();
        shockOpen.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(transform);
            SetShockState(0);
        });
        
        shockClose = transform.Find("Button_ShockClose").GetComponent<Button>();
        shockClose.onClick.AddListener(() =>
        {
            TestExtend.PlayAudio(transform);
            SetShockState(1);
        });

        restoreBtn = transform.Find("Button_Synchronize").GetComponent<Button>();
        restoreBtn.onClick.AddListener(() =>
        {
       
            TestExtend.PlayAudio(restoreBtn);
            // Debug builds stop here; otherwise the platform is asked to restore the purchase with
            // product id "sb_removeads".
            if(GameLogic.isDebug)
                return;
            PlatformUtil.Instance().OnRestoreIAP("sb_removeads");

        });
    }

    protected override void Start()
    {
        int soundOpenState = GamePlayerPrefsManager.Instance.GetIntData("SoundOpen");
        int musicOpenState = GamePlayerPrefsManager.Instance.GetIntData("MusicOpen");
        int shockOpenState = GamePlayerPrefsManager.Instance.GetIntData("ShockOpen");
        // Only a saved value of exactly 1 shows the Open button; any other value shows Close.
        bool soundOpenBtnActive = soundOpenState ==1;
        soundOpen.gameObject.SetActive(soundOpenBtnActive);
        soundClose.gameObject.SetActive(!soundOpenBtnActive);
      
        bool musicOpenBtnActive = musicOpenState ==1;
        musicOpen.gameObject.SetActive(musicOpenBtnActive);
        musicClose.gameObject.SetActive(!musicOpenBtnActive);
        
        bool shockOpenBtnActive = shockOpenState ==1;
        shockOpen.gameObject.SetActive(shockOpenBtnActive);
        shockClose.gameObject.SetActive(!shockOpenBtnActive);
      
    }

   
 
    private void SetSoundState(int _state)
    {
        // Any nonzero state counts as on, while Start needs exactly 1; the click handlers only
        // pass 0 or 1, so both agree.
        bool soundOpenBtnActive = _state== 0 ? false : true;
        soundOpen.gameObject.SetActive(soundOpenBtnActive);
        soundClose.gameObject.SetActive(!soundOpenBtnActive);

        GamePlayerPrefsManager.Instance.SaveData("SoundOpen",_state);
       
        SoundManager.Instance.SetSoundOpen(soundOpenBtnActive);
    }

    private void SetMusicState(int _state)
    {
        bool musicOpenBtnActive = _state== 0 ? false : true;
        musicOpen.gameObject.SetActive(musicOpenBtnActive);
        musicClose.gameObject.SetActive(!musicOpenBtnActive);
        
        GamePlayerPrefsManager.Instance.SaveData("MusicOpen",_state);
        SoundManager.Instance.SetMusicOpen(musicOpenBtnActive);
    }
    
    private void SetShockState(int _state)
    {
        bool shockOpenBtnActive = _state== 0 ? false : true;
        shockOpen.gameObject.SetActive(shockOpenBtnActive);
        shockClose.gameObject.SetActive(!shockOpenBtnActive);
        // Shock is saved and then forwarded through SoundManager.SetShcokOpen, the same manager
        // that handles sound and music.
        GamePlayerPrefsManager.Instance.SaveData("ShockOpen",_state);
        SoundManager.Instance.SetShcokOpen(shockOpenBtnActive);
    }
}
