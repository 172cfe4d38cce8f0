/*
 * Internal body for creating a face library: type, name and custom info, none with defaults.
 */
using IntegrationHV.Aggregates.Common;
using Newtonsoft.Json;


namespace IntegrationHV.Aggregates.Requests.FDLib.Record
{
    internal class FDLibCreate
    {
        public string faceLibType { get; set; }
        public string name { get; set; }
        public string customInfo { get; set; }
    }
}
