/*
 * Carries a request to link a list of CategoriaOperador entries to the operator given by
 * ID_Operador. ToEntities hands those entries to the generic multiple-create handling as
 * IBaseEntity, and Event holds the notification that the handler assigns after a successful run.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Application.Use_Cases.Operadores.Events.AdicionarCategoriasAoOperador;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.AdicionarCategoriasAoOperador
{
    public record AdicionarCategoriasAoOperadorCommand : ICommandMultiple<List<CategoriaOperador>>, IPublishEvent
    {
        public List<CategoriaOperador> categorias { get; set; }

        public int ID_Operador { get; set; }

        public INotification Event { get; set; }

        public List<IBaseEntity> ToEntities()
        {
            return categorias.Cast<IBaseEntity>().ToList();
        }
    }
}
