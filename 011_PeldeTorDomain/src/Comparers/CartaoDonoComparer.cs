/*
 * Compares cards on id, internal code, PIN and active flag, with null equal only to null. The hash
 * XORs id, internal code and PIN, with a null PIN counting as 0.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Comparers
{
    public class CartaoDonoComparer : IEqualityComparer<Cartao>
    {
        public bool Equals(Cartao? x, Cartao? y)
        {
            return ReferenceEquals(x, y) || x is not null && y is not null
                && x.id_Cartao == y.id_Cartao && x.dsc_Interno == y.dsc_Interno && x.PIN == y.PIN
                && x.ind_Ativo == y.ind_Ativo;
        }

        public int GetHashCode(Cartao? cartao)
        {
            if (cartao is null)
            {
                return 0;
            }

            var hashId = cartao.id_Cartao.GetHashCode();
            var hashInterno = cartao.dsc_Interno.GetHashCode();
            // Two cards that differ only in ind_Ativo get the same hash but are still unequal, so
            // a hashed set keeps both.
            var hashPIN = cartao.PIN is null ? 0 : cartao.PIN.GetHashCode();

            // The number stays out of the hash, as Equals does not compare it.
            return hashId ^ hashInterno ^ hashPIN;
        }
    }
}
