/*
 * Parameterless query for the operators currently online; its result data is a list of
 * OperadorOnline entries.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Models.Operadores;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Operadores.Queries.GetOperadoresOnline;

public record GetOperadoresOnlineQuery() : IQuery<List<OperadorOnline>>
{
}
