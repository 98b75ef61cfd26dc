/*
 * Settings page that maps slide names to its two assigned slides and builds its title from a
 * localized string.
 */
using UnityEngine;
using I2.Loc;

public class Settings_Page : TalbeTo
{
    public enum Slides
    {
        PlayerSettings = 1,
        GameSettings
    };

    [Header("Slides")]
    public Slide playerSettings;
    public Slide gameSettings;

    public override string GetPageName()
    {
        return ScriptLocalization.Get("Users/Settings/Settings") + " -";
    }

    public override Slide GetSlide(string name)
    {
        // The name is parsed into the Slides enum; a parsed value that matches neither case falls
        // through to return null.
        switch (UtilityFunctions.EnumUtils.Parse<Settings_Page.Slides>(name).Value)
        {
            case Slides.PlayerSettings:
                return playerSettings;    
            case Slides.GameSettings:
                return gameSettings;
        }
         return null;   
    }

    
}
