/// <summary>
/// Setting enums: CommandVarietyType is empty, and the others have one value each.
/// </summary>
public enum CommandVarietyType
{
}

public enum CVType
{
    man,
}

public enum LanguageType
{
    ch,
}

public enum DisplayModeType
{
    xFullScreen,
}

public enum ResolutionType
{
    Ultra,
}
