/*
 * Drives the in-level HUD from the shared game state. Each frame it fades the panels, slows time
 * as an end panel appears, animates the level banner and maps Space or J to retry or next. On the
 * first scene load of a run it sends the player to the menu instead. InitGameWinHUD saves the run,
 * fills the win panel and may switch to the rate panel once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HUDgame : MonoBehaviour
{
    public CanvasGroup CGgame, CGlose, CGwin, CGrate;
    public Text LevelClearText_RATE;
    public Text LevelClearText;
    public Image CurrentTimeIcon, BestTimeIcon;
    public Text CurrentTimeText, BestTimeText;
    public Text GoldTimeText, SilverTimeText, BronzeText;
    
    public SmartButton SmartButtonJump, SmartButtonLeft, SmartButtonRight;
    public Color[] StarColors;

    public RectTransform LevelBarC;
    public RectTransform LevelBarL, LevelBarR;
    public Text LevelBarText;

    public GameObject MobileControls, Tips;

    /// <summary>
    /// Because the field is static, it is true only on the first load of this scene in a run.
    /// </summary>
    public static bool StartInMenu = true;

    /// <summary>
    /// Starts below zero so the banner waits 0.2 seconds before it opens.
    /// </summary>
    float LevelBarAlpha = -0.1f;

    void Awake()
    {

        if (StartInMenu)
        {
            StartInMenu = false;
            SceneManager.LoadScene("Menu");
        }
        else
        {
            GameStateManager.SetState(GAME_STATE.GAME);

            LevelBarText.text = "LEVEL " + HUDmenu.CurrentLevel;
            AudioGun.Shoot(AudioGun.Instance.acEngineStart, 1, 1);
        }

        MobileControls.SetActive(true);
        Tips.SetActive(false);
    }

    void Start()
    {
        // Runs one Update so the panels and the banner are in their state before the first render.
        Update();
    }

    public void OnRatePressed(bool flag)
    {
        // Acts only while the rate panel is up, and either choice moves on to the win panel.
        if (GameStateManager.CurrentState == GAME_STATE.RATE)
        {
            if (flag)
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
            }

            GameStateManager.SetState(GAME_STATE.WIN);
        }

    }

    void Update()
    {
        FadeCanvasGroup(CGgame, (GameStateManager.CurrentState == GAME_STATE.GAME));
        FadeCanvasGroup(CGlose, (GameStateManager.CurrentState == GAME_STATE.LOSE));
        FadeCanvasGroup(CGwin, (GameStateManager.CurrentState == GAME_STATE.WIN));
        FadeCanvasGroup(CGrate, (GameStateManager.CurrentState == GAME_STATE.RATE));
        
        // Time slows as the end panel fades in: a panel alpha of 0.6 gives a time scale of 0.4,
        // and time stops once the panel is fully shown.
        if(GameStateManager.CurrentState == GAME_STATE.RATE) Time.timeScale = 1 - CGrate.alpha;

        if (GameStateManager.CurrentState == GAME_STATE.LOSE) Time.timeScale = 1 - CGlose.alpha;
        if (GameStateManager.CurrentState == GAME_STATE.WIN) Time.timeScale = 1 - CGwin.alpha;


        LevelBarAlpha += Time.deltaTime * 0.5f;

        // Over two seconds, sine times 3, clamped, opens the banner within about 0.22 s, holds it
        // full, then closes it; e.g. an alpha of 0.05 gives sin(0.157)*3 ≈ 0.47.
        float range = Mathf.Clamp01(Mathf.Sin(Mathf.Clamp01(LevelBarAlpha) * Mathf.PI) * 3);
        if (range > 0)
        {
            // At full range the centre is 290 wide, with the end pieces at ±145 on its edges.
            LevelBarC.sizeDelta = new Vector2(290 * range, 70);
            LevelBarL.anchoredPosition = new Vector2(-145 * range, 0);
            LevelBarR.anchoredPosition = new Vector2(145 * range, 0);
            LevelBarC.gameObject.SetActive(true);
        }
        else
        {
            LevelBarC.gameObject.SetActive(false);
        }


        if (GameStateManager.CurrentState == GAME_STATE.LOSE)
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.J))
                if (CGlose.alpha >= 0.9f)
                    OnButtonPressed_Repeat();

        if (GameStateManager.CurrentState == GAME_STATE.WIN)
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.J))
                if (CGwin.alpha >= 0.9f)
                    OnButtonPressed_Next();

    }

    void FadeCanvasGroup(CanvasGroup cg, bool visible)
    {
        // A fade takes 0.2 seconds either way.
        float speed = (visible ? 5 : -5);

        cg.alpha = Mathf.Clamp01(cg.alpha + speed * Time.deltaTime);

        cg.blocksRaycasts = cg.alpha > 0;
        cg.interactable = cg.alpha > 0;

        cg.gameObject.SetActive(cg.alpha > 0f);
    }

    public void InitGameWinHUD(float CurrentTime)
    {
        // Saves first, so the best time read back below already includes this run.
        GameStat.SaveTime(HUDmenu.CurrentLevel, CurrentTime);

        LevelClearText.text = "LVL." + HUDmenu.CurrentLevel + " Cleared";
        
        // The medal ID (0 to 3) indexes StarColors, which therefore needs at least four colours.
        CurrentTimeIcon.color = StarColors[GameStat.GetMedalID(HUDmenu.CurrentLevel, CurrentTime)];
        BestTimeIcon.color = StarColors[GameStat.GetMedalID(HUDmenu.CurrentLevel, GameStat.GetBestTime(HUDmenu.CurrentLevel))];
        
        CurrentTimeText.text = FormatText(CurrentTime);
        BestTimeText.text = FormatText(GameStat.GetBestTime(HUDmenu.CurrentLevel));

        GoldTimeText.text = FormatText(GameStat.GetGoldTime(HUDmenu.CurrentLevel));
        SilverTimeText.text = FormatText(GameStat.GetSilverTime(HUDmenu.CurrentLevel));
        BronzeText.text = FormatText(GameStat.GetBronzeTime(HUDmenu.CurrentLevel));


        // From level 5 on, the first win switches to the rate panel; the PlayerPrefs flag keeps it
        // from showing again.
        if (HUDmenu.CurrentLevel >= 5)
        {
            if (PlayerPrefs.GetInt("ShowRated123", 0) == 0)
            {
                PlayerPrefs.SetInt("ShowRated123", 1);
                GameStateManager.SetState(GAME_STATE.RATE);
                LevelClearText_RATE.text = "LVL." + HUDmenu.CurrentLevel + " Cleared";
            }

        }



    }

    public void PlayButtonSound()
    {
        AudioGun.Shoot(AudioGun.Instance.acButton, 1, 0.8f);
    }

    private string FormatText(float num)
    {
        return num.ToString("F3");
    }

    public void OnButtonPressed_Menu()
    {
        HUDmenu.OPEN_FROM_LEVEL_FLAG = true;
        SceneManager.LoadScene("Menu");
    }

    public void OnButtonPressed_Repeat()
    {
        HUDmenu.LoadLevel(HUDmenu.CurrentLevel);
    }

    public void OnButtonPressed_Next()
    {
        // After the last level, it flags the menu and loads it instead of a next level.
        if (HUDmenu.CurrentLevel < HUDmenu.MaxLevel)
            HUDmenu.LoadLevel(HUDmenu.CurrentLevel + 1);
        else
        {
            HUDmenu.OPEN_FROM_MORE_SOON_FLAG = true;
            SceneManager.LoadScene("Menu");
        }
    }
}
