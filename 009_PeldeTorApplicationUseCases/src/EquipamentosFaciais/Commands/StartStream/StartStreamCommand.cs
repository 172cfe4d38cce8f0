/*
 * Request for StartStreamCommandHandler; every field, including the optional alturaVideo and
 * larguraVideo and the outputStream, is handed unchanged to IRTSPService.PlayStream.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.StartStream
{
    public record StartStreamCommand : ICommand
    {
        public int idFacial { get; set; }
        public int? alturaVideo { get; set; }
        public int? larguraVideo { get; set; }
        public Stream outputStream { get; set; }

        public IBaseEntity ToEntity()
        {
            throw new NotImplementedException();
        }
    }
}
