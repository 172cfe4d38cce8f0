/*
 * Lets a visitor, identified by PIN, be linked to or unlinked from a set of visited people, and
 * lists who a PIN is visiting. Each action forwards its inputs as a MediatR command or query
 * through the ISender injected per call and returns the outcome via ReturnResult from
 * BaseController. Association and dissociation are both POST and take the same pair of fields: the
 * visitor PIN and a collection of visited PINs.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Domain.Shared;
using PeldeTor.Application.Use_Cases.Visitantes.Commands.AssociarVisitados;
using PeldeTor.Application.Use_Cases.Visitantes.Commands.DesassociarVisitados;
using PeldeTor.Presentation.Messages.Requests.Visitantes;
using PeldeTor.Application.Use_Cases.Visitantes.Queries.GetVisitadosByPIN;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Responses.Funcionarios;

namespace PeldeTor.Presentation.Controllers;

[ApiController]
[Route("[Controller]/[Action]")]
public class VisitantesController : BaseController
{
    [HttpPost]
    [ProducesResponseType(typeof(Result), 200)]
    [ProducesResponseType(typeof(Result), 400)]
    [ProducesResponseType(typeof(Result), 401)]
    public async Task<IActionResult> AssociarVisitados(
        [FromBody] AssociarVisitadosRequest request,
        [FromServices] ISender sender)
    {
        // Both PIN fields are copied unchanged; validating them and checking they exist is left to
        // the handler.
        var result = await sender.Send(new AssociarVisitadosCommand
        {
            PINVisitante = request.PINVisitante,
            PINsVisitados = request.PINsVisitados
        });

        // The plain Result is returned unconverted, because no payload is mapped.
        return ReturnResult(result);
    }

    [HttpPost]
    [ProducesResponseType(typeof(Result), 200)]
    [ProducesResponseType(typeof(Result), 400)]
    [ProducesResponseType(typeof(Result), 401)]
    public async Task<IActionResult> DesassociarVisitados(
        [FromBody] DesassociarVisitadosRequest request,
        [FromServices] ISender sender)
    {
        // Mirrors AssociarVisitados with the same fields, but sends the removal command instead.
        var result = await sender.Send(new DesassociarVisitadosCommand
        {
            PINVisitante = request.PINVisitante,
            PINsVisitados = request.PINsVisitados
        });

        return ReturnResult(result);
    }

    /// <summary>
    /// The route becomes Visitantes/GetVisitados/{PIN}, with the PIN bound from the path.
    /// </summary>
    [HttpGet("{PIN}")]
    [ProducesResponseType(typeof(Result<FuncionarioModel>), 200)]
    [ProducesResponseType(typeof(Result<FuncionarioModel>), 400)]
    [ProducesResponseType(typeof(Result<FuncionarioModel>), 401)]
    public async Task<IActionResult> GetVisitados(
        string PIN,
        [FromServices] ISender sender)
    {
        var result = await sender.Send(new GetVisitadosByPINQuery
        {
            PIN = PIN
        });

        // Only this query result goes through ToModel before it is returned.
        return ReturnResult(result.ToModel());
    }
}
