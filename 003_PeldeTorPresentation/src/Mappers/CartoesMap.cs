using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Cartoes;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Cartoes;

namespace PeldeTor.Presentation.Mappers
{
    internal static class CartoesMap
    {
        /// <summary>
        /// A null Dados gives a null payload while StatusCode, Mensagens, Sucesso and Quantidade
        /// are copied unchanged.
        /// </summary>
        internal static Result<CartaoModel> ToModel(this Result<Cartao> cartao)
        {
            return new Result<CartaoModel>()
            {
                StatusCode = cartao.StatusCode,
                Dados = cartao.Dados != null ? new CartaoModel()
                {
                    ID = cartao.Dados.id_Cartao,
                    Externo = cartao.Dados.dsc_Numero,
                    Interno = cartao.Dados.dsc_Interno,
                    Ativo = cartao.Dados.ind_Ativo,
                    PIN = cartao.Dados.PIN,
                    TipoCartao = cartao.Dados.id_TipoCartao,
                    Validade = cartao.Dados.dt_Validade
                } : null,
                Mensagens = cartao.Mensagens,
                Sucesso = cartao.Sucesso,
                Quantidade = cartao.Quantidade
            };
        }

        /// <summary>
        /// A null list stays null; an empty list maps to an empty list.
        /// </summary>
        internal static Result<List<CartaoModel>> ToModel(this Result<List<Cartao>> cartoes)
        {
            return new Result<List<CartaoModel>>()
            {
                StatusCode = cartoes.StatusCode,
                Dados = cartoes.Dados == null ? null : cartoes.Dados.Select(c => new CartaoModel()
                {
                    ID = c.id_Cartao,
                    Externo = c.dsc_Numero,
                    Interno = c.dsc_Interno,
                    Ativo = c.ind_Ativo,
                    PIN = c.PIN,
                    TipoCartao = c.id_TipoCartao,
                    Validade = c.dt_Validade
                }).ToList(),
                Mensagens = cartoes.Mensagens,
                Sucesso = cartoes.Sucesso,
                Quantidade = cartoes.Quantidade
            };
        }

        /// <summary>
        /// The same seven-field mapping appears in all four ToModel overloads, so a new card field
        /// must be added to each.
        /// </summary>
        public static List<CartaoModel> ToModel(this List<Cartao> cartoes)
        => cartoes.Select(c => new CartaoModel()
        {
            ID = c.id_Cartao,
            Externo = c.dsc_Numero,
            Interno = c.dsc_Interno,
            Ativo = c.ind_Ativo,
            PIN = c.PIN,
            TipoCartao = c.id_TipoCartao,
            Validade = c.dt_Validade
        }).ToList();

        internal static CartaoModel ToModel(this Cartao cartao)
        => new()
        {
            ID = cartao.id_Cartao,
            Externo = cartao.dsc_Numero,
            Interno = cartao.dsc_Interno,
            Ativo = cartao.ind_Ativo,
            PIN = cartao.PIN,
            TipoCartao = cartao.id_TipoCartao,
            Validade = cartao.dt_Validade
        };

        /// <summary>
        /// Cards whose TipoCartao is not 1 to 4 are skipped without error, so the result can be
        /// shorter than the input: types 1, 5 and 3 yield two cards, a CartaoPermanente and a
        /// CartaoVisitante.
        /// </summary>
        public static List<Cartao> ToDomain(this List<CartaoModel> cartoes)
        {
            List<Cartao> result = new();
            foreach (var c in cartoes)
            {
                // Each case passes the same six values in the same order; only the factory class
                // differs.
                switch (c.TipoCartao)
                {
                    case 1: result.Add(CartaoPermanente.Create(c.ID, c.PIN, c.Externo, c.Interno, c.Validade, c.Ativo)); break;
                    case 2: result.Add(CartaoProvisorio.Create(c.ID, c.PIN, c.Externo, c.Interno, c.Validade, c.Ativo)); break;
                    case 3: result.Add(CartaoVisitante.Create(c.ID, c.PIN, c.Externo, c.Interno, c.Validade, c.Ativo)); break;
                    case 4: result.Add(CartaoVeiculo.Create(c.ID, c.PIN, c.Externo, c.Interno, c.Validade, c.Ativo)); break;
                    default: break;
                }
            }
            return result;
        }
    }
}
