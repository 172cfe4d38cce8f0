/*
 * Exposes category and category-configuration operations over HTTP. Each action copies its route,
 * query or body values into a MediatR command or query, sends it through the ISender injected into
 * that action, and hands the outcome to ReturnResult from BaseController. Most results are first
 * converted to presentation models by CategoriasMap.ToModel, while the two delete results and the
 * total are passed on as the handler returned them. The actions keep no fields or shared state, so
 * no call order is required between them.
 */
using System.Diagnostics.CodeAnalysis;
using FluentValidation;
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Categorias.Commands.AtualizarCategoria;
using PeldeTor.Application.Use_Cases.Categorias.Commands.AtualizarConfiguracaoCategoria;
using PeldeTor.Application.Use_Cases.Categorias.Commands.CriarCategoria;
using PeldeTor.Application.Use_Cases.Categorias.Commands.CriarConfiguracaoCategoria;
using PeldeTor.Application.Use_Cases.Categorias.Commands.DeletarCategoria;
using PeldeTor.Application.Use_Cases.Categorias.Commands.DeletarConfiguracaoCategoria;
using PeldeTor.Application.Use_Cases.Categorias.Queries;
using PeldeTor.Application.Use_Cases.Categorias.Queries.GetAllConfiguracoesCategorias;
using PeldeTor.Application.Use_Cases.Categorias.Queries.GetCategoriaByID;
using PeldeTor.Application.Use_Cases.Categorias.Queries.GetTotalByCategoria;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.Categorias;
using PeldeTor.Presentation.Messages.Responses.Categorias;

namespace PeldeTor.Presentation.Controllers
{
    /// <summary>
    /// The route includes the [Action] token, so each URL carries the method name: Create is
    /// reached at /Categorias/Create and Update at /Categorias/Update/5. This is what keeps the two
    /// HttpPut("{id}") actions, the two HttpDelete("{id}") actions and the HttpGet actions from
    /// colliding. [ApiController] also makes the framework answer an invalid model state with 400
    /// before the action body runs.
    /// </summary>
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class CategoriasController : BaseController
    {
        /// <summary>
        /// Creates a category from the body's description and its active and visitor flags. Only
        /// the status code returned by the handler decides whether a path for the new item is
        /// built.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status201Created)]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> Create([FromBody] CriarCategoriaRequest request, ISender sender)
        {
            // Descricao, Ativo and Visitante map one to one onto the command. A field added to the
            // request is not forwarded unless it is also copied here.
            var categoria = await sender.Send(new CriarCategoriaCommand
            {
                dsc_Categoria = request.Descricao,
                ind_Ativo = request.Ativo,
                ind_Visitante = request.Visitante
            });

            // Dados is read only when the handler reports 201, so a failed create never
            // dereferences it and null is passed instead. For example, a 201 with id_Categoria 7
            // gives "/Categoria/7".
            return ReturnResult(
                        CategoriasMap.ToModel(categoria),
                        categoria.StatusCode == StatusCodes.Status201Created ? $"/Categoria/{categoria.Dados.id_Categoria}" : null
                        );
        }

        /// <summary>
        /// The route id alone chooses which category changes. The body supplies only the new
        /// description and flags.
        /// </summary>
        [HttpPut("{id}")]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> Update(int id, [FromBody] AtualizarCategoriaRequest categoria, ISender sender)
        {
            var categoriaAtualizada = await sender.Send(new AtualizarCategoriaCommand
            {
                ID = id,
                dsc_Categoria = categoria.Descricao,
                ind_Ativo = categoria.Ativo,
                ind_Visitante = categoria.Visitante
            });

            return ReturnResult(
                        CategoriasMap.ToModel(categoriaAtualizada),
                        null
                        );
        }

        /// <summary>
        /// CategoriaNova comes from the query string. For example, DELETE
        /// /Categorias/Delete/3?CategoriaNova=5 sends ID 3 and ID_NovaCategoria 5. If the parameter
        /// is omitted, model binding leaves the int at 0 and the command is still sent.
        /// </summary>
        [HttpDelete("{id}")]
        [ProducesResponseType(StatusCodes.Status204NoContent)]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> Delete(
            int id,
            [FromQuery][NotNull] int CategoriaNova,
            ISender sender)
        {
            var result = await sender.Send(new DeletarCategoriaCommand
            {
                ID = id,
                ID_NovaCategoria = CategoriaNova
            });

            // The command result goes to ReturnResult without passing through CategoriasMap,
            // unlike the create, update and get actions.
            return ReturnResult(result, null);
        }

        [HttpGet]
        [ProducesResponseType(typeof(Result<List<CategoriaModel>>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<List<CategoriaModel>>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<List<CategoriaModel>>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<List<CategoriaModel>>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> GetAll(ISender sender)
        {
            var categorias = await sender.Send(new GetAllCategoriasQuery());

            // ToModel is overloaded, and the list result selects the list version by its argument
            // type.
            return ReturnResult(
                        CategoriasMap.ToModel(categorias),
                        null
                        );
        }

        [HttpGet("{id}")]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> GetByID(
            int id,
            ISender sender)
        {
            // Only the route id is forwarded. Whether the category exists is decided by the
            // handler's result, not checked here.
            var categoria = await sender.Send(new GetCategoriaByIDQuery { ID = id });

            return ReturnResult(
                        CategoriasMap.ToModel(categoria),
                        null
                        );
        }

        /// <summary>
        /// Builds a configuration from the body's category, department and company ids, and passes
        /// Areas and Acessos through exactly as received.
        /// </summary>
        [HttpPost]
        [ProducesResponseType(typeof(Result<ConfiguracaoCategoriaModel>), StatusCodes.Status201Created)]
        [ProducesResponseType(typeof(Result<ConfiguracaoCategoriaModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<ConfiguracaoCategoriaModel>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> ConfiguracaoCreate([FromBody] CriarConfiguracaoCategoriaRequest request, ISender sender)
        {
            var configuracao = await sender.Send(new CriarConfiguracaoCategoriaCommand
            {
                id_Categoria = request.Categoria,
                id_Departamento = request.Departamento,
                id_Empresa = request.Empresa,
                areas = request.Areas,
                acessos = request.Acessos
            });

            // This uses the same guard as Create: id_ConfiguracaoCategoria is read only on a 201,
            // and every other status passes null.
            return ReturnResult(
                        CategoriasMap.ToModel(configuracao),
                        configuracao.StatusCode == StatusCodes.Status201Created ? $"/ConfiguracaoCategoria/{configuracao.Dados.id_ConfiguracaoCategoria}" : null
                        );
        }

        /// <summary>
        /// Shares HttpPut("{id}") with Update. The [Action] token separates the two as
        /// /Categorias/ConfiguracaoUpdate/{id}.
        /// </summary>
        [HttpPut("{id}")]
        [ProducesResponseType(typeof(Result<ConfiguracaoCategoriaModel>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<ConfiguracaoCategoriaModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<ConfiguracaoCategoriaModel>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<ConfiguracaoCategoriaModel>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> ConfiguracaoUpdate(int id, [FromBody] AtualizarConfiguracaoCategoriaRequest request, ISender sender)
        {
            // Unlike the create command, this one carries the route id alongside every body field,
            // so all of them are sent on each update.
            var configuracaoAtualizada = await sender.Send(new AtualizarConfiguracaoCategoriaCommand
            {
                ID = id,
                id_Categoria = request.Categoria,
                id_Departamento = request.Departamento,
                id_Empresa = request.Empresa,
                areas = request.Areas,
                acessos = request.Acessos
            });

            return ReturnResult(
                        CategoriasMap.ToModel(configuracaoAtualizada),
                        null
                        );
        }

        /// <summary>
        /// The error responses are declared with the non-generic Result, because a delete returns
        /// no model.
        /// </summary>
        [HttpDelete("{id}")]
        [ProducesResponseType(StatusCodes.Status204NoContent)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> ConfiguracaoDelete(
            int id,
            ISender sender)
        {
            // Only the id is sent. Unlike the category delete, no replacement id is read from the
            // query string.
            var result = await sender.Send(new DeletarConfiguracaoCategoriaCommand
            {
                ID = id
            });

            return ReturnResult(result, null);
        }

        [HttpGet]
        [ProducesResponseType(typeof(Result<List<ConfiguracaoCategoriaModel>>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<List<ConfiguracaoCategoriaModel>>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<List<ConfiguracaoCategoriaModel>>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<List<ConfiguracaoCategoriaModel>>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> ConfiguracaoGetAll(ISender sender)
        {
            // The list of configurations is mapped through the ToModel overload for configuration
            // lists.
            var categorias = await sender.Send(new GetAllConfiguracoesCategoriasQuery());

            return ReturnResult(
                        CategoriasMap.ToModel(categorias),
                        null
                        );
        }

        /// <summary>
        /// Reached at /Categorias/GetTotalPessoasByID/{id}.
        /// </summary>
        [HttpGet("{id}")]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<CategoriaModel>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> GetTotalPessoasByID(
            int id,
            ISender sender)
        {
            var total = await sender.Send(new GetTotalByCategoriaQuery { ID = id });

            // The handler's result is returned as is, with no mapping step.
            return ReturnResult(total, null);
        }
    }
}
