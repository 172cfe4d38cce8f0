/*
 * Parameterless query record that the mediator pipeline answers with a List of Funcao.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Application.Use_Cases.Funcoes.Queries.GetAllFuncoes
{
    public record GetAllFuncoesQuery : IQuery<List<Funcao>>;
}
