/*
 * Internal create result that adds an FDID string to ResponseStatus.
 */
using IntegrationHV.Aggregates.Common;
using Newtonsoft.Json;

namespace IntegrationHV.Aggregates.Requests.FDLib.Record
{
    internal class FDLibCreateResponse : ResponseStatus
    {
        public string FDID { get; set; }
    }
}
