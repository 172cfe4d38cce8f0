/*
 * Query for one department by its ID, answered with a Result wrapping a Departamento.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Departamentos.Queries.GetDepartamentoByID
{
	public record GetDepartamentoByIDQuery : IRequest<Result<Departamento>>, IQuery<Departamento>
	{
		public int ID { get; set; }
	}
}
