/*
 * Notification carrying the created category; CategoriasEventHandler reads only its id.
 */
using MediatR;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Application.Use_Cases.Categorias.Events.CriarCategoria
{
    public record CriarCategoriaEvent : INotification
    {
        public Categoria categoria { get; set; }
    }
}
