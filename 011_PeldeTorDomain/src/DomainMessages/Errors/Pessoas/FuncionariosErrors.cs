/*
 * Builds the Portuguese messages for employees used as visited persons: a PIN that is missing or
 * not usable as visited, and a visited PIN already linked to one or more visitor PINs.
 */
using System.Collections.Generic;

namespace PeldeTor.Domain.DomainMessages.Errors.Pessoas
{
    public static class FuncionariosErrors
    {
        public static string NaoEncontradoOUNaoEFuncionario(string PIN)
        {
            return $"A pessoa com o PIN {PIN} não foi encontrada ou não pode ser utilizada como visitado.";
        }

        public static string JaEstaAssociado(string PINVisitado, List<string> PINsVisitantes)
        {
            // One visitor PIN, such as ["12"], yields the singular text; ["12", "15"] yields the
            // plural text with "12, 15". An empty list also gets the plural text, with no PINs
            // listed.
            if (PINsVisitantes.Count == 1)
            {
                return $"O visitado com o PIN {PINVisitado} já está associado ao visitante com o PIN {PINsVisitantes[0]}.";
            }

            return $"O visitado com o PIN {PINVisitado} já está associado aos visitantes com os PINs {string.Join(", ", PINsVisitantes)}.";
        }
    }
}
