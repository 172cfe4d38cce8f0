/*
 * Face library type strings that match the faceLibType values used in face library paths.
 */
namespace IntegrationHV.Infrastructure.Constants
{
    public static class FDLibTypes
    {
        public const string BlackFD = "blackFD";
        public const string StaticFD = "staticFD";
        public const string InfraredFD = "infraredFD";
    }
}
