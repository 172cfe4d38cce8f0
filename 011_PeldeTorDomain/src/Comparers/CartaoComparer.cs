using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Comparers
{
    /// <summary>
    /// Card equality on id and internal description only, for sets that hold each physical card
    /// once.
    /// </summary>
    public class CartaoComparer : IEqualityComparer<Cartao>
    {
        public bool Equals(Cartao? x, Cartao? y)
        {
            return ReferenceEquals(x, y) || x is not null && y is not null 
                && x.id_Cartao == y.id_Cartao && x.dsc_Interno == y.dsc_Interno;
        }

        public int GetHashCode(Cartao? cartao)
        {
            if (cartao is null)
            {
                return 0;
            }

            // The hash uses only the parts compared in Equals, so cards that are equal here hash
            // alike whatever number they hold.
            var hashId = cartao.id_Cartao.GetHashCode();
            var hashInterno = cartao.dsc_Interno.GetHashCode();

            // XOR is order-free and cheap; equal parts cancel to zero.
            return hashId ^ hashInterno;
        }
    }
}
