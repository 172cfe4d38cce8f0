/*
 * Compares photos on id and photo hash, with null equal only to null; the hash XORs those same two
 * values, and null gives 0.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Comparers
{
    public class FotoComparer : IEqualityComparer<Foto>
    {
        public bool Equals(Foto? x, Foto? y)
        {
            return ReferenceEquals(x, y) || x is not null && y is not null
                && x.id_Foto == y.id_Foto && x.dsc_HashFoto == y.dsc_HashFoto;
        }

        public int GetHashCode(Foto? foto)
        {
            if (foto is null)
            {
                return 0;
            }

            var hashId = foto.id_Foto.GetHashCode();
            var hashHash = foto.dsc_HashFoto.GetHashCode();

            return hashId ^ hashHash;
        }
    }
}
