using PeldeTor.Application.Use_Cases.Acessos.Commands.AdicionarAcesso;
using PeldeTor.Application.Use_Cases.Acessos.Commands.AtualizarAcesso;
using PeldeTor.Application.Use_Cases.Acessos.Commands.DeletarAcesso;
using PeldeTor.Application.Use_Cases.Acessos.Queries.GetAllAcessos;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Requests.Acessos;
using PeldeTor.Presentation.Messages.Responses.Acessos;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using MapAcesso = PeldeTor.Presentation.Mappers.AcessoMap;

namespace PeldeTor.Presentation.Controllers;

/// <summary>
/// Routes are built from controller and action names, so renaming a method changes its URL, for
/// example POST /Acessos/Create.
/// </summary>
[ApiController, Route("[Controller]/[Action]")]
public class AcessosController : BaseController
{
    /// <summary>
    /// Adicionar um novo acesso
    /// </summary>
    /// 
    /// <param name="Acesso">Detalhes do acesso</param>
    /// 
    /// <returns>Retorna um resultado contendo os acessos adicionados</returns>
    /// 
    /// <response code="201">Retorna um resultado contendo os acessos solicitados</response>
    [HttpPost, ProducesResponseType(typeof(Result<AcessoModel>), 201), ProducesResponseType(typeof(Result<AcessoModel>), 400), 
     ProducesResponseType(typeof(Result<AcessoModel>), 401)]
    public async Task<IActionResult> Create([FromBody] AdicionarAcessoRequest Acesso, ISender sender)
    {
        // Request fields are copied one to one into the command; a field left out here is never
        // stored.
        var command = new AdicionarAcessoCommand()
        {
            dsc_Acesso = Acesso.Descricao,
            ind_Domingo = Acesso.Domingo,
            ind_Segunda = Acesso.Segunda,
            ind_Terca = Acesso.Terca,
            ind_Quarta = Acesso.Quarta,
            ind_Quinta = Acesso.Quinta,
            ind_Sexta = Acesso.Sexta,
            ind_Sabado = Acesso.Sabado,
            ind_Feriado = Acesso.Feriado,
            ind_DuplaEntrada = Acesso.DuplaEntrada,
            hr_HoraInicial = Acesso.HoraInicial,
            hr_HoraFinal = Acesso.HoraFinal
        };

        // MediatR sends the command to its registered handler, which decides the status code
        // returned.
        var result = await sender.Send(command);

        // A location is built only on 201, when Dados is expected to hold the new entity; for
        // example id 7 gives "/Acesso/7". Any other status sends no location.
        return ReturnResult(MapAcesso.ToModel(result), result.StatusCode == 201 ? $"/Acesso/{result.Dados!.id_Acesso}" : null);
    }

    /// <summary>
    /// Atualizar os dados do acesso
    /// </summary>
    /// 
    /// <param name="id">Identificador do acesso</param>
    /// <param name="Acesso">Detalhes do acesso</param>
    /// 
    /// <returns>Retorna um resultado contendo os acessos atualizados</returns>
    /// 
    /// <response code="200">Retorna um resultado contendo os acessos solicitados</response>
    [HttpPut("{id}"), ProducesResponseType(typeof(Result<AcessoModel>), 200), ProducesResponseType(typeof(Result<AcessoModel>), 400), 
     ProducesResponseType(typeof(Result<AcessoModel>), 401), ProducesResponseType(typeof(Result<AcessoModel>), 404)]
    public async Task<IActionResult> Update(int id, [FromBody] AtualizarAcessoRequest Acesso, ISender sender)
    {
        // The id from the route is used, not any id in the body, so the URL chooses which schedule
        // is updated.
        var command = new AtualizarAcessoCommand()
        {
            ID = id,
            dsc_Acesso = Acesso.Descricao,
            ind_Domingo = Acesso.Domingo,
            ind_Segunda = Acesso.Segunda,
            ind_Terca = Acesso.Terca,
            ind_Quarta = Acesso.Quarta,
            ind_Quinta = Acesso.Quinta,
            ind_Sexta = Acesso.Sexta,
            ind_Sabado = Acesso.Sabado,
            ind_Feriado = Acesso.Feriado,
            ind_DuplaEntrada = Acesso.DuplaEntrada,
            hr_HoraInicial = Acesso.HoraInicial,
            hr_HoraFinal = Acesso.HoraFinal
        };

        var result = await sender.Send(command);

        // No location is passed, since an update does not create a resource.
        return ReturnResult(MapAcesso.ToModel(result));
    }

    /// <summary>
    /// Remover um acesso
    /// </summary>
    /// 
    /// <param name="id">Identificador do acesso</param>
    /// 
    /// <returns>Retorna sem um resultado</returns>
    /// 
    /// <response code="204">Sem Conteudo</response>
    [HttpDelete("{id}"), ProducesResponseType(204), ProducesResponseType(typeof(Result<AcessoModel>), 400), 
     ProducesResponseType(typeof(Result<AcessoModel>), 401), ProducesResponseType(typeof(Result<AcessoModel>), 404)]
    public async Task<IActionResult> Delete(int id, ISender sender)
    {
        // Only the id is needed; the handler reports a missing schedule through the result status.
        var command = new DeletarAcessoCommand()
        {
            ID = id
        };

        var result = await sender.Send(command);

        // The raw result is returned without mapping, since a delete carries no schedule data.
        return ReturnResult(result);
    }

    /// <summary>
    /// Pesquisar todos acessos cadastradas
    /// </summary>
    /// 
    /// <returns>Retorna um resultado com um lista de acessos</returns>
    /// 
    /// <response code="200">Retorna um resultado contendo os acessos solicitados</response>
    [HttpGet, ProducesResponseType(typeof(Result<List<AcessoModel>>), 200), ProducesResponseType(typeof(Result<List<AcessoModel>>), 400), 
     ProducesResponseType(typeof(Result<List<AcessoModel>>), 401), ProducesResponseType(typeof(Result<List<AcessoModel>>), 404)]
    public async Task<IActionResult> GetAll(ISender sender)
    {
        // The query has no filter, so every registered schedule is returned in one call.
        var result = await sender.Send(new GetAllAcessosQuery());

        // The list mapping keeps a null Dados null, so an empty or failed query reaches the client
        // unchanged.
        return ReturnResult(MapAcesso.ToModel(result));
    }
}
