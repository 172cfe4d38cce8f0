/*
 * Internal description of one face library: its FDID, faceLibType and name.
 */
using Newtonsoft.Json;


namespace IntegrationHV.Aggregates.Requests.FDLib
{
    internal class FDLibData
    {
        public string FDID { get; set; }
        public string faceLibType { get; set; }
        public string name { get; set; }
    }
}
