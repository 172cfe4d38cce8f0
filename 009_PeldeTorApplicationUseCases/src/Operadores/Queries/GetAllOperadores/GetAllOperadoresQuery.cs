/*
 * Parameterless query for the operator list; its result data is a List<Operador>.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Operadores.Queries.GetAllOperadores;

public record GetAllOperadoresQuery : IQuery<List<Operador>>
{

}
