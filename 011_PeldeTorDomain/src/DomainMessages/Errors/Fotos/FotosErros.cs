/*
 * Formats the two photo errors, an invalid index and an empty photo at an index, by writing the
 * short index value into a fixed Portuguese sentence.
 */
namespace PeldeTor.Domain.DomainMessages.Errors.Fotos
{
    public static class FotosErros
    {
        public static string IndiceInvalido(short indice)
        {
            return $"O índice {indice} especificado para a foto é inválido.";
        }

        public static string FotoVazia(short indice)
        {
            return $"A foto no índice {indice} está vazia.";
        }
    }
}
