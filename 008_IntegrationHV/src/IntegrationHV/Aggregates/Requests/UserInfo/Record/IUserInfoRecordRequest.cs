/*
 * Contract taken by IIntegration.UserInfoRecord and PessoaData.UserInfo, holding a concrete
 * UserInfo.
 */
namespace IntegrationHV.Aggregates.Requests.UserInfo.Record
{
    public interface IUserInfoRecordRequest
    {
        public UserInfo UserInfo { get; set; }
    }
}
