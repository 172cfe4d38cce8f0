/*
 * Converts operator category permissions between domain entities and presentation models in both
 * directions. Incoming model lists become entities through the entity's factory. Entities, bare or
 * wrapped in a Result, become models that carry the category id and the read, change, include and
 * delete flags.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Operadores;

namespace PeldeTor.Presentation.Mappers;
public static class CategoriaOperadorMap
{
    /// <summary>
    /// Passes a fixed 0 as the factory's second argument for every item. A null list throws from
    /// Select, and an empty list yields an empty list.
    /// </summary>
    public static List<CategoriaOperador> ToDomain(this List<CategoriaOperadorModel> model)
    {
        return model
            .Select(c => CategoriaOperador.Create(c.Categoria, 0, c.Ler, c.Alterar, c.Incluir, c.Deletar))
            .ToList();
    }
    public static Result<List<CategoriaOperadorModel>> ToModel(this Result<List<CategoriaOperador>> domain)
    {
        // Status, success flag, messages and count are copied as they are. A null payload stays
        // null instead of being mapped.
        return new Result<List<CategoriaOperadorModel>>
        {
            StatusCode = domain.StatusCode,
            Sucesso = domain.Sucesso,
            Mensagens = domain.Mensagens,
            Quantidade = domain.Quantidade,
            Dados = domain.Dados == null ? null : domain.Dados
                .Select(c => new CategoriaOperadorModel
                {
                    Categoria = c.id_Categoria,
                    Incluir = c.ind_Incluir,
                    Alterar = c.ind_Alterar,
                    Deletar = c.ind_Deletar,
                    Ler = c.ind_Ler
                })
                .ToList()
        };
    }

    public static List<CategoriaOperadorModel> ToModel(this List<CategoriaOperador> domain)
    {
        return domain
            .Select(d => new CategoriaOperadorModel
            {
                Categoria = d.id_Categoria,
                Incluir = d.ind_Incluir,
                Alterar = d.ind_Alterar,
                Ler = d.ind_Ler,
                Deletar = d.ind_Deletar
            })
            .ToList();
    }
}
