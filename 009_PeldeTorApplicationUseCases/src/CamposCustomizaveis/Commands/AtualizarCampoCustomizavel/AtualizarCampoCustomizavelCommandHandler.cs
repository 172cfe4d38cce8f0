/*
 * Handles custom-field updates, with all the work inherited from UpdateHandler. This class only
 * passes the configurations repository and the CampoNaoEncontrado error to the base. Any change to
 * how updates are applied belongs in UpdateHandler.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.CamposCustomizaveis;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.CamposCustomizaveis.Commands.AtualizarCampoCustomizavel;

internal class AtualizarCampoCustomizavelCommandHandler : UpdateHandler<Configuracao,
                                                                   AtualizarCampoCustomizavelCommand,
                                                                   IConfiguracoesRepository>
{
    public AtualizarCampoCustomizavelCommandHandler(IConfiguracoesRepository repository) : base(repository, CamposCustomizaveisErrors.CampoNaoEncontrado) { }
}
