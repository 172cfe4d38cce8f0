/*
 * Creates a custom field by inheriting CreateHandler and passing in only the configurations
 * repository. Unlike the update and delete handlers, it gives no not-found error.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.CamposCustomizaveis;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.CamposCustomizaveis.Commands.CriarCampoCustomizavel;

internal class CriarCampoCustomizavelCommandHandler : CreateHandler<Configuracao, CriarCampoCustomizavelCommand, IConfiguracoesRepository>
{
    public CriarCampoCustomizavelCommandHandler(IConfiguracoesRepository repository) : base(repository) { }
}
