/*
 * Links visitors to the employee they visit, unlinks them, and lists an employee's visitors, all
 * by PIN. Associating and dissociating use the same request shape, a visited PIN plus a list of
 * visitor PINs, and differ only in the command they send. The lookup maps its Result through
 * VisitantesMap, and every action returns through BaseController.ReturnResult.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Funcionarios.Commands.AssociarVisitantes;
using PeldeTor.Application.Use_Cases.Funcionarios.Commands.DesassociarVisitantes;
using PeldeTor.Application.Use_Cases.Funcionarios.Queries.GetVisitantesByPIN;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.Pessoas;
using PeldeTor.Presentation.Messages.Responses.Visitantes;

namespace PeldeTor.Presentation.Controllers
{
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class FuncionariosController: BaseController
    {
        [HttpPost]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> AssociarVisitantes([FromBody]AssociarVisitantesRequest request, ISender sender)
        {
            
            // Both PIN fields are copied unchanged, and no check for unknown or repeated PINs is
            // made in this action.
            var result = await sender.Send(new AssociarVisitantesCommand()
            {
                PINVisitado = request.PINVisitado,
                PINsVisitantes = request.PINsVisitantes
            });

            return ReturnResult(result);
        }

        [HttpPost]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> DesassociarVisitantes([FromBody] DesassociarVisitantesRequest request, ISender sender)
        {

            // Mirrors AssociarVisitantes field for field, but sends the dissociation command.
            var result = await sender.Send(new DesassociarVisitantesCommand()
            {
                PINVisitado = request.PINVisitado,
                PINsVisitantes = request.PINsVisitantes
            });

            return ReturnResult(result);
        }

        /// <summary>
        /// The route templates combine, so GET Funcionarios/GetVisitantes/1234 binds "1234" to PIN.
        /// </summary>
        [HttpGet("{PIN}")]
        [ProducesResponseType(typeof(Result<VisitanteModel>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<VisitanteModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<VisitanteModel>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> GetVisitantes(string PIN, ISender sender)
        {

            var result = await sender.Send(new GetVisitantesByPINQuery()
            {
                PIN = PIN
            });

            // The domain Result is converted to the VisitanteModel response shape before it is
            // returned.
            return ReturnResult(VisitantesMap.ToModel(result));
        }
    }
}
