/*
 * Event kinds under the Dahua namespace, numbered from zero in order.
 */
namespace PeldeTor.Domain.Enums.FacialDahua
{
    public enum EventosDahuaEnum
    {
        AccessControl,
        TrafficJunction,
        FaceRecognition,
        DoorStatus
    }
}
