/*
 * Owns the score and highscore labels, the pause, no-move and Zalbevex panels, and the scene
 * restart; GameCube reaches it through the static instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UImanager : MonoBehaviour
{
    public static UImanager instance;

    public GameBoard gameBoard;

    public GameObject NoMovePanel;

    public GameObject pausepanel;

    public GameObject zalbevexPanel;

    public Text ScoreT;

    public Text HighscoreT;

    private int Score;

    private int Highscore;

    private void Start()
    {
        instance = this;
        Score = 0;
        // A missing key reads as 0, and AddScore saves each new best at once.
        Highscore = PlayerPrefs.GetInt("Highscore");
        UpdateTexts();
        RenderSettings.ambientIntensity = PlayerPrefs.GetFloat("brightness");
        // If Zalbevex is not verified, time is frozen, its panel is shown and the system cursor
        // replaces the custom one until OnVerify runs.
        if (!Zalbevex.IsVerifyed())
        {
            Time.timeScale = 0f;
            // Toggles the pause panel from its scene state, in both branches.
            EnableDisable();
            zalbevexPanel.SetActive(true);
            Cursor.instance.gameObject.SetActive(false);
            UnityEngine.Cursor.visible = true;
            Zalbevex.instance.onverification = OnVerify;
        }
        else
        {
            EnableDisable();
        }
    }

    private void OnVerify()
    {
        Cursor.instance.gameObject.SetActive(true);
        UnityEngine.Cursor.visible = false;
        // Restores the normal time that Start froze.
        Time.timeScale = 1f;
    }

    public void AddScore(int x)
    {
        Score += x;
        // With Score 0 and Highscore 10, adding 12 makes both 12 and writes 12 to PlayerPrefs.
        if (Score > Highscore)
        {
            Highscore = Score;
            PlayerPrefs.SetInt("Highscore", Highscore);
        }

        UpdateTexts();
    }

    public void NoMoveLeft()
    {
        NoMovePanel.SetActive(true);
    }

    public void NewGame()
    {
        // Reloads build index 0, which restarts the score and board.
        SceneManager.LoadScene(0);
    }

    private void UpdateTexts()
    {
        ScoreT.text = "Score :" + Score;
        HighscoreT.text = "Highscore :" + Highscore;
    }

    public void EnableDisable()
    {
        pausepanel.SetActive(!pausepanel.activeSelf);
    }
}
