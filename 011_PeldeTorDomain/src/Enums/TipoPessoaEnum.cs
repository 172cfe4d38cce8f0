/*
 * Person types: Funcionario is 1 and Visitante is 2.
 */
namespace PeldeTor.Domain.Enums
{
    public enum TipoPessoaEnum
    {
        Funcionario = 1,
        Visitante = 2
    }
}
