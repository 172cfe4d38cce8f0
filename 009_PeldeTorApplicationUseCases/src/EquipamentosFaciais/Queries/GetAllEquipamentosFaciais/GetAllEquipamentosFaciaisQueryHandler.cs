/*
 * Answers the get-all facial equipment query by relying entirely on the generic GetAllHandler. It
 * supplies only the facial equipment repository and one error value.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Queries.GetAllEquipamentosFaciais
{
    internal class GetAllEquipamentosFaciaisQueryHandler : GetAllHandler<EquipamentoFacial, GetAllEquipamentosFaciaisQuery, IEquipamentoFacialRepository>
    {
        /// <summary>
        /// FacialErrors.NenhumFacialCadastrado is handed to the base handler as the error it
        /// reports. When it is used is decided inside GetAllHandler.
        /// </summary>
        public GetAllEquipamentosFaciaisQueryHandler(IEquipamentoFacialRepository repository) : base(repository, FacialErrors.NenhumFacialCadastrado)
        {

        }
    }
}
