/// <summary>
/// Base command with an id, a variety and state flags; Execute does nothing here.
/// </summary>
public class Command
{
    public int id;
    public CommandVarietyType variety;
    public bool bexcute;
    public bool bcondition;
    public bool bfinish;
    public virtual void Execute()
    {

    }
}
