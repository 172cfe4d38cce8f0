/*
 * Returns the list of areas through the shared GetAll base handler, which receives the
 * NenhumaAreaCadastrada error. The handler adds an operation log entry under the AREAS function
 * only when the base result reports success, so a failed read leaves no log.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using FluentValidation;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Areas.Queries.GetAllAreas
{
    internal class GetAllAreasQueryHandler : GetAllHandler<Area, GetAllAreasQuery, IAreasRepository>
    {
        public GetAllAreasQueryHandler(IAreasRepository areasRepository) : base(areasRepository, PeldeTor.Domain.DomainErrors.Errors.Areas.AreasErrors.NenhumaAreaCadastrada)
        {
        }


        public override async Task<Result<List<Area>>> Handle(GetAllAreasQuery request, CancellationToken cancellationToken)
        {
            var response = await base.Handle(request, cancellationToken);

            if (response.Sucesso)
            {
                // The log is written through the same repository the base handler read from, and
                // only after the base call has finished.
                _repository.AddLogsOperacao(new List<string>() { PeldeTor.Domain.DomainMessages.LogOperacao.Areas.AreasLogOperacao.GetAllFeito() }, FuncoesEnum.AREAS);
            }

            return response;
        }
    }
}
