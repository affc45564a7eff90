/// <summary>
/// Wraps session settings, keeping the reference it is given.
/// </summary>
public class PageQueue
{
    public SessionSettings sessionSettings;

    public PageQueue(SessionSettings sessionSettings)
    {
        this.sessionSettings = sessionSettings;
    }
}
