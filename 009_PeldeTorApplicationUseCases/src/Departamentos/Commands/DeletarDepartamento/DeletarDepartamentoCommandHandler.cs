/*
 * Deletes a department through the shared DeleteHandler, first moving its people to
 * ID_NovoDepartamento. It writes an operation log entry only when the delete succeeds.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.DomainMessages.LogOperacao.Departamentos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Departamentos.Commands.DeletarDepartamento
{
	internal class DeletarDepartamentoCommandHandler : DeleteHandler<Departamento, DeletarDepartamentoCommand, IDepartamentosRepository>
	{
		private readonly IPessoasRepository _pessoasRepository;

		public DeletarDepartamentoCommandHandler(IDepartamentosRepository departamentosRepository, IPessoasRepository pessoasRepository) : base(departamentosRepository, DepartamentosErrors.DepartamentoNaoEncontrado)
		{
			_pessoasRepository = pessoasRepository;
		}

		public override async Task<Result> Handle(DeletarDepartamentoCommand request, CancellationToken cancellationToken)
		{
			// The move runs and is awaited before the base delete, and its outcome is not checked.
			// It therefore happens whatever the delete then returns. ID_NovoDepartamento may be
			// null.
			await _pessoasRepository.MudarPessoasDepartamentoAsync(request.ID, request.ID_NovoDepartamento);

			Result result = await base.Handle(request, cancellationToken);

			// A failed result returns unlogged. On success, one DepartamentoDeletado message with
			// the request's ID is logged under the Departamentos function.
			if (result.Sucesso)
				this._repository.AddLogsOperacao(new List<string> { DepartamentosLogOperacao.DepartamentoDeletado(request.ID) }, FuncoesEnum.Departamentos);

			return result;
		}
	}
}
