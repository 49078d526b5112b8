/*
 * Adds a step to the stored "volume" preference, clamps it to the range 0 to 1, shows it scaled by
 * ten and applies it to sound effects.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeVolume : MonoBehaviour    //按下設定的變量，改變text物件上Text組件的文字內容
{
    private Text text;

    public void Start()     //開始時get Text組件
    {
        text = GetComponent<Text>();
    }

    public void SetVolume( float f )        //改變文字內容
    {
        float vol = PlayerPrefs.GetFloat("volume");

        // For example, a stored 0.95 plus 0.1 clamps to 1.0, and the label then reads "Volume
        // :10".
        vol = Mathf.Clamp( vol + f, 0, 1.0f );
        PlayerPrefs.SetFloat("volume", vol);
        text.text = "Volume :" + System.Math.Round(vol, 2) * 10 ;

        AudioManager.instance.SetFXVolume( PlayerPrefs.GetFloat("volume") );
    }
}
