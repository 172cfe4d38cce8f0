using Newtonsoft.Json;
using Quartz;
using RestSharp;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Servidor.Jobs.EquipamentosFaciais.MonitorarEquipamentosFaciais
{
    /// <summary>
    /// Every 10 s: each active facial terminal is checked and the API, which keeps the state in
    /// memory, is told whether it is on and how many people it holds. A terminal that answers is
    /// sent what was queued for it while it could not be reached (TB_PENDENCIASFACIAL, 50 at a
    /// time), and the row keeps the time it went off or came back.
    /// </summary>
    [DisallowConcurrentExecution]
    public class MonitorarEquipamentosFaciaisJob : IJob
    {
        private readonly IEquipamentoFacialRepository _equipamentoFacialRepository;
        private readonly IPendenciasFacialRepository _pendenciasFacialRepository;
        private readonly IFacialService _facialService;
        private readonly ILogger<MonitorarEquipamentosFaciaisJob> _logger;

        public MonitorarEquipamentosFaciaisJob(IEquipamentoFacialRepository equipamentoFacialRepository, IPendenciasFacialRepository pendenciasFacialRepository,
            IFacialService facialService, ILogger<MonitorarEquipamentosFaciaisJob> logger)
        {
            _equipamentoFacialRepository = equipamentoFacialRepository;
            _pendenciasFacialRepository = pendenciasFacialRepository;
            _facialService = facialService;
            _logger = logger;
        }

        public async Task Execute(IJobExecutionContext context)
        {
            var equipamentos = await _equipamentoFacialRepository.GetAllAtivosAsync(context.CancellationToken);

            foreach (var equipamento in equipamentos)
            {
                try
                {
                    await MonitorarAsync(equipamento, context.CancellationToken);
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Falha ao monitorar o equipamento facial {Equipamento}", equipamento.dsc_Facial);
                }
            }
        }

        private async Task MonitorarAsync(EquipamentoFacial equipamento, CancellationToken cancellationToken)
        {
            bool online = !_facialService.CheckIfEquipmentIsOff(equipamento);

            await API.Call("Eventos/EquipamentoOnOff", Method.POST, Worker._cancellationToken,
                JsonConvert.SerializeObject(new { IP = equipamento.dsc_URL, ON = online }));

            // The later of the two times tells the state last recorded (yyyyMMddHHmmss sorts as
            // text); only a change is written.
            bool registradoOffline = string.CompareOrdinal(equipamento.dsc_DataHoraOffline, equipamento.dsc_DataHoraOnline) > 0;
            if (online == registradoOffline)
            {
                _logger.LogInformation("O equipamento facial {Equipamento} está {Estado}", equipamento.dsc_Facial, online ? "online" : "offline");
                await _equipamentoFacialRepository.AtualizarOnlineOfflineDataHoraAsync(equipamento.id_Facial, DateTime.Now.ToString("yyyyMMddHHmmss"), online, false, cancellationToken);
            }

            if (!online)
                return;

            await EnviarPendenciasAsync(equipamento, cancellationToken);

            await API.Call("Eventos/AtualizarQuantidadePessoas", Method.POST, Worker._cancellationToken,
                JsonConvert.SerializeObject(new { IP = equipamento.dsc_URL, Quantidade = _facialService.PessoasCount(equipamento) }));
        }

        private async Task EnviarPendenciasAsync(EquipamentoFacial equipamento, CancellationToken cancellationToken)
        {
            var pendencias = await _pendenciasFacialRepository.GetPendenciasByEquipamentosAsync(equipamento.id_Facial, cancellationToken);
            if (pendencias.Count == 0)
                return;

            // Sent in the order queued, one call per run of the same operation, so an insert and a
            // later delete of the same person end as the delete.
            var lotes = new List<(string Operacao, List<Pessoa> Pessoas)>();
            foreach (var pendencia in pendencias)
            {
                if (lotes.Count > 0 && lotes[^1].Operacao == pendencia.dsc_operacao)
                    lotes[^1].Pessoas.Add(pendencia.Pessoa);
                else
                    lotes.Add((pendencia.dsc_operacao, new List<Pessoa> { pendencia.Pessoa }));
            }

            foreach (var lote in lotes)
                await _facialService.EnvioFacialAsync(new List<EquipamentoFacial> { equipamento }, lote.Pessoas,
                    Enum.Parse<TipoOperacaoFacialEnum>(lote.Operacao), cancellationToken);

            // What fails again is queued anew by FacialService, so the ones taken are removed.
            _pendenciasFacialRepository.Delete(pendencias);
            _logger.LogInformation("{Quantidade} pendência(s) enviada(s) ao equipamento facial {Equipamento}", pendencias.Count, equipamento.dsc_Facial);
        }
    }
}
