/*
 * Handles CriarDepartamentoCommand through the generic CreateHandler base, which receives only the
 * departamentos repository and no error. When the base result reports Sucesso, the handler appends
 * one operation-log entry under FuncoesEnum.Departamentos. Unsuccessful results are returned
 * without logging.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.DomainMessages.LogOperacao.Departamentos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Departamentos.Commands.CriarDepartamentos
{
    internal class CriarDepartamentoCommandHandler : CreateHandler<Departamento, CriarDepartamentoCommand, IDepartamentosRepository>
	{
        public CriarDepartamentoCommandHandler(IDepartamentosRepository departamentosRepository) : 
            base(departamentosRepository)
        {
        }

        public override async Task<Result<Departamento>> Handle(CriarDepartamentoCommand request, CancellationToken cancellationToken)
        {
            var result = await base.Handle( request, cancellationToken );
			if (result.Sucesso)
			{
				// The entry records only the description and ind_Ativo taken from result.Dados,
				// with no id_Departamento, unlike the update handler's log.
				_repository.AddLogsOperacao(new List<string> { DepartamentosLogOperacao.DepartamentoCriado( result.Dados.dsc_Departamento, result.Dados.ind_Ativo) }, FuncoesEnum.Departamentos);
			}
			return result;
		}
    }
}
