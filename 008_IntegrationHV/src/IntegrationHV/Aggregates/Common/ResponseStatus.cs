namespace IntegrationHV.Aggregates.Common
{
    /// <summary>
    /// Status fields of a device reply, base of the replies that carry more.
    /// </summary>
    public class ResponseStatus : IResponseStatus
    {
        public string requestURL { get; set; }
        public int statusCode { get; set; }
        public string statusString { get; set; }
        public string subStatusCode { get; set; }
        public int errorCode { get; set; }
        public string errorMsg { get; set; }
        public int tryTimes { get; set; }
        public string Identificador { get; set; }
    }
}
