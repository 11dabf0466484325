/*
 * Caps the frame rate at 60 and sets time scale back to 1, which the end screens in HUDgame lower.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game : MonoBehaviour {

    void Awake()
    {
        Application.targetFrameRate = 60;
        Time.timeScale = 1;
    }

	void Start () {
    }

    void Update() {
    }
}
