/*
 * Composes the Portuguese audit-log sentences for card actions: creation and deletion of one or
 * many cards, card return, enabling a permanent card and card edits. The list-based methods choose
 * between singular and plural wording by count.
 */
namespace PeldeTor.Domain.DomainMessages.LogOperacao.Cartoes
{
    public static class CartoesLogOperacao
    {
        public static string CartoesCriados(List<string> cartoes)
        {
            // Exactly one card gives the singular sentence; an empty list goes to the plural
            // branch and ends in nothing after "cartões", and a null list throws when Count is
            // read.
            if (cartoes.Count == 1)
            {
                return $"O operador criou o cartão {cartoes[0]}";
            }
            else
            {
                return $"O operador criou os cartões {string.Join(", ", cartoes)}";
            }
        }
        public static string CartaoBaixado(string cartao, string PIN)
        {
            return $"O operador baixou o cartão {cartao} da pessoa com o PIN {PIN}";
        }
        /// <summary>
        /// This method picks singular or plural wording the same way as CartoesCriados above.
        /// </summary>
        public static string CartoesDeletados(List<string> cartoes)
        {
            if (cartoes.Count == 1)
            {
                return $"O operador deletou o cartão {cartoes[0]}";
            }
            else
            {
                return $"O operador deletou os cartões {string.Join(", ", cartoes)}";
            }
        }
        public static string CartaoPermanenteHabilitado(string cartao, string PIN)
        {
            return $"O operador habilitou o permanente {cartao} da pessoa com o PIN {PIN}";
        }
        /// <summary>
        /// A null ativo, or any null string argument, appears as empty text in the resulting
        /// sentence.
        /// </summary>
        public static string CartaoAlterado(int id, string tipo, string PIN, string interno, string externo, string validade, short? ativo)
        {
            return $"O operador alterou o cartão com o ID {id} para os seguintes valores: Tipo = {tipo}, PIN = {PIN}, Interno = {interno}, Externo = {externo}, Validade = {validade} e Ativo = {ativo}";
        }
    }
}
