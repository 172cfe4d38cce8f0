/*
 * Builds the general dashboard summary by counting rows in nine repositories, one per kind of
 * registered record. The counts are packed into a single EstatisticasGerais object and returned as
 * a successful result with status 200. The query has no inputs, so every call counts everything.
 * Its validator checks read permission on manual registration and, unlike the other statistics
 * queries here, sets no custom message.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PeldeTor.Domain.Entities;
using MediatR;
using PeldeTor.Domain.Models.Relatorios;
using PeldeTor.Domain.Interfaces.Repositories;
using FluentValidation;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Shared;
using PeldeTor.Application.Abstractions;

namespace PeldeTor.Application.Use_Cases.Relatorios.Queries.GetEstatisticasGerais
{
    /// <summary>
    /// Has no filters; each request yields totals over all records.
    /// </summary>
    public record GetEstatisticasGeraisQuery : IQuery<EstatisticasGerais>
    {

    }
    /// <summary>
    /// Each injected repository supplies exactly one count. Adding a figure to EstatisticasGerais
    /// means injecting its repository here and setting the matching property in Handle.
    /// </summary>
    class GetEstatisticasGeraisQueryHandler : BaseHandler<EstatisticasGerais>, IQueryHandler<GetEstatisticasGeraisQuery, EstatisticasGerais>
    {
        private readonly IPessoasRepository _pessoasRepository;
        private readonly IVisitantesRepository _visitantesRepository;
        private readonly ICartoesRepository _cartoesRepository;
        private readonly IEquipamentoFacialRepository _equipamentoFacialRepository;
        private readonly IEmpresasRepository _empresasRepository;
        private readonly IDepartamentosRepository _departamentosRepository;
        private readonly ICategoriasRepository _categoriasRepository;
        private readonly IFeriadosRepository _feriadosRepository;
        private readonly IAreasRepository _areasRepository;
        public GetEstatisticasGeraisQueryHandler(IPessoasRepository pessoasRepository, IVisitantesRepository visitantesRepository, ICartoesRepository cartoesRepository, IEquipamentoFacialRepository equipamentoFacialRepository, IEmpresasRepository empresasRepository, IDepartamentosRepository departamentosRepository, ICategoriasRepository categoriasRepository, IFeriadosRepository feriadosRepository, IAreasRepository areasRepository)
        {
            _pessoasRepository = pessoasRepository;
            _visitantesRepository = visitantesRepository;
            _cartoesRepository = cartoesRepository;
            _equipamentoFacialRepository = equipamentoFacialRepository;
            _empresasRepository = empresasRepository;
            _departamentosRepository = departamentosRepository;
            _categoriasRepository = categoriasRepository;
            _feriadosRepository = feriadosRepository;
            _areasRepository = areasRepository;
        }

        public async Task<Result<EstatisticasGerais>> Handle(GetEstatisticasGeraisQuery request, CancellationToken cancellationToken)
        {
            // The nine counts are awaited one at a time in the listed order, each finishing before
            // the next starts, so response time is roughly their sum. If any count throws, the
            // remaining counts are skipped and no result is returned.
            Result.Dados = new EstatisticasGerais
            {
                pessoas = await _pessoasRepository.CountAsync(),
                visitantes = await _visitantesRepository.CountAsync(),
                cartoes = await _cartoesRepository.CountAsync(),
                faciais = await _equipamentoFacialRepository.CountAsync(),
                empresas = await _empresasRepository.CountAsync(),
                departamentos = await _departamentosRepository.CountAsync(),
                categorias = await _categoriasRepository.CountAsync(),
                feriados = await _feriadosRepository.CountAsync(),
                areas = await _areasRepository.CountAsync(),
            };
            // Success is set unconditionally once all counts finish. There is no failure branch,
            // so errors surface only as exceptions.
            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
    public class GetEstatisticasGeraisQueryValidator : AbstractValidator<GetEstatisticasGeraisQuery>
    {
        public GetEstatisticasGeraisQueryValidator(IOperadoresRepository operadoresRepository)
        {
            // Permission is checked against CadastroManual, not Dashboard. With no WithMessage
            // call, a failure carries FluentValidation's default predicate message.
            RuleFor(q => q).MustAsync(async (query, _) => await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.CadastroManual));
        }
    }
}
