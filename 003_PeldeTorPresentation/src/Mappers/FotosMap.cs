/*
 * Converts photos between base64 text in the model and raw bytes in the domain entity, in both
 * directions.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Presentation.Messages.Responses.Fotos;

namespace PeldeTor.Presentation.Mappers
{
    public static class FotosMap
    {
        /// <summary>
        /// Every photo gets the same PIN. Convert.FromBase64String throws on malformed input, so
        /// one bad photo fails the whole list.
        /// </summary>
        public static List<Foto> ToDomain(this List<FotoModel> fotos, string PIN) =>
            fotos.Select(f => Foto.Create(PIN, Convert.FromBase64String(f.dsc_HashFoto), f.dsc_Sequencia)).ToList();

        /// <summary>
        /// Encodes the bytes back to base64 and copies the sequence unchanged.
        /// </summary>
        public static List<FotoModel> ToModel(this List<Foto> fotos, string PIN) =>
            fotos.Select(f => new FotoModel
            {
                dsc_HashFoto = Convert.ToBase64String(f.dsc_HashFoto),
                dsc_Sequencia = f.dsc_Sequencia

            }).ToList();

    }
}
