/*
 * Hikvision event codes with explicit numbers. A received code therefore casts straight to its
 * member, and a code not listed has no name.
 */
namespace PeldeTor.Domain.Enums.FacialHikvision
{
    public enum EventosHikvisionEnum
    {
        AntiPassBackFailed = 10,
        DoorOpened = 21,
        DoorLocked = 22,
        ButtonPressed = 23,
        ButtonReleased = 24,
        DoorOpenedContact = 25,
        DoorLockedContact = 26,
        DoorOpenTimeOut = 28,
        FaceAuthenticationCompleted = 75,
        FaceAuthenticationFailed = 76
    }
}
