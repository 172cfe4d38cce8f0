/*
 * Empty notification whose type alone makes CategoriasEventHandler clear cache keys.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.Categorias.Events.DeletarCategoria
{
    public record DeletarCategoriaEvent : INotification
    {
    }
}
