/*
 * Lists all custom fields as Configuracao entities: the query record takes no parameters, the
 * handler only wires IConfiguracoesRepository and the NenhumCampoCadastrado error into
 * GetAllHandler, and the validator adds no rules.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;
using FluentValidation;

namespace PeldeTor.Application.Use_Cases.CamposCustomizaveis.Queries.GetAllCamposCustomizaveis;
public record GetAllCamposCustomizaveisQuery : IQuery<List<Configuracao>>;

/// <summary>
/// All handling is inherited from GetAllHandler; the constructor only fixes which repository and
/// error it uses.
/// </summary>
internal class GetAllCamposCustomizaveisQueryHandler : GetAllHandler<Configuracao, GetAllCamposCustomizaveisQuery,
    IConfiguracoesRepository>
{
    public GetAllCamposCustomizaveisQueryHandler(IConfiguracoesRepository repository) : base(repository, Domain.DomainMessages.Errors.CamposCustomizaveis.CamposCustomizaveisErrors.NenhumCampoCadastrado) { }
}

/// <summary>
/// With no rules defined, FluentValidation accepts every instance of this parameterless query.
/// </summary>
public class GetAllCamposCustomizaveisQueryValidator : AbstractValidator<GetAllCamposCustomizaveisQuery>
{
    public GetAllCamposCustomizaveisQueryValidator()
    {
        
    }
}
