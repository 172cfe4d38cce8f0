/*
 * Query for one operator, identified by the integer ID property; its result data is a single
 * Operador.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Operadores.Queries.GetOperadorByID;

public record GetOperadorByIDQuery() : IQuery<Operador>
{
    public int ID { get; set; }
}
