/*
 * Carries the fields of a new Acesso as a MediatR request whose response is a Result<Acesso>, and
 * turns them into the domain entity through Acesso.Create.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.AdicionarAcesso
{
    public record AdicionarAcessoCommand : ICommand<Acesso>, IRequest<Result<Acesso>>
    {
        public string? dsc_Acesso { get; set; }
        /// <summary>
        /// Each weekday flag, like the holiday and double-entry flags below, is a nullable short,
        /// and nothing in this record checks its value.
        /// </summary>
        public short? ind_Domingo { get; set; }
        public short? ind_Segunda { get; set; }
        public short? ind_Terca { get; set; }
        public short? ind_Quarta { get; set; }
        public short? ind_Quinta { get; set; }
        public short? ind_Sexta { get; set; }
        public short? ind_Sabado { get; set; }
        public short? ind_Feriado { get; set; }
        public short? ind_DuplaEntrada { get; set; }
        public string? hr_HoraInicial { get; set; }
        public string? hr_HoraFinal { get; set; }

        public IBaseEntity ToEntity()
        {
            // Arguments reach Acesso.Create by position, so their order has to match its parameter
            // list exactly.
            return Acesso.Create(dsc_Acesso, ind_Domingo, ind_Segunda, ind_Terca, ind_Quarta, ind_Quinta, ind_Sexta, ind_Sabado, ind_Feriado, ind_DuplaEntrada, hr_HoraInicial, hr_HoraFinal);
        }
    }
}
