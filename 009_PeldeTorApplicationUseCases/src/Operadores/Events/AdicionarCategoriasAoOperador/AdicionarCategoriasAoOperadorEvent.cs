/*
 * Empty MediatR notification; its handler reacts by clearing cached person-filter keys.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.Operadores.Events.AdicionarCategoriasAoOperador;
public record AdicionarCategoriasAoOperadorEvent() : INotification
{
}
