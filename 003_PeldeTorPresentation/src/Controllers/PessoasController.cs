/*
 * Exposes HTTP endpoints for person records that turn each request into a MediatR command or
 * query, send it through the ISender passed into the action, and hand the handler's result to the
 * inherited ReturnResult. Routes come from the controller and action names, so an update is PUT
 * Pessoas/Update/{id} and a search is GET Pessoas/FiltrarPessoas. Create and Update convert the
 * body through PessoasMap and CamposCustomizaveisMap before sending and map the result back to a
 * model, while Delete, EnvioFacial and AceitouTermo return the handler's result unmapped. The
 * controller holds no state between calls.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Pessoas.Commands.AceitouTermo;
using PeldeTor.Application.Use_Cases.Pessoas.Commands.AtualizarPessoa;
using PeldeTor.Application.Use_Cases.Pessoas.Commands.CriarPessoa;
using PeldeTor.Application.Use_Cases.Pessoas.Commands.DeletarPessoa;
using PeldeTor.Application.Use_Cases.Pessoas.Commands.EnvioFacial;
using PeldeTor.Application.Use_Cases.Pessoas.Queries.FiltrarPessoas;
using PeldeTor.Application.Use_Cases.Pessoas.Queries.GetPessoaByID;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.Pessoas;
using PeldeTor.Presentation.Messages.Responses.Pessoas;

namespace PeldeTor.Presentation.Controllers
{
	[ApiController]
	[Route("[Controller]/[Action]")]
	public class PessoasController : BaseController
	{
		[HttpPost()]
		[ProducesResponseType(typeof(Result<PessoaModel>), 201)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 400)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 401)]
		public async Task<IActionResult> Create([FromBody] CriarPessoaRequest request,
				ISender sender)
		{
			// Only the person and the custom fields are converted; the access, area and vehicle
			// lists go into the command as received. Custom fields become null when the body omits
			// them, so the mapper is never called with null.
			var result = await sender.Send(new CriarPessoaCommand
			{
				pessoa = PessoasMap.ToDomain(request),
				acessos = request.Acessos,
				areas = request.Areas,
				veiculos = request.Veiculos,
				camposCustomizaveis = request.CamposCustomizaveis != null ? CamposCustomizaveisMap.ToDomain(request.CamposCustomizaveis) : null
			});

			// Only a 201 result gets a second argument, a path built from the new record's PIN (a
			// PIN of 1050 gives "/Pessoa/1050"). Any other status passes null, so Dados is read
			// only when creation succeeded.
			return ReturnResult(PessoasMap.ToModel(result),
				result.StatusCode == 201 ? $"/Pessoa/{result.Dados.PIN.ToString()}" : null);
		}

		[HttpPut("{id}")]
		[ProducesResponseType(typeof(Result<PessoaModel>), 200)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 400)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 401)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 404)]
		public async Task<IActionResult> Update(string id, [FromBody] AtualizarPessoaRequest request,
				ISender sender)
		{
			var result = await sender.Send(new AtualizarPessoaCommand
			{
				ID = id,
				pessoa = PessoasMap.ToDomain(request, id),
				acessos = request.Acessos,
				areas = request.Areas,
				veiculos = request.Veiculos,
				camposCustomizaveis = request.CamposCustomizaveis != null ? CamposCustomizaveisMap.ToDomain(request.CamposCustomizaveis) : null
			});

			return ReturnResult(PessoasMap.ToModel(result));
		}

		[HttpDelete("{id}")]
		[ProducesResponseType(204)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 400)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 401)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 404)]
		public async Task<IActionResult> Delete(string id, ISender sender)
		{
			var result = await sender.Send(new DeletarPessoaCommand
			{
				ID = id
			});

			// The delete result is returned without model mapping.
			return ReturnResult(result);
		}

		[HttpGet("{id}")]
		[ProducesResponseType(typeof(Result<PessoaModel>), 200)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 400)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 401)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 404)]
		public async Task<IActionResult> GetByID(string id, ISender sender)
		{
			var result = await sender.Send(new GetPessoaByIDQuery
			{
				ID = id
			});

			// ToModel is called on the result itself, converting the fetched record before it is
			// returned.
			return ReturnResult(result.ToModel());
		}

		[HttpGet()]
		[ProducesResponseType(typeof(Result<PessoaModel>), 200)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 400)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 401)]
		public async Task<IActionResult> FiltrarPessoas(
				[FromQuery] TipoFiltroEnum? tipoFiltro,
				[FromQuery] int? visitantes,
				[FromQuery] string? filtro,
				[FromQuery] int? categoria,
				[FromQuery] int? empresa,
				[FromQuery] int? departamento,
				[FromQuery] int? area,
				[FromQuery] int start,
				[FromQuery] int limit,
				[FromQuery] bool? foto,
				[FromQuery] bool? cartao,
				[FromQuery] string? tipoCartao,
				ISender sender,
				ISessionService sessionService)
		{
			// Every filter is written into one string as name=value pairs joined by '-', with the
			// current operator's ID from the session service added. Null values print as empty, so
			// a request with only start=0 and limit=20 yields
			// "tipoFiltro=-visitantes=-...-start=0-limit=20-...". start and limit are plain ints
			// and bind as 0 when omitted. The same values, without the operator, are also set as
			// properties on the query.
			var result = await sender.Send(new FiltrarPessoasQuery($"tipoFiltro={tipoFiltro}-" +
				$"visitantes={visitantes}-" +
				$"filtro={filtro}-" +
				$"categoria={categoria}-" +
				$"empresa={empresa}-" +
				$"departamento={departamento}-" +
				$"area={area}-" +
				$"start={start}-" +
				$"limit={limit}-" +
				$"operador={sessionService.GetOperadorID()}-" +
				$"cartao={cartao}-" +
				$"tipoCartao{tipoCartao}-" +
				$"foto={foto}")
			{ tipoFiltro = tipoFiltro, visitantes = visitantes, filtro = filtro, categoria = categoria, empresa = empresa, departamento = departamento, area = area, start = start, limit = limit, cartao = cartao, tipoCartao = tipoCartao, foto = foto });

			return ReturnResult(result.ToModel());
		}

		[HttpPost()]
		[ProducesResponseType(typeof(Result), 200)]
		[ProducesResponseType(204)]
		[ProducesResponseType(typeof(Result), 400)]
		[ProducesResponseType(typeof(Result), 401)]
		public async Task<IActionResult> EnvioFacial([FromBody] EnvioFacialRequest request,
				ISender sender)
		{
			// The equipment list, operation and PINs are forwarded unchanged, with no checks in
			// the controller.
			var result = await sender.Send(new EnvioFacialCommand
			{
				equipamentos = request.equipamentos,
				operacao = request.operacao,
				PINs = request.PINs,
			});

			return ReturnResult(result);
		}

		[HttpPost()]
		[ProducesResponseType(typeof(Result<PessoaModel>), 201)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 400)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 401)]
		[ProducesResponseType(typeof(Result<PessoaModel>), 404)]
		public async Task<IActionResult> AceitouTermo([FromBody] AceitouTermoRequest request, ISender sender)
		{
			// Only the PIN from the body reaches the command.
			var result = await sender.Send(new AceitouTermoCommand
			{
				PIN = request.PIN
			});

			return ReturnResult(result);
		}
	}
}
