/*
 * Contract taken by IIntegration.CargaMassa; pessoas is declared nullable here, so implementations
 * may leave it null.
 */
using IntegrationHV.Aggregates.Requests.CardInfo.Record;
using IntegrationHV.Aggregates.Requests.FDLib.Record;
using IntegrationHV.Aggregates.Requests.UserInfo.Record;
using System.Collections.Generic;

namespace IntegrationHV.Aggregates.Requests.CargaMassa
{
    public interface ICargaMassaRequest
    {
        public IList<PessoaData>? pessoas { get; set; }
       
    }
  
}
