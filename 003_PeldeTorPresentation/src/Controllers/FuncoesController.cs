/*
 * Offers one read-only endpoint that lists all Funcoes. It sends a query with no parameters, maps
 * the Result to FuncaoModel items through FuncoesMap, and returns it with
 * BaseController.ReturnResult.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Funcoes.Queries.GetAllFuncoes;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Responses.Funções;

namespace PeldeTor.Presentation.Controllers
{
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class FuncoesController: BaseController
    {
        [HttpGet]
        [ProducesResponseType(typeof(Result<List<FuncaoModel>>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<List<FuncaoModel>>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<List<FuncaoModel>>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<List<FuncaoModel>>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> GetAll(ISender sender)
        {
            // The empty initializer leaves the query with default values, so it carries no filter.
            var result = await sender.Send(new GetAllFuncoesQuery()
            {
            });

            return ReturnResult(FuncoesMap.ToModel(result));
        }
    }
}
