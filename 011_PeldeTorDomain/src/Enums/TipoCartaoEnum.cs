/*
 * Card types 1 to 4; Permanentes is an alias of Permanente.
 */
namespace PeldeTor.Domain.Enums
{
    public enum TipoCartaoEnum
    {
        Permanente = 1,
        Provisorio = 2,
        Visitante = 3,
        Veiculo = 4,
        Permanentes = Permanente
    }
}
