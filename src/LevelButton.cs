using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One level button of the menu; HUDmenu sets its level, text and icons for the current page.
/// </summary>
public class LevelButton : MonoBehaviour
{
    public Button ButtonMain;
    public int LevelID;
    public Text LevelText;

    public GameObject IconPlay, IconLock, IconArea;
    public Image IconStar;
}
