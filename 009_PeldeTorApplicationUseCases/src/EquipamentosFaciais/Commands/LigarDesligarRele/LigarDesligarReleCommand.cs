/*
 * Request handled by LigarDesligarReleCommandHandler: id_Facial selects the EquipamentoFacial, and
 * Ligar picks LigarRele when true or DesligarRele when false.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.LigarDesligarRele
{
    public record LigarDesligarReleCommand : ICommand
    {
        public bool Ligar { get; set; }
        public int id_Facial { get; set; }

        public IBaseEntity ToEntity()
        {
            throw new NotImplementedException();
        }
    }
}
