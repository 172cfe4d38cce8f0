/*
 * Answers GetAllAcessosQuery with the generic GetAllHandler, giving it the Acessos repository and
 * the NenhumAcessoCadastrado error; this class adds no logic of its own, so all reading and error
 * handling follow GetAllHandler.
 */
using FluentValidation;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Acessos.Queries.GetAllAcessos;

internal class GetAllAcessosQueryHandler : GetAllHandler<
    Acesso,
    GetAllAcessosQuery,
    IAcessosRepository>
{
    public GetAllAcessosQueryHandler(IAcessosRepository repository) : base(repository, AcessosErrors.NenhumAcessoCadastrado)
    {
    }
}
