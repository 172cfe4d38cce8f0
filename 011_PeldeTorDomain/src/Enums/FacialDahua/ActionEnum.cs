/*
 * Actions Start, Stop and Pulse, valued 0 to 2 in order.
 */
namespace PeldeTor.Domain.Enums.FacialDahua
{
    public enum ActionEnum
    {
        Start,
        Stop,
        Pulse
    }
}
