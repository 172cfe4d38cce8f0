/*
 * Handles the on/off command by finding the facial device by IP and answering 404 when none
 * matches. Otherwise it hands the requested status to the repository under the device's
 * dsc_Facial, pushes an event through the web socket service and reports 200. Both paths fill in
 * and return the Result held by BaseHandler.
 */
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.EquipamentoOnOff
{
    internal class EquipamentoOnOffCommandHandler : BaseHandler, ICommandHandler<EquipamentoOnOffCommand>
    {
        private readonly IWebSocketService _websocketService;
        private readonly IEquipamentoFacialRepository _equipamentoFacialRepository;

        public EquipamentoOnOffCommandHandler(IWebSocketService websocketService, IEquipamentoFacialRepository equipamentoFacialRepository)
        {
            _websocketService = websocketService;
            _equipamentoFacialRepository = equipamentoFacialRepository;
        }

        public async Task<Result> Handle(EquipamentoOnOffCommand request, CancellationToken cancellationToken)
        {
            var equipamento = await _equipamentoFacialRepository.GetByIPAsync(request.IP, cancellationToken);
            if (equipamento == null)
            {
                Result.Sucesso = false;
                Result.StatusCode = 404;
                return Result;
            }

            // The status is handed to the repository before the event goes out, so the event
            // reports a status the repository has already been told about.
            _equipamentoFacialRepository.EquipamentoStatus(equipamento.dsc_Facial, request.ON);

            // The event payload holds the device description and the area name, or an empty string
            // when the device has no area link. Its status is "ON" or "OFF" taken from request.ON,
            // so ON = false sends "OFF".
            var obj = new
            {
                equipamento = equipamento.dsc_Facial,
                area = equipamento.AreaEquipamentoFacial != null ? equipamento.AreaEquipamentoFacial.Area.dsc_Area : "",
                status = request.ON ? "ON" : "OFF"
            };

            await _websocketService.EnviarEvento(obj, cancellationToken);

            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
}
