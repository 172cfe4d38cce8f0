/*
 * Lets hashed sets and Distinct treat report rows as one when PIN, area, date and facial device
 * all match. The hash XORs the four parts' hashes.
 */
using PeldeTor.Domain.Models.Relatorios;

namespace PeldeTor.Domain.Comparers
{
    public class QuantidadeAcessosComparer : IEqualityComparer<QuantidadeAcessos>
    {
        public bool Equals(QuantidadeAcessos? x, QuantidadeAcessos? y)
        {
            return ReferenceEquals(x, y) || x is not null && y is not null &&
                x.Pin == y.Pin && x.Area == y.Area && x.Data == y.Data && x.Facial == y.Facial;
        }

        public int GetHashCode(QuantidadeAcessos? acesso)
        {
            if (acesso is null)
            {
                return 0;
            }

            var hashAcesso = acesso.Pin.GetHashCode();
            var hashArea = acesso.Area.GetHashCode();
            var hashData = acesso.Data.GetHashCode();
            var hashFacial = acesso.Facial.GetHashCode();

            // The hash covers exactly the four parts Equals compares, so equal rows always hash
            // alike.
            return hashAcesso ^ hashArea ^ hashData ^ hashFacial;
        }
    }
}
