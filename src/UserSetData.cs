/// <summary>
/// Static settings with defaults: audio 20, voice 100, and enum choices for voice type, language,
/// display mode and resolution.
/// </summary>
public class UserSetData
{
    public static int audio = 20;
    public static int voice = 100;
    public static CVType cvtype = CVType.man;
    public static LanguageType languagetype = LanguageType.ch;
    public static DisplayModeType displaymodetype = DisplayModeType.xFullScreen;
    public static ResolutionType resolutiontype = ResolutionType.Ultra;
}
