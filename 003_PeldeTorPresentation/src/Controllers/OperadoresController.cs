/*
 * Exposes HTTP endpoints for creating, changing, deleting, listing and querying operators, and for
 * attaching functions and categories to them. Each action copies request fields into a MediatR
 * command or query, sends it through the ISender received as an action parameter, and hands the
 * handler's Result to ReturnResult from BaseController. Most results are converted with ToModel
 * first, while Delete, RefinirSenha and OperadoresOnline return the handler's result as it is. The
 * controller keeps no fields, so the actions share no state and can be called in any order.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Operadores.Commands.AdicionarCategoriasAoOperador;
using PeldeTor.Application.Use_Cases.Operadores.Commands.AdicionarFuncoesAoOperador;
using PeldeTor.Application.Use_Cases.Operadores.Commands.AtualizarOperador;
using PeldeTor.Application.Use_Cases.Operadores.Commands.CriarOperador;
using PeldeTor.Application.Use_Cases.Operadores.Commands.DeletarOperador;
using PeldeTor.Application.Use_Cases.Operadores.Commands.RedefinirSenhaOperador;
using PeldeTor.Application.Use_Cases.Operadores.Queries.GetAllOperadores;
using PeldeTor.Application.Use_Cases.Operadores.Queries.GetOperadoresOnline;
using PeldeTor.Application.Use_Cases.Operadores.Queries.GetOperadorByID;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Operadores;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.Operadores;
using PeldeTor.Presentation.Messages.Responses.Operadores;

namespace PeldeTor.Presentation.Controllers
{
    /// <summary>
    /// The route template joins the controller and action names, so URLs look like
    /// Operadores/GetAll, and the "{id}" templates on Update, Delete and GetByID extend this to
    /// Operadores/GetByID/5.
    /// </summary>
    [ApiController, Route("[Controller]/[Action]")]
    public class OperadoresController : BaseController
    {
        [HttpPost, ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status201Created), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status400BadRequest), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> Create([FromBody] CriarOperadorRequest request, ISender sender)
        {
            var result = await sender.Send(new CriarOperadorCommand
            {
                dsc_Descricao = request.Descricao,
                dsc_Nome = request.Nome,
                dsc_Senha = request.Senha,
                ind_Ativo = request.Ativo,
                ind_Coacao = request.Coacao,
                ind_TrocarSenha = request.TrocarSenha,
                ind_FuncaoAutomatica = request.FuncaoAutomatica
            });

            // Dados is read only when the handler reports 201, so a failed create never touches
            // its data; with an id_Operador of 7 the location passed is "/operador/7", otherwise
            // null.
            return ReturnResult(result.ToModel(), result.StatusCode == Microsoft.AspNetCore.Http.StatusCodes.Status201Created ? $"/operador/{result.Dados.id_Operador}" : null);
        }

        /// <summary>
        /// The route id, not the body, chooses which operator to change; e.g. PUT
        /// Operadores/Update/5 sends ID = 5 whatever the body holds.
        /// </summary>
        [HttpPut("{id}"), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status200OK), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status400BadRequest), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status401Unauthorized), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> Update(int id, [FromBody] AtualizarOperadorRequest request, ISender sender)
        {
            // Unlike Create, no password is copied here, so a password can't be set through this
            // action; RefinirSenha is the path for that.
            var result = await sender.Send(new AtualizarOperadorCommand
            {
                ID = id,
                dsc_Descricao = request.Descricao,
                dsc_Nome = request.Nome,
                ind_Ativo = request.Ativo,
                ind_Coacao = request.Coacao,
                ind_TrocarSenha = request.TrocarSenha,
                ind_FuncaoAutomatica = request.FuncaoAutomatica
            });

            return ReturnResult(result.ToModel(), null);
        }

        /// <summary>
        /// The 204 declaration has no body type, while the error codes are described as
        /// Result&lt;OperadorModel&gt;.
        /// </summary>
        [HttpDelete("{id}"), ProducesResponseType(StatusCodes.Status204NoContent), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status400BadRequest), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status401Unauthorized), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> Delete(int id, ISender sender)
        {
            var result = await sender.Send(new DeletarOperadorCommand
            {
                ID = id
            });

            // The result is passed on without ToModel, so whatever the delete handler returns goes
            // straight to ReturnResult.
            return ReturnResult(result, null);
        }

        [HttpGet, ProducesResponseType(typeof(Result<List<OperadorModel>>), StatusCodes.Status200OK), ProducesResponseType(typeof(Result<List<OperadorModel>>), StatusCodes.Status400BadRequest), ProducesResponseType(typeof(Result<List<OperadorModel>>), StatusCodes.Status401Unauthorized), ProducesResponseType(typeof(Result<List<OperadorModel>>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> GetAll(ISender sender)
        {
            // The query carries no filter or paging values, so the handler alone decides which
            // operators come back.
            var result = await sender.Send(new GetAllOperadoresQuery());

            return ReturnResult(result.ToModel(), null);
        }

        [HttpGet("{id}"), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status200OK), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status400BadRequest), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status401Unauthorized), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> GetByID(int id, ISender sender)
        {
            var result = await sender.Send(new GetOperadorByIDQuery
            {
                ID = id
            });

            return ReturnResult(result.ToModel(), null);
        }

        [HttpPost, ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status200OK), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status400BadRequest), ProducesResponseType(typeof(Result<OperadorModel>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> RefinirSenha([FromBody] RedefinirSenhaRequest request, ISender sender)
        {
            // The request carries no operator id, and the three password strings are forwarded
            // exactly as sent; this action does not compare the new password with its
            // confirmation.
            var result = await sender.Send(new RedefinirSenhaCommand
            {
                senhaAtual = request.SenhaAtual,
                senhaNova = request.SenhaNova,
                senhaNovaConfirmar = request.senhaNovaConfirmar
            });

            return ReturnResult(result, null);
        }

        [HttpPost, ProducesResponseType(typeof(Result<FuncaoOperadorModel>), StatusCodes.Status201Created), ProducesResponseType(typeof(Result<FuncaoOperadorModel>), StatusCodes.Status400BadRequest), ProducesResponseType(typeof(Result<FuncaoOperadorModel>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> AdicionarFuncoesAoOperador([FromBody] AdicionarFuncoesAoOperadorRequest request, ISender sender)
        {
            var funcoes = request.Funcoes.ToDomain();

            // Every converted function is stamped with the request's id_Operador, so each item in
            // the command points at the same operator as ID_Operador; with an empty list the loop
            // does nothing and an empty list is still sent.
            for (int i = 0; i < funcoes.Count; i++)
            {
                var funcao = funcoes[i];
                funcao.SetIdOperador(request.id_Operador);
            }

            var result = await sender.Send(new AdicionarFuncoesAoOperadorCommand
            {
                ID_Operador = request.id_Operador,
                funcoes = funcoes
            });

            return ReturnResult(result.ToModel(), null);
        }

        [HttpPost, ProducesResponseType(typeof(Result<CategoriaOperadorModel>), StatusCodes.Status201Created), ProducesResponseType(typeof(Result<CategoriaOperadorModel>), StatusCodes.Status400BadRequest), ProducesResponseType(typeof(Result<CategoriaOperadorModel>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> AdicionarCategoriasAoOperador([FromBody] AdicionarCategoriasAoOperadorRequest request, ISender sender)
        {
            // Same pattern as AdicionarFuncoesAoOperador: items are converted first so the
            // operator id can be set on the domain objects rather than on the request items.
            var categorias = request.Categorias.ToDomain();

            // For three categories and an id_Operador of 4, each of the three gets
            // SetIdOperador(4) before being placed in the command alongside ID_Operador = 4.
            for (int i = 0; i < categorias.Count; i++)
            {
                var categoria = categorias[i];
                categoria.SetIdOperador(request.id_Operador);
            }

            var result = await sender.Send(new AdicionarCategoriasAoOperadorCommand
            {
                ID_Operador = request.id_Operador,
                categorias = categorias
            });

            return ReturnResult(result.ToModel(), null);
        }

        [HttpGet, ProducesResponseType(typeof(Result<List<OperadorOnline>>), StatusCodes.Status200OK), ProducesResponseType(typeof(Result<List<OperadorOnline>>), StatusCodes.Status400BadRequest), ProducesResponseType(typeof(Result<List<OperadorOnline>>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> OperadoresOnline(ISender sender)
        {
            // The result is returned as Result<List<OperadorOnline>> without mapping, so the
            // response uses the domain model directly, as the ProducesResponseType attributes
            // declare.
            var result = await sender.Send(new GetOperadoresOnlineQuery());

            return ReturnResult(result, null);
        }
    }
}
