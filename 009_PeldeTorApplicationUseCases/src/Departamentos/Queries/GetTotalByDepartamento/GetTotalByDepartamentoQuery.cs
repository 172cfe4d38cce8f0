/*
 * Query for the total number of people in the department with the given ID, returned as an object.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Departamentos.Queries.GetTotalByDepartamento
{
	public record GetTotalByDepartamentoQuery : IRequest<Result<object>>, IQuery<object>
	{
		public int ID { get; set; }
	}
}
