/*
 * Holds the Portuguese messages for role errors, choosing singular or plural wording for missing
 * role IDs and giving fixed texts for a read refusal and an empty registry.
 */
using System;
using System.Collections.Generic;

namespace PeldeTor.Domain.DomainMessages.Errors.Funcoes
{
    public static class FuncoesErrors
    {
        public static string FuncoesNaoExistem(List<int> funcoes)
        {
            // With one ID, as in [4], the singular sentence names funcoes[0]; two or more, as in
            // [4, 9], reach the plural one joined as "4, 9". An empty list also gets the plural
            // form with a blank ID slot, and a null list throws at Count.
            if (funcoes.Count == 1)
            {
                return $"A função com o seguinte ID: {funcoes[0]} não existe no sistema";

            }

            return $"As funções com os seguintes IDs: {String.Join(", ", funcoes)} não existem no sistema";
        }

        public static string NaoPodeLer(string operador)
        {
            return $"O operador {operador} não tem permissão para visualizar as funções do sistema.";
        }

        public static string NenhumaFuncaoCadastrada()
        {
            return "Nenhuma função cadastrada no sistema";
        }
    }
}
