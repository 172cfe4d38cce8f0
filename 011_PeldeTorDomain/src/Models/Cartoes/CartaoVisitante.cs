/*
 * Cartao subclass whose factories fix id_TipoCartao at 3: Create takes every field from the
 * caller, including the id, and CreateRange builds a consecutive batch.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;

namespace PeldeTor.Domain.Models.Cartoes;

public class CartaoVisitante : Cartao
{
    public static new CartaoVisitante Create(int ID, string PIN, string Externo, string Interno, string Validade, short? Ativo)
    {
        return new CartaoVisitante
        {
            id_Cartao = ID,
            id_TipoCartao = 3,
            PIN = PIN,
            dsc_Numero = Externo,
            dsc_Interno = Interno,
            dt_Validade = Validade,
            ind_Ativo = Ativo
        };
    }
    
    /// <summary>
    /// E.g. "0099", 2 gives numbers 99 and 100 with internals "0000000099" and "0000000100", since
    /// parsing drops leading zeros; every card starts with no PIN and ind_Ativo 0.
    /// </summary>
    public static List<CartaoVisitante> CreateRange(string cartaoInicial, int quantidade, string validade)
    {
        return Enumerable.Range(0, quantidade).Select(i => long.Parse(cartaoInicial) + i)
            .Select(c => new CartaoVisitante
            {
                dsc_Numero = c.ToString(),
                dsc_Interno = c.ToString().PadLeft(10, '0'),
                ind_Ativo = 0,
                id_TipoCartao = 3,
                dt_Validade = validade,
                PIN = null
            })
            .ToList();
    }
}
