/*
 * Carries a request to create a run of cards of one type, starting from a given card number, with
 * a count and an optional expiry, and turns it into entities. It also carries an optional
 * notification slot to publish once the command succeeds.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Models.Cartoes;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Cartoes.Commands.CriarCartoes
{
    public record CriarCartoesCommand : ICommandMultiple<List<Cartao>>, IRequest<Result<List<Cartao>>>, IPublishEvent
    {
        public string cartaoInicial { get; set; }
        public int quantidade { get; set; }
        public string? validade { get; set; }
        public TipoCartaoEnum tipo { get; set; }
        public INotification? Event { get; set; }

        /// <summary>
        /// Each card type uses its own entity's CreateRange with the same three inputs, and the
        /// results are cast to IBaseEntity. Any tipo not listed yields null, not an empty list.
        /// </summary>
        public List<IBaseEntity> ToEntities() => tipo switch
        {
            TipoCartaoEnum.Permanente => CartaoPermanente.CreateRange(cartaoInicial, quantidade, validade)
                .Cast<IBaseEntity>().ToList(),
            TipoCartaoEnum.Provisorio => CartaoProvisorio.CreateRange(cartaoInicial, quantidade, validade)
                .Cast<IBaseEntity>().ToList(),
            TipoCartaoEnum.Visitante => CartaoVisitante.CreateRange(cartaoInicial, quantidade, validade)
                .Cast<IBaseEntity>().ToList(),
            TipoCartaoEnum.Veiculo => CartaoVeiculo.CreateRange(cartaoInicial, quantidade, validade)
                .Cast<IBaseEntity>().ToList(),
            _ => null
        };
    }
}
