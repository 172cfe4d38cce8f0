/*
 * MediatR notification carrying the card type ids assigned to a newly created person.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.Pessoas.Events.CriarPessoa
{
    public record CriarPessoaEvent: INotification
    {
        public List<int> tiposDeCartoesAtribuidos;
    }
}
