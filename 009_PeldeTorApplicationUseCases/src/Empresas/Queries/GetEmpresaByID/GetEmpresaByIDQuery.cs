/*
 * Request record that carries only the ID of the Empresa to look up, typed to return an Empresa.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Empresas.Queries.GetEmpresaByID;

public record GetEmpresaByIDQuery : IQuery<Empresa>
{
    public int ID { get; set; }
}
