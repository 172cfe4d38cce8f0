/*
 * Exposes vehicle create, update, delete, filter and plate lookup as HTTP endpoints under routes
 * shaped like Veiculos/{action}. Each action copies request fields into a MediatR command or
 * query, awaits it through the ISender injected per call, and hands the outcome to ReturnResult
 * from BaseController. The controller keeps no state of its own, and every business rule lives in
 * the handlers. Create, Update, FiltrarVeiculos and GetByPlaca convert their result with ToModel
 * before returning it, while Delete passes its result through unconverted.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Requests.Veiculos;
using PeldeTor.Presentation.Messages.Responses.Veiculos;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Application.Use_Cases.Veiculos.Commands.AdicionarVeiculo;
using PeldeTor.Application.Use_Cases.Veiculos.Commands.AtualizarVeiculo;
using PeldeTor.Application.Use_Cases.Veiculos.Commands.DeletarVeiculo;
using PeldeTor.Application.Use_Cases.Veiculos.Queries.GetVeiculoByPlaca;
using PeldeTor.Application.Use_Cases.Veiculos.Queries.FiltrarVeiculos;

namespace PeldeTor.Presentation.Controllers;

[ApiController]
[Route("[Controller]/[Action]")]
public class VeiculosController : BaseController
{
    [HttpPost]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 201)]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 400)]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 401)]
    public async Task<IActionResult> Create(
        [FromBody] AdicionarVeiculoRequest request,
        [FromServices] ISender sender)
    {
        // Only the four request fields are copied; the handler assigns the identifier, which comes
        // back in result.Dados.
        var result = await sender.Send(new AdicionarVeiculoCommand
        {
            Placa = request.Placa,
            Marca = request.Marca,
            Cor = request.Cor,
            Modelo = request.Modelo
        });

        // A location string is built only when the handler reports 201, and it assumes Dados is
        // set in that case; for id_Veiculo 7 it yields "/Veiculo/7", while any other status passes
        // null.
        return ReturnResult(result.ToModel(),
        result.StatusCode == 201 ? $"/Veiculo/{result.Dados!.id_Veiculo.ToString()}" : null);
    }

    /// <summary>
    /// The action template is appended to the controller route, giving Veiculos/Update/{id}, so the
    /// id comes from the path and not from the body.
    /// </summary>
    [HttpPut("{id}")]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 200)]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 400)]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 401)]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 404)]
    public async Task<IActionResult> Update(int id,
        [FromBody] AtualizarVeiculoRequest request,
        [FromServices] ISender sender)
    {
        var result = await sender.Send(new AtualizarVeiculoCommand
        {
            ID = id,
            Placa = request.Placa,
            Marca = request.Marca,
            Cor = request.Cor,
            Modelo = request.Modelo
        });

        return ReturnResult(result.ToModel());
    }

    [HttpDelete("{id}")]
    [ProducesResponseType(204)]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 400)]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 401)]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 404)]
    public async Task<IActionResult> Delete(int id,
      [FromServices] ISender sender)
    {
        // Only the id is sent, so no request body is read.
        var result = await sender.Send(new DeletarVeiculoCommand
        {
            ID = id
        });

        // Delete returns the handler result directly, with no ToModel conversion.
        return ReturnResult(result);
    }

    [HttpGet]
    [ProducesResponseType(typeof(Result<List<VeiculoModel>>), 200)]
    [ProducesResponseType(typeof(Result<List<VeiculoModel>>), 400)]
    [ProducesResponseType(typeof(Result<List<VeiculoModel>>), 401)]
    [ProducesResponseType(typeof(Result<List<VeiculoModel>>), 404)]
    public async Task<IActionResult> FiltrarVeiculos(
                [FromQuery] string? placa,
                [FromQuery] string? marca,
                [FromQuery] string? cor,
                [FromQuery] string? modelo,
                [FromQuery] int start,
                [FromQuery] int limit,
                [FromServices] ISender sender)
    {
        // Omitted filters reach the query as null, and an omitted start or limit binds as 0,
        // because both are non-nullable ints.
        var result = await sender.Send(new FiltrarVeiculosQuery
        {
            placa = placa,
            marca = marca,
            cor = cor,
            modelo = modelo,
            start = start,
            limit = limit
        });

        return ReturnResult(result.ToModel());
    }


    /// <summary>
    /// The plate is read from the last path segment, as in Veiculos/GetByPlaca/{placa}.
    /// </summary>
    [HttpGet("{placa}")]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 200)]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 400)]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 401)]
    [ProducesResponseType(typeof(Result<VeiculoModel>), 404)]
    public async Task<IActionResult> GetByPlaca(
                string placa,
                [FromServices] ISender sender)
    {
        var result = await sender.Send(new GetVeiculoByPlacaQuery
        {
            Placa = placa
        });

        return ReturnResult(result.ToModel());
    }

}
