/*
 * Pause menu that stops game time while enabled, reads the color grading settings from the main
 * camera's post-process profile, and applies brightness, exposure and volume values kept in
 * PlayerPrefs. Each Change method reads the stored value, steps and clamps it, saves it back,
 * applies it and refreshes its label, so PlayerPrefs holds the current setting between calls.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using System;

public class GameMenu : MonoBehaviour
{
    public float maxBrightness;
    public float maxExposure;
    public Text BrightnessText;
    public Text ExposureText;
    public Text VolumeText;
    public AudioSource audioSource;
    public Transform ObjectList;
    /// <summary>
    /// Filled in OnEnable; the exposure code writes through it.
    /// </summary>
    ColorGrading colorGrading=null;

    public void OnEnable()
    {
        Time.timeScale = 0;
        Camera.main.GetComponent<PostProcessVolume>().sharedProfile.TryGetSettings(out colorGrading);
        LoadSettings();
    }

    public void Continue()
    {
        Time.timeScale = 1;
        Cursor.instance.Hide(true);
        gameObject.SetActive(false);
        ObjectList.gameObject.SetActive(false);
    }
    public void EnableList()
    {
        ObjectList.gameObject.SetActive(!ObjectList.gameObject.activeSelf);
    }
    public void ChangeBrightness(float f)
    {
        float i = PlayerPrefs.GetFloat("brightness");
        // Mathf.Sign returns 1 for zero, so any non-negative f raises the value, and each press
        // moves a twentieth of the range: with maxBrightness 2, a stored 0.5 becomes 0.6.
        i = Mathf.Clamp(i + Mathf.Sign(f) * maxBrightness / 20, 0, maxBrightness);
        PlayerPrefs.SetFloat("brightness", i);
        RenderSettings.ambientIntensity = i;
        // The label uses a 0 to 10 scale, so 0.6 out of 2 reads 3.
        BrightnessText.text = "" + Math.Round(10 * i / maxBrightness, 2);

    }
    public void ChangeExposure(float f)
    {
        float l = PlayerPrefs.GetFloat("exposure");
        // Steps are a fixed 0.1, and the label maps 0..maxExposure onto 0..5.
        l = Mathf.Clamp(l + Mathf.Sign(f) / 10, 0, maxExposure);
        PlayerPrefs.SetFloat("exposure", l);
       
        colorGrading.postExposure.value = l;
        ExposureText.text = "" + Math.Round(5 * l / maxExposure, 2);
       
    }

    public void SetVolume(float change)
    {
        float f = PlayerPrefs.GetFloat("volume");
        f = Mathf.Clamp(f + change, 0, 1);
        PlayerPrefs.SetFloat("volume", f);
        VolumeText.text = "Volume :" + Math.Round(f, 2);
        audioSource.volume = f;
    }

    public void Exit()
    {
      
        Application.Quit();
        
    }

    public void LoadSettings()
    {
        // PlayerPrefs returns 0 for a missing int, so a first run seeds brightness at a quarter of
        // the maximum and returns before stored exposure is applied.
        if (PlayerPrefs.GetInt("itsnotfirst") != 1)
        {
            PlayerPrefs.SetFloat("brightness",maxBrightness/4);
            RenderSettings.ambientIntensity = maxBrightness / 4;
            PlayerPrefs.SetInt("itsnotfirst", 1);
            return;
        }
        RenderSettings.ambientIntensity = PlayerPrefs.GetFloat("brightness");
        colorGrading.postExposure.value = PlayerPrefs.GetFloat("exposure");
     
    }
    

}
