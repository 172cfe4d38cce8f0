/*
 * Carries the data to update a company: its ID, description, active flag and optional note.
 * ToEntity turns these into an Empresa.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Empresas.Commands.AtualizarEmpresa
{
	public record AtualizarEmpresaCommand : IRequest<Result<Empresa>>, ICommand<Empresa>
	{
		public int ID { get; set; }
		public string dsc_Empresa { get; set; } = null!;
		public short ind_Ativo { get; set; }
		public string? dsc_Observacao { get; set; }

		public IBaseEntity ToEntity()
		{
			// The ID is not passed to Empresa.Create. Only the description, active flag and note
			// are.
			return Empresa.Create(this.dsc_Empresa, this.ind_Ativo, this.dsc_Observacao);
		}
	}
}
