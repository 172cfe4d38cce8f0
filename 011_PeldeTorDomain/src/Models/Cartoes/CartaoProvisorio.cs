/*
 * Cartao subclass whose factories fix id_TipoCartao at 2: Create fills one card from the caller,
 * and CreateRange builds a numbered batch.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Models.Cartoes;

public class CartaoProvisorio : Cartao
{
    public static new CartaoProvisorio Create(int ID, string PIN, string Externo, string Interno, string Validade, short? Ativo)
    {
        return new CartaoProvisorio
        {
            id_Cartao = ID,
            id_TipoCartao = 2,
            PIN = PIN,
            dsc_Numero = Externo,
            dsc_Interno = Interno,
            dt_Validade = Validade,
            ind_Ativo = Ativo
        };
    }
    
    /// <summary>
    /// E.g. "7", 3 gives numbers 7, 8 and 9 with internals "0000000007" to "0000000009". A
    /// non-numeric start throws FormatException, zero gives an empty list and a negative count
    /// throws.
    /// </summary>
    public static List<CartaoProvisorio> CreateRange(string cartaoInicial, int quantidade, string validade)
    {
        return Enumerable.Range(0, quantidade).Select(i => long.Parse(cartaoInicial) + i)
            .Select(c => new CartaoProvisorio
            {
                dsc_Numero = c.ToString(),
                dsc_Interno = c.ToString().PadLeft(10, '0'),
                ind_Ativo = 0,
                id_TipoCartao = 2,
                dt_Validade = validade,
                PIN = null
            })
            .ToList();
    }
}
