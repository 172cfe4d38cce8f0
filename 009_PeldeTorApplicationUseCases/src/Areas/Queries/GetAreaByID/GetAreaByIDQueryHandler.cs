/*
 * Fetches one area through the shared GetByID base handler, which receives the AreaNaoEncontrada
 * error. On success it logs the read under AREAS, including the area's id_Area and dsc_Area.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using FluentValidation;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Areas.Queries.GetAreaByID
{
    internal class GetAreaByIDQueryHandler : GetByIDHandler<Area, GetAreaByIDQuery, IAreasRepository>
    {
        public GetAreaByIDQueryHandler(IAreasRepository areasRepository) : base(areasRepository, PeldeTor.Domain.DomainErrors.Errors.Areas.AreasErrors.AreaNaoEncontrada)
        {
        }


        public override async Task<Result<Area>> Handle(GetAreaByIDQuery request, CancellationToken cancellationToken)
        {
            var response = await base.Handle(request, cancellationToken);

            if (response.Sucesso)
            {
                // response.Dados is read only inside the success branch, so a not-found result
                // never touches it.
                _repository.AddLogsOperacao(new List<string>() { PeldeTor.Domain.DomainMessages.LogOperacao.Areas.AreasLogOperacao.GetByIDFeito(response.Dados.id_Area, response.Dados.dsc_Area) }, FuncoesEnum.AREAS);
            }

            return response;
        }
    }
}
