/*
 * Request record carrying only the ID of the custom field to be deleted.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.CamposCustomizaveis.Commands.DeletarCampoCustomizavel;
public record DeletarCampoCustomizavelCommand : ICommand
{
    public int ID { get; set; }
}
