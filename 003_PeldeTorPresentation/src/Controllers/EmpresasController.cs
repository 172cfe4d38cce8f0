/*
 * Exposes company records over HTTP. Each action turns its route, query or body values into a
 * MediatR command or query, sends it through the ISender taken as an action parameter, and hands
 * the outcome to ReturnResult from BaseController. Create, Update, GetAll and GetByID first pass
 * the handler's result through EmpresaMap.ToModel, while Delete and GetTotalPessoasByID return the
 * handler's result unmapped. No state is kept between calls, so each action stands on its own.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Empresas.Commands.AtualizarEmpresa;
using PeldeTor.Application.Use_Cases.Empresas.Commands.CriarEmpresa;
using PeldeTor.Application.Use_Cases.Empresas.Commands.DeletarEmpresa;
using PeldeTor.Application.Use_Cases.Empresas.Queries.GetAllEmpresas;
using PeldeTor.Application.Use_Cases.Empresas.Queries.GetEmpresaByID;
using PeldeTor.Application.Use_Cases.Empresas.Queries.GetTotalByEmpresa;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.Empresas;
using PeldeTor.Presentation.Messages.Responses.Empresas;

namespace PeldeTor.Presentation.Controllers
{
    /// <summary>
    /// The route template puts the method name after the controller name, so every action has its
    /// own path segment: Update with id 5 is reached as PUT /Empresas/Update/5. GetByID and
    /// GetTotalPessoasByID share the {id} template without clashing because their action segments
    /// differ.
    /// </summary>
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class EmpresasController : BaseController
    {
        [HttpPost]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status201Created)]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> Create([FromBody] CriarEmpresaRequest request, 
                                                ISender sender)
        {
            // Request properties are copied by hand onto the command's field names, so a new
            // request property has no effect until it is assigned here.
            var Empresa = await sender.Send(new CriarEmpresaCommand()
            {
                dsc_Empresa = request.Descricao,
                ind_Ativo = request.Ativo,
                dsc_Observacao = request.Observacao
            });
            var empresaModel = EmpresaMap.ToModel(Empresa);
            // The location path is built only when the handler reports 201, so Dados is read only
            // on success. With id_Empresa 12 the path is /Empresa/12, and any other status passes
            // null.
            return ReturnResult(empresaModel, Empresa.StatusCode == 201 ? $"/Empresa/{Empresa.Dados.id_Empresa.ToString()}" : null);
        }

        [HttpPut("{id}")]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> Update(int id, [FromBody] AtualizarEmpresaRequest Empresa,
                                                ISender sender)
        {
            // The id comes from the route, not the body, so the body carries only the editable
            // fields.
            var empresa = await sender.Send(new AtualizarEmpresaCommand()
            {
                ID = id,
                dsc_Empresa = Empresa.Descricao,
                ind_Ativo = Empresa.Ativo,
                dsc_Observacao = Empresa.Observacao
            });
            var empresaModel = EmpresaMap.ToModel(empresa);
            return ReturnResult(empresaModel);
        }

        [HttpDelete("{id}")]
        [ProducesResponseType(StatusCodes.Status204NoContent)]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> Delete(int id, 
                                                [FromQuery] int? EmpresaNova,
                                                ISender sender)
        {
            // EmpresaNova is optional. DELETE /Empresas/Delete/3?EmpresaNova=7 sends ID 3 with
            // ID_NovaEmpresa 7, and leaving it out sends null.
            var Result = await sender.Send(new DeletarEmpresaCommand { ID = id ,ID_NovaEmpresa = EmpresaNova});

            return ReturnResult(Result);
        }

        [HttpGet]
        [ProducesResponseType(typeof(Result<List<EmpresaModel>>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<List<EmpresaModel>>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<List<EmpresaModel>>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<List<EmpresaModel>>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> GetAll(ISender sender)
        {
            var Empresa = await sender.Send(new GetAllEmpresasQuery());
            var ListaEmpresaModel = EmpresaMap.ToModel(Empresa);
            return ReturnResult(ListaEmpresaModel);
        }

        [HttpGet("{id}")]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> GetByID(int id, ISender sender)
        {
            // An id with no matching record is left to the query handler, since the controller
            // adds no check of its own.
            var Empresa = await sender.Send(new GetEmpresaByIDQuery { ID = id });
            var EmpresaModel = EmpresaMap.ToModel(Empresa);
            return ReturnResult(EmpresaModel);
        }

        [HttpGet("{id}")]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<EmpresaModel>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> GetTotalPessoasByID(int id, ISender sender)
        {
            // The total query result goes to ReturnResult as it is, with no mapping step.
            var result = await sender.Send(new GetTotalByEmpresaQuery { ID = id });
            return ReturnResult(result);
        }
    }
}
