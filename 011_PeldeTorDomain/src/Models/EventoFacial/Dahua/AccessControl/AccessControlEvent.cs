/*
 * Shapes a Dahua access-control event: record data, card and user identifiers, an error code and
 * optional object properties holding a mask value and a temperature reading. Every member is
 * nullable except Method and the temperature fields.
 */
using System;

namespace PeldeTor.Domain.Models.EventoFacial.Dahua.AccessControl
{
    public class AccessControlEvent
    {
        public int? RecNo { get; set; }
        public string? Name { get; set; }
        public string? Type { get; set; }
        public int? Status { get; set; }
        public int Method { get; set; }
        public string? CardNo { get; set; }
        public string? UserID { get; set; }
        public int? ErrorCode { get; set; }
        public ObjectProperties? ObjectProperties { get; set; }
    }

    public class ManTemperatureInfo
    {
        public float CurrentTemperature { get; set; }
        public int TemperatureUnit { get; set; }
        public bool IsOverTemperature { get; set; }
    }

    public class ObjectProperties
    {
        public int? Mask { get; set; }
        public ManTemperatureInfo? ManTemperatureInfo { get; set; }
    }
}
