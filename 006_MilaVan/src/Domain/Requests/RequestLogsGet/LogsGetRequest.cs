/*
 * Time window for RequestLogsGet, as two strings; nothing here parses them or checks that
 * StartTime precedes EndTime.
 */
namespace MilaVan.Domain.Requests.RequestLogsGet;

public interface ILogsGetRequest
{
    string StartTime { get; set; }
    string EndTime { get; set; }
}

public class LogsGetRequest : ILogsGetRequest
{
    public string StartTime { get; set; }
    public string EndTime { get; set; }
}
