/*
 * Serializable player settings; the constructor turns sound, music, vibration and the English flag
 * on, sets the language to "ENG" and marks the game unrated.
 */
using System;
using UnityEngine;


[Serializable]
public class GameSettingData
{
	public bool soundOn;
	public bool musicOn;
    public bool vibrateOn;
    public bool engOn;
    public string currentLanguage;
    public bool gameRated;
	public GameSettingData(){
		soundOn = true;
		musicOn = true;
        vibrateOn = true;
        engOn = true;
        currentLanguage = "ENG";
        gameRated = false;
    }
}
