/*
 * Internal list-all result that adds an FDLib list to ResponseStatus; the list starts null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IntegrationHV.Aggregates.Requests.FDLib.GetAll
{
    internal class FDLibGetAllResponse : IntegrationHV.Aggregates.Common.ResponseStatus
    {
        public List<FDLibData> FDLib { get; set; }
    }


}
