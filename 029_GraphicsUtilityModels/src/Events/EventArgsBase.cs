/*
 * Base event data stamping the local time the args were created.
 */
namespace GraphicsUtility.Models.Events;

public class EventArgsBase : EventArgs
{
    public DateTime Date { get;}

    protected EventArgsBase()
    {
        Date = DateTime.Now;
    }
}
