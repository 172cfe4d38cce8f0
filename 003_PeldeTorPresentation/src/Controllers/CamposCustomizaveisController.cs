/*
 * Exposes create, update, delete and list operations for configurable field settings. Each action
 * copies request or route values into a MediatR command or query and sends it. Where a mapped body
 * is wanted, the reply is mapped with ToModel. BaseController.ReturnResult then chooses the HTTP
 * status from the reply's StatusCode. Under the "[Controller]/[Action]" route, a path joins the
 * controller and action names, and the "{id}" templates append the identifier, as in PUT
 * /CamposCustomizaveis/Update/5.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.CamposCustomizaveis.Commands.AtualizarCampoCustomizavel;
using PeldeTor.Application.Use_Cases.CamposCustomizaveis.Commands.CriarCampoCustomizavel;
using PeldeTor.Application.Use_Cases.CamposCustomizaveis.Commands.DeletarCampoCustomizavel;
using PeldeTor.Application.Use_Cases.CamposCustomizaveis.Queries.GetAllCamposCustomizaveis;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.CamposCustomizaveis;

namespace PeldeTor.Presentation.Controllers
{
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class CamposCustomizaveisController : BaseController
    {
        [HttpPost]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>), 201)]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>), 400)]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>), 401)]
        public async Task<IActionResult> Create([FromBody] CriarCampoRequest request, ISender sender)
        {
            // Request properties are copied one by one into the command's own field names. A
            // property added to the request must be copied here too, or the handler never sees it.
            var response = await sender.Send(new CriarCampoCustomizavelCommand
            {
                dsc_Parametro = request.Parametro,
                dsc_TamanhoCampo = request.TamanhoCampo,
                dsc_Habilitado = request.Habilitado,
                dsc_Obrigatorio = request.Obrigatorio,
                ind_Pessoa = request.Pessoa,
                ind_Visitante = request.Visitante
            });
            // The unmapped response supplies both the status and the id. The conditional is
            // checked first, so Dados is read only on 201 and a failed creation never touches it.
            // A created record with id_Configuracao 7 gets the location "/CamposCustomizaveis/7".
            return ReturnResult(response.ToModel(), response.StatusCode == StatusCodes.Status201Created ? $"/CamposCustomizaveis/{response.Dados.id_Configuracao}" : null);
        }

        [HttpPut("{id}")]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>), 200)]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>), 400)]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>), 401)]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>), 404)]
        public async Task<IActionResult> Update(int id, [FromBody] AtualizarCampoRequest request, ISender sender)
        {
            // ID comes from the route, not the body, so PUT /CamposCustomizaveis/Update/5 targets
            // record 5 whatever the body holds.
            var response = await sender.Send(new AtualizarCampoCustomizavelCommand
            {
                ID = id,
                dsc_Parametro = request.Parametro,
                dsc_TamanhoCampo = request.TamanhoCampo,
                dsc_Habilitado = request.Habilitado,
                dsc_Obrigatorio = request.Obrigatorio,
                ind_Pessoa = request.Pessoa,
                ind_Visitante = request.Visitante
            });
            return ReturnResult(response.ToModel());
        }

        [HttpDelete("{id}")]
        [ProducesResponseType(204)]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>), 400)]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>), 401)]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>), 404)]
        public async Task<IActionResult> Delete(int id, ISender sender)
        {
            var response = await sender.Send(new DeletarCampoCustomizavelCommand { ID = id });

            // The reply is passed on without ToModel, so its body is serialized as the handler
            // returned it. A 204 status ends in an empty NoContent.
            return ReturnResult(response);
        }

        [HttpGet]
        [ProducesResponseType(typeof(Domain.Shared.Result<List<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>>), 200)]
        [ProducesResponseType(typeof(Domain.Shared.Result<List<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>>), 400)]
        [ProducesResponseType(typeof(Domain.Shared.Result<List<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>>), 401)]
        [ProducesResponseType(typeof(Domain.Shared.Result<List<Messages.Responses.CamposCustomizaveis.CampoCustomizavelConfigModel>>), 404)]
        public async Task<IActionResult> GetAll(ISender sender)
        {
            // The query carries no parameters, and the list it returns is mapped before
            // ReturnResult.
            var response = await sender.Send(new GetAllCamposCustomizaveisQuery());

            return ReturnResult(response.ToModel());
        }

    }
}
