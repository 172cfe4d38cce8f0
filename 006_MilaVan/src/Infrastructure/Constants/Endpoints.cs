/*
 * Relative CGI script paths, each built at compile time by prefixing a script name with cgi-bin/.
 * The nested classes group paths by feature, and several of them share one script.
 * recordFinder.cgi appears as AccessUserCard.Find, RecordFinder.Base and TrafficList.Find.
 * recordUpdater.cgi appears as AccessUserCard.Base and TrafficList.Base. configManager.cgi appears
 * as ConfigManager.Base and Schedule.Base.
 */
namespace MilaVan.Infrastructure.Constants;

internal static class Endpoints
{
    /// <summary>
    /// The prefix has no leading slash, so every path stays relative to whatever base address a
    /// caller joins it to.
    /// </summary>
    const string cgi_bin = "cgi-bin/";

    public static class AccessControl
    {
        public const string Base = cgi_bin + "accessControl.cgi";
    }

    public static class AccessFace
    {
        public const string Base = cgi_bin + "AccessFace.cgi";
    }

    public static class AccessUser
    {
        public const string Base = cgi_bin + "AccessUser.cgi";
    }

    public static class AccessUserCard
    {
        public const string Find = cgi_bin + "recordFinder.cgi";
        public const string Base = cgi_bin + "recordUpdater.cgi";
        public const string RemoveAll = cgi_bin + "AccessUser.cgi";
        public const string InsertMulti = cgi_bin + "AccessCard.cgi";
    }

    public static class ConfigManager
    {
        public const string Base = cgi_bin + "configManager.cgi";
    }

    public static class FaceInfoManager
    {
        public const string Base = cgi_bin + "FaceInfoManager.cgi";
        /// <summary>
        /// Both constants equal AccessFace.Base, just as AccessUserCard.RemoveAll equals
        /// AccessUser.Base, so editing one of these strings leaves its duplicates unchanged.
        /// </summary>
        public const string RemoveAll = cgi_bin + "AccessFace.cgi";
        public const string InsertMulti = cgi_bin + "AccessFace.cgi";
    }

    public static class Global
    {
        public const string Base = cgi_bin + "global.cgi";
    }

    public static class RecordFinder
    {
        public const string Base = cgi_bin + "recordFinder.cgi";
    }
    public static class Schedule
    {
        public const string Base = cgi_bin + "configManager.cgi";
    }

    public static class TrafficList
    {
        public const string Base = cgi_bin + "recordUpdater.cgi";
        public const string Find = cgi_bin + "recordFinder.cgi";
    }
}
