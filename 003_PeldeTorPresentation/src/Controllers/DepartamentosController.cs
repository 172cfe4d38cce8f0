/*
 * Provides create, update, delete and lookup endpoints for departments, with each action turning
 * route, query and body values into one MediatR command or query sent through its ISender
 * parameter. The Results from Create, Update, GetAll and GetByID pass through the ToModel mapper
 * before ReturnResult. Delete and GetTotalPessoasByID return the handler's Result unchanged.
 * Because the controller route is [Controller]/[Action], the {id} templates are appended after the
 * action name. For example, GetByID for id 5 is Departamentos/GetByID/5, so the two id-based GETs
 * never collide.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Departamentos.Commands.AtualizarDepartamento;
using PeldeTor.Application.Use_Cases.Departamentos.Commands.CriarDepartamentos;
using PeldeTor.Application.Use_Cases.Departamentos.Commands.DeletarDepartamento;
using PeldeTor.Application.Use_Cases.Departamentos.Queries.GetAllDepartamentos;
using PeldeTor.Application.Use_Cases.Departamentos.Queries.GetDepartamentoByID;
using PeldeTor.Application.Use_Cases.Departamentos.Queries.GetTotalByDepartamento;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.Departamentos;
using PeldeTor.Presentation.Messages.Responses.Departamentos;

namespace PeldeTor.Presentation.Controllers
{
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class DepartamentosController : BaseController
    {
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 201)]
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 400)]
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 401)]
        [HttpPost]
        public async Task<IActionResult> Create([FromBody] CriarDepartamentoRequest request, ISender sender)
        {
            // Descricao and Ativo are copied into the command's dsc_Departamento and ind_Ativo; no
            // other request values reach the handler.
            var result = await sender.Send(new CriarDepartamentoCommand
            {
                dsc_Departamento = request.Descricao,
                ind_Ativo = request.Ativo
            });

            // A location is built only on a 201, the one case where Dados is taken as non-null. An
            // id_Departamento of 7 gives /Departamento/7, and any other status passes null.
            return ReturnResult(result.ToModel(), result.StatusCode == 201 ? $"/Departamento/{result.Dados!.id_Departamento}" : null);
        }

        [ProducesResponseType(typeof(Result<DepartamentoModel>), 200)]
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 400)]
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 401)]
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 404)]
        [HttpPut("{id}")]
        public async Task<IActionResult> Update(int id, [FromBody] AtualizarDepartamentoRequest Departamento, ISender sender)
        {
            // The id comes from the route rather than the body, so PUT Departamentos/Update/3
            // edits department 3 using only Descricao and Ativo from the body.
            var result = await sender.Send(new AtualizarDepartamentoCommand
            {
                ID = id,
                dsc_Departamento = Departamento.Descricao,
                ind_Ativo = Departamento.Ativo
            });

            return ReturnResult(result.ToModel());
        }

        [ProducesResponseType(204)]
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 400)]
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 401)]
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 404)]
        [HttpDelete("{id}")]
        public async Task<IActionResult> Delete(int id, [FromQuery] int? DepartamentoNovo, ISender sender)
        {
            // DepartamentoNovo is optional in the query string and is null when omitted. It is
            // forwarded unchanged as ID_NovoDepartamento.
            var result = await sender.Send(new DeletarDepartamentoCommand
            {
                ID = id,
                ID_NovoDepartamento = DepartamentoNovo
            });

            // There is no ToModel step here; the delete Result is passed on as the handler
            // returned it.
            return ReturnResult(result);
        }

        [ProducesResponseType(typeof(Result<List<DepartamentoModel>>), 200)]
        [ProducesResponseType(typeof(Result<List<DepartamentoModel>>), 400)]
        [ProducesResponseType(typeof(Result<List<DepartamentoModel>>), 401)]
        [ProducesResponseType(typeof(Result<List<DepartamentoModel>>), 404)]
        [HttpGet]
        public async Task<IActionResult> GetAll(ISender sender)
        {
            var result = await sender.Send(new GetAllDepartamentosQuery());

            return ReturnResult(result.ToModel());
        }

        [ProducesResponseType(typeof(Result<DepartamentoModel>), 200)]
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 400)]
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 401)]
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 404)]
        [HttpGet("{id}")]
        public async Task<IActionResult> GetByID(int id, ISender sender)
        {
            // The controller does no existence check of its own; whatever Result the handler
            // returns for an unknown id is mapped and passed to ReturnResult.
            var result = await sender.Send(new GetDepartamentoByIDQuery
            {
                ID = id
            });

            return ReturnResult(result.ToModel());
        }

        [ProducesResponseType(typeof(Result<DepartamentoModel>), 200)]
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 400)]
        [ProducesResponseType(typeof(Result<DepartamentoModel>), 401)]
        [HttpGet("{id}")]
        public async Task<IActionResult> GetTotalPessoasByID(int id, ISender sender)
        {
            var result =  await sender.Send(new GetTotalByDepartamentoQuery
            {
                ID = id
            });

            // The total is returned as the handler's Result, without mapping through ToModel.
            return ReturnResult(result);
        }
    }
}
