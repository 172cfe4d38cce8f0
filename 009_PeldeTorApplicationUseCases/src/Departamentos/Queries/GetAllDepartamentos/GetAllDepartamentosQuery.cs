/*
 * Query with no fields that asks for every department, answered with a Result wrapping a list of
 * Departamento.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Departamentos.Queries.GetAllDepartamentos
{
	public class GetAllDepartamentosQuery : IRequest<Result<List<Departamento>>>, IQuery<List<Departamento>>
	{
	}
}
