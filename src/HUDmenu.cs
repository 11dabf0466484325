/*
 * Runs the level-select menu. Awake clones PerPage level buttons once from a prefab, and each page
 * change rewrites their level id, lock state, icons and star colour. Static fields keep state
 * across scene loads: the unlocked level (persisted in PlayerPrefs under "UnlockedLevel"), the
 * current level, and two one-shot flags that pick the opening page. LoadLevel sets CurrentLevel
 * and loads the scene "Game_<n>". OnClearLevel, called after a win, raises the unlocked level and
 * saves it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HUDmenu : MonoBehaviour {

	public LevelButton LevelButtonPrefab;
	private LevelButton[] LevelButtons;
	public Button ButtonPrev, ButtonNext;

	public GameObject PreviewUI;

	public Color[] StarColors;

    /// <summary>
    /// One-shot flags that are read and then cleared in Awake, so they affect only the next time
    /// the menu opens.
    /// </summary>
    public static bool OPEN_FROM_MORE_SOON_FLAG = false;
    public static bool OPEN_FROM_LEVEL_FLAG = false;

    public static int UnlockedLevel = 1;
	public static int CurrentLevel = 1;
	public static int MaxLevel = 40;

	int CurrentPage = 0;
	int PerPage = 5;

	float Spacing = 70;

	void Awake(){
		HUDgame.StartInMenu = false;
		UnlockedLevel = PlayerPrefs.GetInt("UnlockedLevel",1);
		GameStateManager.SetState(GAME_STATE.MENU);

		LevelButtons = new LevelButton[PerPage];
		for(int i = 0 ; i < PerPage; i ++){
			LevelButton newObject = Instantiate(LevelButtonPrefab);
			newObject.transform.SetParent(LevelButtonPrefab.transform.parent);
			newObject.transform.localPosition = new Vector3(0,i*-Spacing,0);
			newObject.transform.localScale = Vector3.one;
			LevelButtons[i]  = newObject;
		}
		LevelButtonPrefab.gameObject.SetActive(false);

        // With MaxLevel 40 and PerPage 5, GetMaxPage is 8. A normal open clamps to page 7 at most,
        // so it never lands on the preview page. For example, UnlockedLevel 12 gives (11)/5 = 2,
        // which is page 2 showing levels 11 to 15.
        if (OPEN_FROM_MORE_SOON_FLAG)
            CurrentPage = GetMaxPage();
        else if (OPEN_FROM_LEVEL_FLAG)
            CurrentPage = Mathf.Clamp((CurrentLevel - 1) / PerPage, 0, GetMaxPage());
        else
            CurrentPage = Mathf.Clamp((UnlockedLevel - 1) / PerPage, 0, GetMaxPage() - 1);
        
        OPEN_FROM_LEVEL_FLAG = false;
        OPEN_FROM_MORE_SOON_FLAG = false;


        RefreshRenderer();
	}

	public void PlayButtonSound(){
        AudioGun.Shoot(AudioGun.Instance.acButton, 1.0f, 0.8f);
	}


	public static void OnClearLevel(){

		// Max keeps replays from lowering progress: with 10 unlocked, clearing level 3 leaves it
		// at 10, and clearing level 10 gives 11.
		UnlockedLevel = Mathf.Max(PlayerPrefs.GetInt("UnlockedLevel",1) , CurrentLevel+1);
		PlayerPrefs.SetInt("UnlockedLevel",UnlockedLevel);
	}


	int GetMaxPage(){
		// (MaxLevel-1)/PerPage is integer division, so 39/5 = 7 and the result is 8. Page 8 holds
		// ids 41 to 45, all above MaxLevel, so it shows only hidden buttons and the preview.
		return Mathf.CeilToInt((MaxLevel-1) / PerPage) + 1;
	}

	public void Update(){
		if(GameStateManager.CurrentState == GAME_STATE.MENU){
			if(Input.GetKeyDown(KeyCode.LeftArrow)){
				ChangePage(-1);
				PlayButtonSound();
			}
			if(Input.GetKeyDown(KeyCode.RightArrow)){
				ChangePage(+1);
				PlayButtonSound();
			}

			if(Input.GetKeyDown(KeyCode.A)){
				ChangePage(-1);
				PlayButtonSound();
			}
			if(Input.GetKeyDown(KeyCode.D)){
				ChangePage(+1);
				PlayButtonSound();
			}
		}
	}



	void RefreshRenderer(){

		for(int i = 0 ; i < PerPage; i ++){
			// For example, page 2 and slot 0 give 5*2 + 0 + 1 = level 11.
			int id = PerPage * CurrentPage + i + 1;
			bool locked = UnlockedLevel < id;
			LevelButton button = LevelButtons[i];
			button.ButtonMain.interactable = !locked;
			button.LevelID = id;
			button.LevelText.text = "LVL. "+id;

			button.gameObject.SetActive(id <= MaxLevel);
			button.IconPlay.SetActive(!locked);
			button.IconLock.SetActive(locked);
			// Shown only for levels strictly below UnlockedLevel, the ones already cleared; the
			// newest unlocked level shows the play icon without it.
			button.IconArea.SetActive(UnlockedLevel > id);

			// Stars
			button.IconStar.color = StarColors[GameStat.GetMedalID(id , GameStat.GetBestTime(id) )];
		}

		ButtonPrev.interactable = CurrentPage > 0;
		ButtonNext.interactable = CurrentPage < GetMaxPage();

		// The last page, past all real levels, shows the preview panel instead.
		PreviewUI.SetActive(CurrentPage == GetMaxPage());
	}




	public void ChangePage(int delta){

		CurrentPage += delta;
		CurrentPage = Mathf.Clamp(CurrentPage,0,GetMaxPage());
		RefreshRenderer();


	}

	public void OnButtonPressed_Play(LevelButton button){
		// Guards against a locked button that is still clicked, since only levels up to
		// UnlockedLevel load.
		if(button.LevelID <= UnlockedLevel)LoadLevel(button.LevelID);
	}

	public static void LoadLevel(int newLevel){
		CurrentLevel = newLevel;
		SceneManager.LoadScene("Game_"+newLevel);
	}

	public void OpenFacebook(){
		if(GameStateManager.CurrentState == GAME_STATE.MENU)
			Application.OpenURL("https://www.facebook.com/sample.game.page");
	}

	public void OpenEpicRush(){
		if(GameStateManager.CurrentState == GAME_STATE.MENU)
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.othergame");
	}

}
