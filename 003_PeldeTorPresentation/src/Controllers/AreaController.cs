using PeldeTor.Application.Use_Cases.Areas.Commands;
using PeldeTor.Application.Use_Cases.Areas.Queries;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Requests.Areas;
using PeldeTor.Presentation.Messages.Responses.Areas;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using MapAreas = PeldeTor.Presentation.Mappers.AreasMap;

namespace PeldeTor.Presentation.Controllers;

/// <summary>
/// Routes come from controller and action names, for example GET /Area/GetByID/3.
/// </summary>
[ApiController, Route("[Controller]/[Action]")]
public class AreaController : BaseController
{
    /// <summary>
    /// Adicionar uma nova área
    /// </summary>
    /// 
    /// <param name="Area">Detalhes da area</param>
    /// 
    /// <returns>Retorna um resultado contendo a área adicionada</returns>
    /// 
    /// <response code="201">Retorna um resultado contendo a área solicitada</response>
    [HttpPost, ProducesResponseType(typeof(Result<AreaModel>), 201), ProducesResponseType(typeof(Result<AreaModel>), 400), ProducesResponseType(typeof(Result<AreaModel>), 401)]
    public async Task<IActionResult> Create([FromBody] CriarAreaRequest Area, ISender sender)
    {
        // Only description, active flag, anti double entry flag and ind_Externo are taken from the
        // request.
        var command = new CriarAreaCommand()
        {
            dsc_Area = Area.Descricao,
            ind_Ativo = Area.Ativo,
            ind_AntiDuplaEntrada = Area.AntiDuplaEntrada,
            ind_Externo = Area.ind_Externo
        };

        var result = await sender.Send(command);

        // On 201 the location points to the new area, for example id 12 gives "/Area/12";
        // otherwise none is sent.
        return ReturnResult(MapAreas.ToModel(result), result.StatusCode == 201 ? $"/Area/{result.Dados!.id_Area}" : null);
    }

    /// <summary>
    /// Atualizar os dados da área
    /// </summary>
    /// 
    /// <param name="id">Identificador da área</param>
    /// <param name="Area">Detalhes da área</param>
    /// 
    /// <returns>Retorna um resultado contendo a área atualizada</returns>
    /// 
    /// <response code="200">Retorna um resultado contendo a área solicitada</response>
    [HttpPut("{id}"), ProducesResponseType(typeof(Result<AreaModel>), 200), ProducesResponseType(typeof(Result<AreaModel>), 400), ProducesResponseType(typeof(Result<AreaModel>), 401), ProducesResponseType(typeof(Result<AreaModel>), 404)]
    public async Task<IActionResult> Update(int id, [FromBody] AtualizarAreaRequest Area, ISender sender)
    {
        // The route id selects the area; body fields overwrite its description and flags.
        var command = new AtualizarAreaCommand()
        {
            ID = id,
            dsc_Area = Area.Descricao,
            ind_Ativo = Area.Ativo,
            ind_AntiDuplaEntrada = Area.AntiDuplaEntrada,
            ind_Externo = Area.ind_Externo
        };

        var result = await sender.Send(command);

        return ReturnResult(MapAreas.ToModel(result));
    }

    /// <summary>
    /// Remover uma área
    /// </summary>
    /// 
    /// <param name="id">Identificador da área</param>
    /// 
    /// <returns>Retorna sem um resultado</returns>
    /// 
    /// <response code="200">Retorna um resultado contendo a área deletada</response>
    /// <response code="204">Sem Conteudo</response>
    [HttpDelete("{id}"), ProducesResponseType(typeof(Result<AreaModel>), 200), ProducesResponseType(204), ProducesResponseType(typeof(Result<AreaModel>), 400), ProducesResponseType(typeof(Result<AreaModel>), 401), ProducesResponseType(typeof(Result<AreaModel>), 404)]
    public async Task<IActionResult> Delete(int id, ISender sender)
    {
        // The delete result is returned as is, so its status code decides between a body and no
        // content.
        var command = new DeletarAreaCommand()
        {
            ID = id
        };

        var result = await sender.Send(command);

        return ReturnResult(result);
    }

    /// <summary>
    /// Pesquisar todas áreas cadastradas
    /// </summary>
    /// 
    /// <returns>Retorna um resultado com um lista de áreas</returns>
    /// 
    /// <response code="200">Retorna um resultado contendo a área solicitada</response>
    [HttpGet, ProducesResponseType(typeof(Result<List<AreaModel>>), 200), ProducesResponseType(typeof(Result<List<AreaModel>>), 400), ProducesResponseType(typeof(Result<List<AreaModel>>), 401), ProducesResponseType(typeof(Result<List<AreaModel>>), 404)]
    public async Task<IActionResult> GetAll(ISender sender)
    {
        // The query has no filter and returns all registered areas.
        var result = await sender.Send(new GetAllAreasQuery());

        return ReturnResult(MapAreas.ToModel(result));
    }

    /// <summary>
    /// Pesquisar uma área especifico pelo id
    /// </summary>
    /// 
    /// <param name="id">Identificador da área</param>
    /// 
    /// <returns>Retorna um resultado contendo a área solicitada</returns>
    /// 
    /// <response code="200">Retorna um resultado contendo a área solicitada</response>
    [HttpGet("{id}"), ProducesResponseType(typeof(Result<AreaModel>), 200), ProducesResponseType(typeof(Result<AreaModel>), 400), ProducesResponseType(typeof(Result<AreaModel>), 401), ProducesResponseType(typeof(Result<AreaModel>), 404)]
    public async Task<IActionResult> GetByID(int id, ISender sender)
    {
        // The route id is passed as the query; a missing area comes back through the result status
        // with a null Dados.
        var command = new GetAreaByIDQuery()
        {
            ID = id
        };

        var result = await sender.Send(command);

        return ReturnResult(MapAreas.ToModel(result));
    }
}
