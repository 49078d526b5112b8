/*
 * Pause menu that freezes time while enabled and adjusts a signed exposure and a music volume. It
 * persists both through PlayerPrefs keys that it reads back on each change.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public class GeneralGameMenu : MonoBehaviour
{
    public float exposureRadius;
    public Text ExposureText;
    public Text VolumeText;
    public AudioSource audioSource;
    public GameObject panel;
    private ColorGrading colorGrading;
    public void OnEnable()
    {
        Time.timeScale = 0;
        Camera.main.GetComponent<PostProcessVolume>().sharedProfile.TryGetSettings(out colorGrading);
        LoadSettings();
       
    }
    public void Continue()
    {
        
        Time.timeScale = 1;
        gameObject.SetActive(false);
    }

    public void OpenPanel()
    {
        panel.SetActive(true);
    }

    public void ChangeExposure(float change)
    {
        float f = PlayerPrefs.GetFloat("exposure");
        // Exposure is clamped on both sides of zero; with exposureRadius 2, a value of 1 shows as
        // 5 on a -10..10 label.
        f = Mathf.Clamp(f + change, -exposureRadius, exposureRadius);
        PlayerPrefs.SetFloat("exposure", f);
        colorGrading.postExposure.value = f;
        ExposureText.text = "" + System.Math.Round(10 * f / exposureRadius, 2);
    }

    public void SetVolume(float change)
    {
        // Kept under its own key, separate from the "volume" key, and shown as a percentage.
        float f = PlayerPrefs.GetFloat("musicvolume");
        f = Mathf.Clamp(f + change, 0, 1);
        PlayerPrefs.SetFloat("musicvolume", f);
        VolumeText.text = "Volume :" + System.Math.Round(f * 100, 2);
        audioSource.volume=f;
    }

    public void Exit()
    {
       
        Application.Quit();
        
    }
    private void LoadSettings()
    {
        // Shares the "itsnotfirst" flag with GameMenu's first-run check, so once either menu sets
        // it, this one applies the stored exposure.
        if (PlayerPrefs.GetInt("itsnotfirst") != 1)
        {
            PlayerPrefs.SetInt("itsnotfirst", 1);
            return;
        }
        colorGrading.postExposure.value = PlayerPrefs.GetFloat("exposure");
        
    }

}
