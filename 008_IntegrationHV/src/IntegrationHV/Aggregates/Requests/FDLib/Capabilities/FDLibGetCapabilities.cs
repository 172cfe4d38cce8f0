/*
 * Result of a face library capabilities query. It extends ResponseStatus with numeric limits for
 * names, custom info, records, models and generation, a supportFDFunction string, a faceLibType
 * string, and yes-or-no support flags.
 */
using IntegrationHV.Aggregates.Common;
using Newtonsoft.Json;

namespace IntegrationHV.Aggregates.Requests.FDLib.Capabilities
{
    /// <summary>
    /// Internal, so only code in this assembly can create or read these capabilities.
    /// </summary>
    internal class FDLibGetCapabilities : ResponseStatus
    {
        /// <summary>
        /// The int limits start at 0 if never set, so a 0 can mean either an unset value or a real
        /// limit of zero.
        /// </summary>
        public int FDNnameMaxLen { get; set; }
        public int customInfoMaxLen { get; set; }
        public int FDMaxNum { get; set; }
        public int FDRecordDataMaxNum { get; set; }
        public string supportFDFunction { get; set; }
        public bool isSupportWearMask { get; set; }
        public string faceLibType { get; set; }
        public int modelMaxNum { get; set; }
        public bool isSuportFDSearch { get; set; }
        public bool isSupportFDSearchDataPackage { get; set; }
        public bool isSuportFSsearchByPic { get; set; }
        public bool isSuportFSsearchByPicGenerate { get; set; }
        public bool isSuportFDSearchDuplicate { get; set; }
        public bool isSuportFDSearchDuplicateGenerate { get; set; }
        public bool isSuportFCSearch { get; set; }
        public bool isSupportFCSearchDataPackage { get; set; }
        public bool isSupportFDExecuteControl { get; set; }
        public int generateMaxNum { get; set; }
        public bool isSupportModelData { get; set; }
    }
}
