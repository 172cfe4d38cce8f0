/*
 * Notification holding the changed card type IDs and an optional Pessoa, both nullable fields.
 */
using MediatR;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Application.Use_Cases.Pessoas.Events.AtualizarPessoa
{
    public record AtualizarPessoaEvent : INotification
    {
        public List<int>? TiposDeCartoesModificados;
        public Pessoa? PessoaDeletarDoFacial;
    }
}
