/*
 * Contract for a validity window: begin and end times as strings, an enable flag and a time type.
 */
using IntegrationHV.Aggregates.Requests.UserInfo;

namespace IntegrationHV.Aggregates.Requests.UserInfo
{
    public interface IValid
    {
        public string beginTime { get; set; }
        public bool enable { get; set; }
        public string endTime { get; set; }
        public string timeType { get; set; }
    }
}
