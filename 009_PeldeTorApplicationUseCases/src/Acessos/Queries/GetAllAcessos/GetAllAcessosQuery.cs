/*
 * Parameterless query whose answer is a list of Acesso entities; it carries no filter or paging
 * values.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Acessos.Queries.GetAllAcessos;

public record GetAllAcessosQuery : IQuery<List<Acesso>>;
