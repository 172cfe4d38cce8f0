/*
 * Notification carrying an optional box state, made of an id and an open flag, plus an optional
 * long Time.
 */
namespace Hardwareless.Application.Messages.Requests;

public class SecboxNotification
{
    public SecboxData? Secbox { get; set; }
    public long? Time { get; set; }
}

public class SecboxData
{
    public long Id { get; set; }
    public bool Open { get; set; }
}
