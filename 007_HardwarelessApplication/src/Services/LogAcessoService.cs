using Hardwareless.Application.DTOs;
using Hardwareless.Application.Interfaces;
using Hardwareless.Domain.Entities;
using Hardwareless.Domain.Interfaces;

namespace Hardwareless.Application.Services;

/// <summary>
/// Writes an access to the access log and, on T-Connect, also sends it to the T-Connect API as an
/// external event.
/// </summary>
public class LogAcessoService : ILogAcessoService
{
    private readonly ILogAcessoRepository _repository;
    private readonly IEventoTConnectHttpService _eventoService;

    public LogAcessoService(ILogAcessoRepository repository, IEventoTConnectHttpService eventoService)
    {
        _repository = repository;
        _eventoService = eventoService;
    }

    public async Task GravarLogAccesso(LogAcesso acesso, string sistema)
    {
        await _repository.AddAsync(acesso);

        if (sistema == "TCONNECT")
        {
            await _eventoService.EnviarEventoAsync(new EventoTConnect
            {
                PIN = acesso.PIN,
                Nome = acesso.Nome,
                Cartao = acesso.IdeNumInterno,
                Area = acesso.Area,
                Foto = acesso.Foto,
                EquipamentoFacial = acesso.EquipamentoFacial,
                AcessoRealizado = acesso.AcessoRealizado,
                Mensagem = Util.RetornarMensagemAcesso(acesso.ResNumero ?? 0, sistema)
            });
        }
    }
}
