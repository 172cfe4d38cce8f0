/*
 * Treats two Acesso values as equal when they are the same reference, or both non-null with equal
 * id and description; the hash uses the id alone, and null gives 0.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Comparers
{
    public class AcessoComparer : IEqualityComparer<Acesso>
    {
        public bool Equals(Acesso? x, Acesso? y)
        {
            return ReferenceEquals(x, y) || x is not null && y is not null && x.id_Acesso == y.id_Acesso && x.dsc_Acesso == y.dsc_Acesso;
        }

        public int GetHashCode(Acesso? acesso)
        {
            if (acesso is null)
            {
                return 0;
            }

            return acesso.id_Acesso.GetHashCode();
        }
    }
}
