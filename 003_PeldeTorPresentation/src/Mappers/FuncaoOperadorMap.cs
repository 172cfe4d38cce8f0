/*
 * Maps operator function permissions between models and domain entities, for both bare lists and
 * Result-wrapped lists. Each permission is a function ID plus read, change, include and delete
 * flags.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Operadores;

namespace PeldeTor.Presentation.Mappers
{
    public static class FuncaoOperadorMap
    {
        /// <summary>
        /// Create takes positional arguments: the function ID, a fixed 0, then Ler, Alterar,
        /// Incluir and Deletar in that order. Swapping any of these would silently grant the wrong
        /// permission.
        /// </summary>
        public static List<FuncaoOperador> ToDomain(this List<FuncaoOperadorModel> model) => model.Select(f =>
            Domain.Entities.FuncaoOperador.Create(f.Funcao, 0, f.Ler, f.Alterar, f.Incluir, f.Deletar)).ToList();

        /// <summary>
        /// Copies the envelope unchanged and keeps a null payload null. Each entity's id_Funcao and
        /// four flags go to the matching model properties.
        /// </summary>
        public static Result<List<FuncaoOperadorModel>> ToModel(this Result<List<FuncaoOperador>> domain) => 
            new()
            {
                StatusCode = domain.StatusCode,
                Sucesso = domain.Sucesso,
                Mensagens = domain.Mensagens,
                Quantidade = domain.Quantidade,
                Dados = domain.Dados is null ? null : domain.Dados.Select(f => new FuncaoOperadorModel
                {
                    Funcao = f.id_Funcao,
                    Incluir = f.ind_Incluir,
                    Alterar = f.ind_Alterar,
                    Deletar = f.ind_Deletar,
                    Ler = f.ind_Ler
                }).ToList()
            };

        /// <summary>
        /// Performs the same field mapping on a bare list with no Result envelope. An empty list
        /// yields an empty list.
        /// </summary>
        public static List<FuncaoOperadorModel> ToModel(this List<FuncaoOperador> domain) => domain.Select(d =>
            new FuncaoOperadorModel
            {
                Funcao = d.id_Funcao,
                Incluir = d.ind_Incluir,
                Alterar = d.ind_Alterar,
                Ler = d.ind_Ler,
                Deletar = d.ind_Deletar
            }).ToList();
    }
}
