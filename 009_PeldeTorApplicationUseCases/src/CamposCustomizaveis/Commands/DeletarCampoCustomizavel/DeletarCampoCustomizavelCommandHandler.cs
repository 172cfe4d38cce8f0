/*
 * Deletes a custom field through DeleteHandler. It passes the configurations repository and the
 * CampoNaoEncontrado error to the base, so all delete logic stays in the shared handler.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.CamposCustomizaveis;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.CamposCustomizaveis.Commands.DeletarCampoCustomizavel;

internal class DeletarCampoCustomizavelCommandHandler : DeleteHandler<Configuracao, DeletarCampoCustomizavelCommand, IConfiguracoesRepository>
{
    public DeletarCampoCustomizavelCommandHandler(IConfiguracoesRepository repository) : base(repository, CamposCustomizaveisErrors.CampoNaoEncontrado) { }
}
