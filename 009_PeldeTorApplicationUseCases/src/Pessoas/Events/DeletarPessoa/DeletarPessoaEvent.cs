/*
 * MediatR notification for a deleted person, carrying the person to remove from facial and the
 * card types unlinked.
 */
using MediatR;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Application.Use_Cases.Pessoas.Events.DeletarPessoa
{
    public record DeletarPessoaEvent : INotification
    {
        public Pessoa? PessoaDeletarDoFacial;

        public List<int> TiposCartoesDesassociados;
    }
}
