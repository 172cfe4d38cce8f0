/*
 * Holds relative device API paths as compile-time constants, grouped in nested static classes by
 * area: access control, face libraries, event notification hosts and system time. None has a
 * leading slash or a host, so a caller must join each one to a device base address. Most paths end
 * with ?format=json; the door parameter, remote door control, notification-host and time paths do
 * not. Shared prefixes are private constants folded in by constant string interpolation.
 */
namespace IntegrationHV.Infrastructure.Constants
{
    internal static class Endpoints
    {
        private const string ISAPI = "ISAPI/";

        public static class AccessControl
        {
            /// <summary>
            /// The nested classes below read this private prefix, which C# allows from inside the
            /// containing type.
            /// </summary>
            private const string AccBase = "ISAPI/AccessControl/";
            public const string AcsCfg = "ISAPI/AccessControl/AcsCfg?format=json";
            public const string AcsEvent = "ISAPI/AccessControl/AcsEvent?format=json";

            public const string AntiSneakCfg = "ISAPI/AccessControl/AntiSneakCfg?format=json";
            public const string AntiSneakClearRecord = "ISAPI/AccessControl/ClearAntiSneak?format=json";

            public static class CardInfo
            {
                private const string UsrBase = $"{AccBase}CardInfo/";


                public const string Record = $"{UsrBase}Record?format=json";
                public const string Delete = $"{UsrBase}Delete?format=json";
            }

            public static class CardReaderCfg
            {
                /// <summary>
                /// Unlike the private prefixes elsewhere, this one is public and is itself a full
                /// path, fixed to reader 1.
                /// </summary>
                public const string UsrBase = $"{AccBase}CardReaderCfg/1?format=json";
                public const string AntiSneak = $"{AccBase}CardReaderAntiSneakCfg/1?format=json";
            }

            public static class Door
            {
                public const string DoorBase = $"{AccBase}Door/param/1";
            }
            public static class RemoteCheck
            {
                public const string SendEvent = $"{AccBase}remoteCheck?format=json";
            }
            public static class RemoteControl
            {
                /// <summary>
                /// The door segment is fixed in the path, as reader 1 and door 1 are above.
                /// </summary>
                public const string OpenCloseDoor = $"{AccBase}RemoteControl/door/65535";
            }
            public static class UserInfo
            {
                private const string UsrBase = $"{AccBase}UserInfo/";


                public const string Search = $"{UsrBase}Search?format=json";
                public const string Record = $"{UsrBase}Record?format=json";
                public const string Delete = $"{UsrBase}Delete?format=json";
                public const string Count = $"{UsrBase}Count?format=json";

            }
        }
        public static class Intelligent
        {
            private const string IntelBase = $"{ISAPI}Intelligent/";

            public static class FDLib
            {
                private const string fdBase = $"{IntelBase}FDLib/";
                public const string GetAll = $"{IntelBase}FDLib?format=json";
                public const string Capabilities = $"{fdBase}capabilities?format=json";
                /// <summary>
                /// The doubled braces survive interpolation as literal {0} and {1}, so the caller
                /// fills them with string.Format; for example string.Format(Delete, "1",
                /// FDLibTypes.StaticFD) gives
                /// ISAPI/Intelligent/FDLib?format=json&amp;FDID=1&amp;faceLibType=staticFD.
                /// </summary>
                public const string Delete = $"{IntelBase}FDLib?format=json&FDID={{0}}&faceLibType={{1}}";
                public const string FaceDataRecord = $"{fdBase}FaceDataRecord?format=json";

                public static class FDSearch
                {
                    private const string fdSBase = $"{fdBase}FDSearch/";

                    public const string Search = $"{fdBase}FDSearch?format=json";
                    /// <summary>
                    /// The library id and type are fixed in this query, not filled in by the caller
                    /// as in FDLib.Delete.
                    /// </summary>
                    public const string Delete = $"{fdSBase}Delete?format=json&FDID=1&faceLibType=blackFD";
                }
            }

        }
        public static class ListeningMode
        {
            public const string Base = $"ISAPI/Event/notification/httpHosts";
        }
        public static class Time
        {
            public const string TimeBase = $"ISAPI/System/time";
        }
    }

}
