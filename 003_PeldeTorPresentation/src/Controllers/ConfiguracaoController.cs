/*
 * Declares an empty internal class with no members or attributes.
 */
namespace PeldeTor.Presentation.Controllers
{
    internal class ConfiguracaoController { }
}
