/*
 * Converts strings with Criptografar and back with Descriptografar, and gives a bool from Comparar
 * for two strings.
 */
namespace PeldeTor.Domain.Interfaces.Services
{
    public interface ICriptografiaService
    {
        string Criptografar(string txt);
        string Descriptografar(string txt);
        bool Comparar(string txt, string txt2);
    }
}
