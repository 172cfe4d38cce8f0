/*
 * Carries a list of FuncaoOperador entries to link to the operator given by ID_Operador;
 * ToEntities casts them to IBaseEntity for the generic multiple-create handling.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.AdicionarFuncoesAoOperador
{
    public record AdicionarFuncoesAoOperadorCommand : ICommandMultiple<List<FuncaoOperador>>
    {
        public List<FuncaoOperador> funcoes { get; set; }

        public int ID_Operador { get; set; }

        public List<IBaseEntity> ToEntities()
        {
            return funcoes.Cast<IBaseEntity>().ToList();
        }
    }
}
