/*
 * Carries the fields for changing an Acesso record and turns them into a new Acesso through the
 * domain factory. It also holds an Event slot that its handler fills once the change succeeds.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.AtualizarAcesso
{
    public record AtualizarAcessoCommand : ICommand<Acesso>, IPublishEvent
    {
        public int ID { get; set; }
        public string? dsc_Acesso { get; set; }
        public short? ind_Domingo { get; set; }
        public short? ind_Segunda { get; set; }
        public short? ind_Terca { get; set; }
        public short? ind_Quarta { get; set; }
        public short? ind_Quinta { get; set; }
        public short? ind_Sexta { get; set; }
        public short? ind_Sabado { get; set; }
        public short? ind_Feriado { get; set; }
        public short? ind_DuplaEntrada { get; set; }
        public string hr_HoraInicial { get; set; } = null;
        public string hr_HoraFinal { get; set; } = null;
        public INotification? Event { get; set; }

        /// <summary>
        /// Passes the descriptive fields to Acesso.Create in the factory's order, from dsc_Acesso
        /// through the day flags to the two hour strings. ID and Event are not passed, so the built
        /// entity carries neither.
        /// </summary>
        public Domain.Interfaces.Domain.IBaseEntity ToEntity()
        {  
            return Domain.Entities.Acesso.Create(
                dsc_Acesso, 
                ind_Domingo, 
                ind_Segunda, 
                ind_Terca, 
                ind_Quarta, 
                ind_Quinta, 
                ind_Sexta, 
                ind_Sabado, 
                ind_Feriado, 
                ind_DuplaEntrada, 
                hr_HoraInicial, 
                hr_HoraFinal
            );
        }
    }
}
