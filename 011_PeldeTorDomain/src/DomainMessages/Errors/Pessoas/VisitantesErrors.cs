/*
 * Supplies the Portuguese messages for visitor errors: operator permission refusals, a PIN that is
 * missing or not usable as visitor, a visitor already linked to visited PINs, and the rules that
 * visitors have neither company nor department. Each static method formats its arguments into a
 * fixed sentence and shares no state.
 */
using System.Collections.Generic;

namespace PeldeTor.Domain.DomainMessages.Errors.Pessoas
{
    public static class VisitantesErrors
    {
        public static string NaoPodeCriarVisitantes(string operador)
        {
            return $"O operador {operador} não tem permissão para criar novos visitantes no sistema.";
        }

        public static string NaoPodeAlterarVisitantes(string operador)
        {
            return $"O operador {operador} não tem permissão para alterar os visitantes do sistema.";
        }

        public static string NaoPodeDeletarVisitantes(string operador)
        {
            return $"O operador {operador} não tem permissão para deletar os visitantes do sistema.";
        }

        public static string NaoPodeLerVisitantes(string operador)
        {
            return $"O operador {operador} não tem permissão para ler os visitantes do sistema.";
        }

        public static string NaoEncontradoOUNaoEVisitante(string PIN)
        {
            return $"A pessoa com o PIN {PIN} não foi encontrada ou não pode ser utilizada como visitante.";
        }

        /// <summary>
        /// Mirrors FuncionariosErrors.JaEstaAssociado from the visitor side: a single visited PIN,
        /// such as ["7"], gets the singular text, while ["7", "9"] gets the plural text joined as
        /// "7, 9"; an empty list reaches the plural form.
        /// </summary>
        public static string JaEstaAssociado(string PINVisitante, List<string> PINsVisitados)
        {
            if (PINsVisitados.Count == 1)
            {
                return $"O visitante com o PIN {PINVisitante} já está associado ao visitado com o PIN {PINsVisitados[0]}.";
            }

            return $"O visitante com o PIN {PINVisitante} já está associado aos visitados com os PINs {string.Join(", ", PINsVisitados)}.";
        }


        public static string NaoPodeTerEmpresa()
        {
            return "Vistantes não podem ser associados a uma empresa do sistema.";
        }

        public static string NaoPodeTerDepartamento()
        {
            return "Vistantes não podem ser associados a um departamento do sistema.";
        }
    }
}
