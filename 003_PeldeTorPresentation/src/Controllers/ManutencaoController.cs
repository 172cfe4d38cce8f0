/*
 * Takes a query string from the request body, passes it unchanged to the ExeQuery MediatR request,
 * and returns the handler's list of objects wrapped in a Result through
 * BaseController.ReturnResult.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Manutencao.Queries.ExeQuery;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Requests.Manutencao;

namespace PeldeTor.Presentation.Controllers
{
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class ManutencaoController: BaseController
    {
        [HttpPost]
        [ProducesResponseType(typeof(Result<List<object>>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<List<object>>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<List<object>>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> ExeQuery([FromBody]ExeQueryRequest request, ISender sender)
        {
            // request.Query is copied as-is into the lower-case query property, with no change or
            // check here.
            var result = await sender.Send(new ExeQuery()
            {
                query = request.Query
            });

            return ReturnResult(result);
        }
    }
}
