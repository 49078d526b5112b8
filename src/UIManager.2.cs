/*
 * Runs the pause menu and the game settings: it keeps the score and a stored high score, opens and
 * closes a menu panel that freezes time while open, and saves brightness, exposure and two area
 * limits in PlayerPrefs. Awake pauses the game and loads settings, then either shows the
 * verification panel or toggles the menu. Onverify hides that panel and toggles the menu in the
 * same way. Changing a limit sets reload, so the next toggle reloads scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;

public class UIManager : MonoBehaviour
{
    public float exposureRadius;
    /// <summary>
    /// Set in Awake; AddPoint does nothing while it is null.
    /// </summary>
    public static UIManager instance;
    public GameObject manuel;
    public GameObject panel;
    public GameObject layout;
    public GameObject credits;
    public GameObject verifyPanel;
    public Text scoreText;
    public Text HighScore;
    public Text Xtext;
    public Text Ytext;
    public Text BrightnesText;
    public Text exposureText;
    public Slider slider;
    public PostProcessVolume postprocessor;
    /// <summary>
    /// Static, so the static AddPoint can add to it. Awake sets it back to 0 for each game.
    /// </summary>
    static int score;
    int selectionIndex;
    bool changed;
    bool reload;
    Button[] Buttons;
    ColorGrading colorGrading;
    int brit;

    private void Awake()
    {
        Time.timeScale = 0;
        Buttons = layout.GetComponentsInChildren<Button>();
        instance = this;
        score = 0;
        scoreText.text = "Score :" + "0";
        HighScore.text = "HighScore :" + PlayerPrefs.GetInt("highscore");
        // loadSettings and ChangeExposure write into colorGrading, so this lookup must run before
        // loadSettings.
        Camera.main.GetComponent<PostProcessVolume>().sharedProfile.TryGetSettings(out colorGrading);
        loadSettings();
        Xtext.text = "" + PlayerPrefs.GetInt("xlimit");
        Ytext.text = "" + PlayerPrefs.GetInt("zlimit");
        if (!Zalbevex.IsVerifyed())
        {
            Cursor.instance.ReleasePointer();
            verifyPanel.SetActive(true);
            Zalbevex.instance.onverification = Onverify;
        }
        else
        {
            EnableDisable();
        }
    }
    void Onverify()
    {
        Cursor.instance.CatchPointer();
        verifyPanel.SetActive(false);
        EnableDisable();
    }

    private void Update()
    {
        if (Input.GetButtonDown("Menu"))
        {
            EnableDisable();
        }
    }
    public void EnableDisable()
    {
        StartCoroutine(lateED());
    }
    /// <summary>
    /// The toggle waits until the end of the frame. On closing, time stays frozen for another half
    /// second, which WaitForSecondsRealtime counts even while timeScale is 0.
    /// </summary>
    IEnumerator lateED()
    {
        yield return new WaitForEndOfFrame();
        if (panel.activeSelf == false)
        {
            panel.SetActive(true);
            Time.timeScale = 0;

        }
        else
        {
            panel.SetActive(false);
            yield return new WaitForSecondsRealtime(0.5f);

            Time.timeScale = 1;
        }
        // Once a limit has changed, any toggle of the panel restarts scene 0 with the new limits.
        if (reload)
        {
            NewGame();
        }
    }
    public void NewGame()
    {
        print("new game");

        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }

    public void Slide(float x)
    {
        // The slider holds a tenth of the brightness: x = 1 adds 0.1 to the slider and 1 to the
        // stored and ambient value.
        slider.value += x / 10;
        PlayerPrefs.SetFloat("brightness", slider.value * 10);
        RenderSettings.ambientIntensity = (slider.value * 10);
    }
    public void ManualOpenClose()
    {
        manuel.SetActive(!manuel.activeSelf);
    }
    public void ExitApplication()
    {
        Application.Quit();
    }
    public void ChangeX()
    {
        int x = System.Convert.ToInt16(Xtext.text);
        x++;
        // Steps through 4 to 10 and wraps around: 10 becomes 11, which is reset to 4.
        if (x > 10) { x = 4; }
        reload = true;
        PlayerPrefs.SetInt("xlimit", x);
        Xtext.text = "" + x;
    }
    public void ChangeY()
    {
        int x = System.Convert.ToInt16(Ytext.text);
        x++;
        if (x > 10) { x = 4; }
        reload = true;
        PlayerPrefs.SetInt("zlimit", x);
        Ytext.text = "" + x;
    }
    public void GameOver()
    {
        Debug.Log("Game OVER");
        NewGame();
    }
    /// <summary>
    /// Reached through the static instance. The stored high score rises as soon as the running
    /// score passes it.
    /// </summary>
    public static void AddPoint(int x)
    {
        if (instance == null) { return; }
        score += x;
        instance.scoreText.text = "Score :" + score;
        if (score > PlayerPrefs.GetInt("highscore"))
        {
            PlayerPrefs.SetInt("highscore", score);
        }
        instance.HighScore.text = "High Score" + PlayerPrefs.GetInt("highscore");
    }
    public void ChangeBrightness(float change)
    {
        float newBrightness = PlayerPrefs.GetFloat("brightness");


        // Clamped to 0..8: a stored 7.5 plus 1 gives 8.
        newBrightness = Mathf.Clamp(newBrightness + change, 0f, 8f);
        PlayerPrefs.SetFloat("brightness", newBrightness);

        RenderSettings.ambientIntensity = PlayerPrefs.GetFloat("brightness");
        BrightnesText.text = "Brightness " + System.Math.Round(newBrightness, 2);
    }
    public void ChangeExposure(float change)
    {
        float newExposure = PlayerPrefs.GetFloat("exposure");
        // Clamped to plus or minus exposureRadius: with a radius of 2, a stored 1.5 plus 1 gives
        // 2.
        newExposure = Mathf.Clamp(newExposure + change, -exposureRadius, exposureRadius);
        PlayerPrefs.SetFloat("exposure", newExposure);
        colorGrading.postExposure.value = newExposure;
        exposureText.text = "Brightness " + System.Math.Round(newExposure, 2);
    }
    /// <summary>
    /// Moves the selected button one step in the sign of i and wraps at both ends: from the last
    /// button, +1 selects the first.
    /// </summary>
    private void changeselection(int i) //expects either 1 or -1
    {

        Buttons[selectionIndex].Select();
        selectionIndex += (int)Mathf.Sign(i);

        if (selectionIndex >= Buttons.Length)
        {
            selectionIndex = 0;
        }
        if (selectionIndex < 0)
        {
            selectionIndex = Buttons.Length - 1;
        }
        Buttons[selectionIndex].Select();
    }
    public void ShowCredits() { credits.SetActive(!credits.activeSelf); }
    void loadSettings()
    {
        // Any value but 1 counts as a first run, including 0 when the key is missing. Default
        // limits of 4 are then saved and scene 0 is reloaded.
        if (PlayerPrefs.GetInt("firstrun") != 1)
        {
            PlayerPrefs.SetInt("firstrun", 1);
            PlayerPrefs.SetInt("xlimit", 4);
            PlayerPrefs.SetInt("zlimit", 4);
            NewGame();
        }

        BrightnesText.text = "" + PlayerPrefs.GetFloat("brightness");
        colorGrading.postExposure.value = PlayerPrefs.GetFloat("exposure");
    }
}
