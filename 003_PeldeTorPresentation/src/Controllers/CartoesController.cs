/*
 * Exposes card operations: batch creation, batch deletion, filtered listing, update, and
 * BaixarCartao. Each action copies request, route or query values into a MediatR command or query
 * and sends it. The reply, either mapped with ToModel or as returned, goes to
 * BaseController.ReturnResult, which picks the HTTP status from its StatusCode. Deletion and
 * BaixarCartao use POST and carry identifiers in the body, while update takes its id from the
 * route.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Cartoes.Commands.AtualizarCartao;
using PeldeTor.Application.Use_Cases.Cartoes.Commands.BaixarCartao;
using PeldeTor.Application.Use_Cases.Cartoes.Commands.CriarCartoes;
using PeldeTor.Application.Use_Cases.Cartoes.Commands.DeletarCartoes;
using PeldeTor.Application.Use_Cases.Cartoes.Queries.FiltrarCartoes;
using PeldeTor.Domain.Enums;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.Cartoes;

namespace PeldeTor.Presentation.Controllers
{
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class CartoesController : BaseController
    {
        
        [HttpPost]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.Cartoes.CartaoModel>), 200)]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.Cartoes.CartaoModel>), 400)]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.Cartoes.CartaoModel>), 401)]
        public async Task<IActionResult> CriarCartoes([FromBody] CriarCartoesRequest request, ISender sender)
        {
            // Only the starting card, quantity, type and expiry are sent. How these expand into
            // individual cards is left to the handler.
            var response = await sender.Send(new CriarCartoesCommand
            {
                cartaoInicial = request.cartaoInicial,
                quantidade = request.quantidade,
                tipo = request.tipo,
                validade = request.validade
            });

            return ReturnResult(response.ToModel());
        }
        
        
        [HttpPost]
        [ProducesResponseType(typeof(Domain.Shared.Result), 200)]
        [ProducesResponseType(typeof(Domain.Shared.Result), 400)]
        [ProducesResponseType(typeof(Domain.Shared.Result), 401)]
        [ProducesResponseType(typeof(Domain.Shared.Result), 404)]
        public async Task<IActionResult> DeletarCartoes([FromBody] DeletarCartoesRequest request, ISender sender)
        {
            // The whole ID list from the body is sent in a single command.
            var response = await sender.Send(new DeletarCartoesCommand
            {
                IDs = request.IDs
            });

            return ReturnResult(response);
        }
        
        
        [HttpGet]
        [ProducesResponseType(typeof(Domain.Shared.Result<List<Messages.Responses.Cartoes.CartaoModel>>), 200)]
        [ProducesResponseType(typeof(Domain.Shared.Result<List<Messages.Responses.Cartoes.CartaoModel>>), 400)]
        [ProducesResponseType(typeof(Domain.Shared.Result<List<Messages.Responses.Cartoes.CartaoModel>>), 401)]
        public async Task<IActionResult> FiltrarCartoes(
            [FromQuery] TipoCartaoEnum? tipo, 
            [FromQuery] int start, 
            [FromQuery] int limit, 
            [FromQuery] short? ativo, 
            ISender sender)
        {
            // Besides the typed fields, the query's constructor receives a text built from the
            // filters. A null tipo renders as 0, which is the same text an enum member with value
            // 0 gives, and a null ativo renders as nothing. For example, tipo absent, start 0,
            // limit 20 and ativo 1 give "Tipo=0-Start=0-Limit=20-Ativo=1"; with ativo absent the
            // text ends "Ativo=". start and limit are plain ints, so a missing query value binds
            // as 0.
            var response = await sender.Send(new FiltrarCartoesQuery($"Tipo={(tipo.HasValue ? (int)tipo.Value : 0)}-Start={start}-Limit={limit}-Ativo={ativo}")
            {
                tipo = tipo,
                start = start,
                limit = limit,
                ativo = ativo
            });

            return ReturnResult(response.ToModel());
        }
        
        
        [HttpPut("{id}")]
        [ProducesResponseType(typeof(Domain.Shared.Result), 200)]
        [ProducesResponseType(typeof(Domain.Shared.Result), 400)]
        [ProducesResponseType(typeof(Domain.Shared.Result), 401)]
        [ProducesResponseType(typeof(Domain.Shared.Result), 404)]
        public async Task<IActionResult> AtualizarCartao(int id, [FromBody] AtualizarCartaoRequest request, ISender sender)
        {
            // ID comes from the route segment, and the remaining card fields come from the body.
            var response = await sender.Send(new AtualizarCartaoCommand
            {
                ID = id,
                Ativo = request.Ativo,
                Externo = request.Externo,
                Interno = request.Interno,
                PIN = request.PIN,
                TipoCartao = request.TipoCartao,
                Validade = request.Validade
            });
            
            return ReturnResult(response.ToModel());
        }

        [HttpPost]
        [ProducesResponseType(typeof(Domain.Shared.Result<List<Messages.Responses.Cartoes.CartaoModel>>), 200)]
        [ProducesResponseType(typeof(Domain.Shared.Result<List<Messages.Responses.Cartoes.CartaoModel>>), 400)]
        [ProducesResponseType(typeof(Domain.Shared.Result<List<Messages.Responses.Cartoes.CartaoModel>>), 401)]
        public async Task<IActionResult> BaixarCartao([FromBody] BaixarCartaoRequest request, ISender sender)
        {
            // Unlike AtualizarCartao, this action reads the card ID from the body and passes the
            // reply to ReturnResult without ToModel mapping.
            var response = await sender.Send(new BaixarCartaoCommand
            {
                ID = request.ID,
                HabilitarPermanente = request.HabilitarPermanente
            });

            return ReturnResult(response);
        }
    }
}
