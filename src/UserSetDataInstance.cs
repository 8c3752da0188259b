/*
 * Holds the player's settings: music and effect volume plus the CVType, language, display mode and
 * resolution choices.
 */
using UnityEngine;

public class UserSetDataInstance
{
    /// <summary>
    /// The defaults 20 and 100 apply only through the parameterless constructor; the other
    /// constructor overwrites both.
    /// </summary>
    public int audio = 20; //音乐音量
    public int voice = 100;//音效音量
    public CVType cvtype;
    public LanguageType languagetype;
    public DisplayModeType displaymodetype;
    public ResolutionType resolutiontype;

    public UserSetDataInstance() { }
    public UserSetDataInstance(int audio,int voice,CVType cvtype, LanguageType languagetype, DisplayModeType displaymodetype, ResolutionType resolutiontype)
    {
        this.audio = audio;
        this.voice = voice;
        this.cvtype = cvtype;
        this.languagetype = languagetype;
        this.displaymodetype = displaymodetype;
        this.resolutiontype = resolutiontype;
    }
}
