/*
 * Command listing facial equipment IDs and access IDs; the handler treats an empty list as all
 * active equipment or all accesses.
 */
using System.Collections.Generic;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.EnviarHorariosDeAcesso
{
    public record EnviarHorariosDeAcessoCommand : ICommand
    {
        public List<int> equipamentos { get; set; }
        public List<int> acessos { get; set; }
    }
}
