/*
 * Settings screen that steps exposure, brightness, saturation and contrast, saving each in
 * PlayerPrefs and applying it to the assigned volume's color grading or to ambient light. Each
 * change re-fetches ColorGrading from the shared profile instead of caching it.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public PostProcessVolume postProcessVolume;
    public float maxExposure;
    public float maxBrightness;
    public float maxSaturation;
    public float maxContrast;
    public Text ExposureText;
    public Text BrightnessText;
    public Text SaturationText;
    public Text ContrastText;

    public void ChangeExposure(float f)
    {
        float l = PlayerPrefs.GetFloat("exposure");
        // As in GameMenu, Sign treats zero as positive and each step is 0.1; with maxExposure 2, a
        // stored 1 shows as 2.5.
        l = Mathf.Clamp(l + Mathf.Sign(f)/10, 0, maxExposure);
        PlayerPrefs.SetFloat("exposure", l);
        ColorGrading z;
        postProcessVolume.sharedProfile.TryGetSettings(out z);
        z.postExposure.value = l;
        ExposureText.text = "" +System.Math.Round(5*l/maxExposure, 2);
    }
    public void ChangeBrightness(float f)
    {
        float i = PlayerPrefs.GetFloat("brightness");
        // Brightness steps by a twentieth of its range and displays on a 0 to 10 scale.
        i = Mathf.Clamp(i + Mathf.Sign(f) * maxBrightness / 20, 0, maxBrightness);
        PlayerPrefs.SetFloat("brightness", i);
        RenderSettings.ambientIntensity = i;
        BrightnessText.text = "" + System.Math.Round(10 * i / maxBrightness, 2);
       
    }
    public void ChangeSaturation(float f)
    {
        float l = PlayerPrefs.GetFloat("saturation");
        // Saturation, like contrast below, uses the 0.1 step and a 0 to 5 label.
        l = Mathf.Clamp(l + Mathf.Sign(f)/10, 0, maxSaturation);
        PlayerPrefs.SetFloat("saturation", l);
        ColorGrading z;
        postProcessVolume.sharedProfile.TryGetSettings(out z);
        z.saturation.value = l;
        SaturationText.text = "" + System.Math.Round(5 * l / maxSaturation, 2);
       
    }
    public void ChangeContrast(float f)
    {
        float l = PlayerPrefs.GetFloat("contrast");
        l = Mathf.Clamp(l + Mathf.Sign(f)/10, 0, maxContrast);
        PlayerPrefs.SetFloat("contrast", l);
        ColorGrading z;
        postProcessVolume.sharedProfile.TryGetSettings(out z);
        z.contrast.value = l;
        ContrastText.text = "" + System.Math.Round(5 * l / maxContrast, 2);
        
    }
}
