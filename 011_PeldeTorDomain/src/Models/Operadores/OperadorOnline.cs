/*
 * Pairs an operator with an IP address, both held as text.
 */
namespace PeldeTor.Domain.Models.Operadores
{
    public class OperadorOnline
    {
        public string Operador { get; set; }
        public string IP { get; set; }
    }
}
