/*
 * Cartao subclass whose factories fix id_TipoCartao at 4: Create copies one card's fields from the
 * caller, and CreateRange builds a batch of consecutive unassigned cards with the given validity.
 */
namespace PeldeTor.Domain.Models.Cartoes;

using PeldeTor.Domain.Entities;

public class CartaoVeiculo : Cartao
{
    public static new CartaoVeiculo Create(int ID, string PIN, string Externo, string Interno, string Validade, short? Ativo)
    {
        return new CartaoVeiculo
        {
            id_Cartao = ID,
            id_TipoCartao = 4,
            PIN = PIN,
            dsc_Numero = Externo,
            dsc_Interno = Interno,
            dt_Validade = Validade,
            ind_Ativo = Ativo
        };
    }
    
    /// <summary>
    /// Builds consecutive unassigned, inactive cards. E.g. "50", 2 gives 50 and 51, internals
    /// "0000000050" and "0000000051". The start is read as a long, so ten digits fit.
    /// </summary>
    public static List<CartaoVeiculo> CreateRange(string cartaoInicial, int quantidade, string validade)
    {
        // The start string is parsed again for each card; a non-numeric start throws
        // FormatException, zero gives an empty list and a negative quantity throws
        // ArgumentOutOfRangeException.
        return Enumerable.Range(0, quantidade).Select(i => long.Parse(cartaoInicial) + i)
            .Select(c => new CartaoVeiculo
            {
                dsc_Numero = c.ToString(),
                dsc_Interno = c.ToString().PadLeft(10, '0'),
                ind_Ativo = 0,
                id_TipoCartao = 4,
                dt_Validade = validade,
                PIN = null
            })
            .ToList();
    }
}
