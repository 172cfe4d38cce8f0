/*
 * Composes the Portuguese audit-log sentences for face-recognition devices: creating, altering and
 * deleting a device, removing one or all people from a device, and linking or unlinking a device
 * and an area. Device messages identify it by description, the delete and area messages by numeric
 * ID.
 */
namespace PeldeTor.Domain.DomainMessages.LogOperacao.Facial
{
    public static class FacialLogOperacao
    {
        /// <summary>
        /// Here tipo and ativo are non-nullable, so they always print a number, unlike the nullable
        /// flags in the other log classes.
        /// </summary>
        public static string FacialCriado(string descricao, int tipo, string url, short ativo)
        {
            return $"O operador criou o equipamento facial {descricao} com os parâmetros: tipo = {tipo}, url = {url} e ativo = {ativo}.";
        }
        /// <summary>
        /// The update sentence identifies the device only by its description and carries no ID.
        /// </summary>
        public static string FacialAtualizado(string descricao, int tipo, string url, short ativo)
        {
            return $"O operador alterou o equipamento facial {descricao} para os parâmetros: tipo = {tipo}, url = {url} e ativo = {ativo}.";
        }
        public static string FacialDeletado(int ID)
        {
            return $"O operador deletou o equipamento facial com o ID {ID}.";
        }
        public static string DeleteAllPessoasFeito(string equipamento)
        {
            return $"O operador deletou todas as pessoas do equipamento facial {equipamento}.";
        }
        public static string DeletePessoaFeito(string equipamento, string PIN)
        {
            return $"O operador deletou a pessoa com o PIN {PIN} do equipamento facial {equipamento}.";
        }
        /// <summary>
        /// Both area methods take the device and area as integer IDs and differ only in the verb
        /// used.
        /// </summary>
        public static string AssociadoArea(int equipamento, int area)
        {
            return $"O operador associou o equipamento facial com o id {equipamento} a área com o id {area}.";
        }
        public static string DesassociadoArea(int equipamento, int area)
        {
            return $"O operador desassociou o equipamento facial com o id {equipamento} a área com o id {area}.";
        }
    }
}
