/*
 * Builds Portuguese warning texts for cards: IDs not found, a person without a permanent card, and
 * no card available to assign.
 */
namespace PeldeTor.Domain.DomainMessages.Warnings
{
    public static class CartoesWarnings
    {
        public static string CartoesNaoEncontrados(List<int> ids)
        {
            // One ID gives the singular sentence; an empty list gives the plural one with no IDs
            // after "IDs".
            if (ids.Count == 1)
            {
                return $"O cartão com o ID {ids[0]} não foi encontrado";
            }
            else
            {
                return $"Os cartões com os IDs {String.Join(", ", ids)} não foram encontrados";
            }
        }
        public static string NaoTemPermanente(string PIN)
        {
            return $"A pessoa com o PIN {PIN} não tem um cartão permanente associado.";
        }
        public static string NenhumCartaoDisponivel()
        {
            return "Nenhum cartão disponível no momento para ser associado.";
        }
    }
}
