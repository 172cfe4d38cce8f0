/*
 * Department create payload; Ativo is non-nullable, so an omitted value binds as 0.
 */
namespace PeldeTor.Presentation.Messages.Requests.Departamentos
{
    public class CriarDepartamentoRequest
    {
        public string Descricao { get; set; }
        public short Ativo { get; set; }
    }
}
