/*
 * Exposes endpoints to create, delete and list holidays, turning HTTP payloads into MediatR
 * commands and queries. Create and GetAll convert between request or response models and domain
 * types through FeriadosMap, while Delete passes its ID list straight through. Every action
 * returns its Result through BaseController.ReturnResult; the ProducesResponseType attributes list
 * 200, 400, 401 and 404 as the possible statuses.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Feriados.Commands.CriarFeriados;
using PeldeTor.Application.Use_Cases.Feriados.Commands.DeletarFeriados;
using PeldeTor.Application.Use_Cases.Feriados.Queries.GetAllFeriados;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.Feriados;
using PeldeTor.Presentation.Messages.Responses.Feriados;

namespace PeldeTor.Presentation.Controllers
{
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class FeriadosController : BaseController
    {
        [HttpPost]
        [ProducesResponseType(typeof(Result<List<FeriadoModel>>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<List<FeriadoModel>>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<List<FeriadoModel>>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> Create([FromBody]List<CriarFeriadosRequest> request, ISender sender)
        {            
            // The whole request list is mapped to domain holidays at once and sent as a single
            // command. The returned Result is mapped back to FeriadoModel items before
            // ReturnResult.
            var result = await sender.Send(new CriarFeriadosCommand()
            {
                feriados = FeriadosMap.ToDomain(request)
            });

            return ReturnResult(FeriadosMap.ToModel(result));
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> Delete([FromBody]DeletarFeriadosRequest request, ISender sender)
        {
            // Only the ID list reaches the command, and no check on it is made here.
            var result = await sender.Send(new DeletarFeriadosCommand()
            {
                IDs = request.IDs
            });

            return ReturnResult(result);
        }

        [HttpGet]
        [ProducesResponseType(typeof(Result<List<FeriadoModel>>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<List<FeriadoModel>>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<List<FeriadoModel>>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<List<FeriadoModel>>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> GetAll(ISender sender)
        {
            // The empty initializer leaves every query property at its default, so no filter is
            // applied here.
            var result = await sender.Send(new GetAllFeriadosQuery()
            {
                
            });

            return ReturnResult(FeriadosMap.ToModel(result));
        }
    }
}
