using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Models.Cartoes;

/// <summary>
/// Card subtype with id_TipoCartao 1.
/// </summary>
public class CartaoPermanente : Cartao
{
    public static CartaoPermanente Create(int ID, string PIN, string Externo, string Interno, string Validade, short? Ativo)
    {
        return new CartaoPermanente
        {
            id_Cartao = ID,
            id_TipoCartao = 1,
            PIN = PIN,
            dsc_Numero = Externo,
            dsc_Interno = Interno,
            dt_Validade = Validade,
            ind_Ativo = Ativo
        };
    }
    
    /// <summary>
    /// Builds quantidade consecutive unassigned, inactive cards. E.g. "123", 2 gives numbers 123
    /// and 124, internals "0000000123" and "0000000124". cartaoInicial may have up to ten digits
    /// (a long); leading zeros in it are dropped from dsc_Numero.
    /// </summary>
    public static List<CartaoPermanente> CreateRange(string cartaoInicial, int quantidade, string validade)
    {
        return Enumerable.Range(0, quantidade).Select(i => long.Parse(cartaoInicial) + i)
            .Select(c => new CartaoPermanente
            {
                dsc_Numero = c.ToString(),
                dsc_Interno = c.ToString().PadLeft(10, '0'),
                ind_Ativo = 0,
                id_TipoCartao = 1,
                dt_Validade = validade,
                PIN = null
            })
            .ToList();
    }
}
