/*
 * Converts vehicles between the domain Veiculo and VeiculoModel, both as plain lists and inside
 * Result envelopes. The public list overloads are the ones PessoasMap reaches for a person's
 * vehicles. The internal Result overloads copy the envelope fields and map only Dados, keeping
 * null as null.
 */
using System.Collections.Generic;
using System.Linq;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Veiculos;

namespace PeldeTor.Presentation.Mappers;

public static class VeiculoMap
{
    /// <summary>
    /// The list must not be null, because LINQ Select throws ArgumentNullException on a null
    /// source; PessoasMap checks for null before calling.
    /// </summary>
    public static List<VeiculoModel> ToModel(this List<Veiculo> veiculo)
    {

        return veiculo.Select(v => new VeiculoModel()
        {
            ID = v.id_Veiculo,
            Cor = v.dsc_Cor,
            Marca = v.dsc_Marca,
            Placa = v.dsc_Placa,
            Modelo = v.dsc_Modelo,
        }).ToList();

    }

    public static List<Veiculo> ToDomain(this List<VeiculoModel> veiculo)
    {
        // Veiculo.Create takes its values positionally as ID, Placa, Marca, Modelo, Cor.
        // Reordering the arguments would silently swap string fields.
        return veiculo.Select(v => Veiculo.Create(v.ID, v.Placa, v.Marca, v.Modelo, v.Cor)).ToList();
    }

    /// <summary>
    /// Single-vehicle Result mapping. The field assignments are written out again here rather than
    /// reusing the list mapper.
    /// </summary>
    internal static Result<VeiculoModel> ToModel(this Result<Veiculo> veiculo)
    {
        return new Result<VeiculoModel>
        {
            StatusCode = veiculo.StatusCode,
            Dados = veiculo.Dados == null ? null : new VeiculoModel
            {
                ID = veiculo.Dados.id_Veiculo,
                Placa = veiculo.Dados.dsc_Placa,
                Marca = veiculo.Dados.dsc_Marca,
                Modelo = veiculo.Dados.dsc_Modelo,
                Cor = veiculo.Dados.dsc_Cor
            },
            Mensagens = veiculo.Mensagens,
            Sucesso = veiculo.Sucesso,
            Quantidade = veiculo.Quantidade
        };
    }

    /// <summary>
    /// List form of the Result mapping. A null Dados yields null, and otherwise each vehicle is
    /// projected eagerly through ToList.
    /// </summary>
    internal static Result<List<VeiculoModel>> ToModel(this Result<List<Veiculo>> veiculos)
    {
        return new Result<List<VeiculoModel>>
        {
            StatusCode = veiculos.StatusCode,
            Dados = veiculos.Dados == null ? null : veiculos.Dados.Select(v => new VeiculoModel
            {
                ID = v.id_Veiculo,
                Marca = v.dsc_Marca,
                Modelo = v.dsc_Modelo,
                Cor = v.dsc_Cor,
                Placa = v.dsc_Placa,
            }).ToList(),
            Mensagens = veiculos.Mensagens,
            Sucesso = veiculos.Sucesso,
            Quantidade = veiculos.Quantidade
        };
    }
}
