/*
 * Seconds value for RequestSetUnlockHoldInterval; the int type accepts zero and negatives, with no
 * range check here.
 */
namespace MilaVan.Domain.Requests.RequestSetUnlockHoldInterval;

public interface ISetUnlockHoldInterval
{
    int Seconds { get; set; }
}

public class SetUnlockHoldInterval : ISetUnlockHoldInterval
{
    public int Seconds { get; set; }
}
