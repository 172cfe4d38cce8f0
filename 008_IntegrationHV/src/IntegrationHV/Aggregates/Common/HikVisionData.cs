/*
 * Holds the connection settings that every IIntegration method takes as its server argument: login
 * name, password, request address, a port kept as a string, and a timeout.
 */
namespace IntegrationHV.Aggregates.Common
{
    public class HikVisionData : IHikVisionData
    {
        public string FacialUser { get; set; }
        public string FacialPassword { get; set; }
        public string RequestURL { get; set; }
        public string RequestPort { get; set; }
        public int Timeout { get; set; }

    }

    public interface IHikVisionData
    {
        string FacialUser { get; set; }
        string FacialPassword { get; set; }
        string RequestURL { get; set; }
        string RequestPort { get; set; }
        int Timeout { get; set; }
    }
}
