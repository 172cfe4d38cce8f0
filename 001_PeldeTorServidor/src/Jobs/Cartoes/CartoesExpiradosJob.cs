using Quartz;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Servidor.Jobs.Cartoes
{
    /// <summary>
    /// On the Quartz:CartoesExpirados schedule: every card past its validity that still has a
    /// holder is written off (Desassociar), and the holders are removed from the facial
    /// terminals, as a card write-off from the API does (BaixarCartaoEvent).
    /// </summary>
    [DisallowConcurrentExecution]
    public class CartoesExpiradosJob : IJob
    {
        private readonly ICartoesRepository _cartoesRepository;
        private readonly IFacialService _facialService;
        private readonly ILogger<CartoesExpiradosJob> _logger;

        public CartoesExpiradosJob(ICartoesRepository cartoesRepository, IFacialService facialService, ILogger<CartoesExpiradosJob> logger)
        {
            _cartoesRepository = cartoesRepository;
            _facialService = facialService;
            _logger = logger;
        }

        public async Task Execute(IJobExecutionContext context)
        {
            var cartoes = await _cartoesRepository.GetExpiradosAsync(context.CancellationToken);
            var pessoas = new List<Pessoa>();

            foreach (var cartao in cartoes)
            {
                // The holder and their cards are copied before the write-off, as
                // BaixarCartaoCommandHandler does, so a terminal that cannot be reached still
                // queues the removal with the card's number.
                var pessoa = (Pessoa)cartao.Pessoa.ShallowCopy();
                pessoa.Cartoes = pessoa.Cartoes.Select(c => (Cartao)c.ShallowCopy()).ToList();
                pessoas.Add(pessoa);

                _logger.LogInformation("Cartão {Cartao} do PIN {PIN} expirado em {Validade}: baixado", cartao.dsc_Interno, pessoa.PIN, cartao.dt_Validade);
                await _cartoesRepository.BaixarCartaoAsync(cartao.id_Cartao, context.CancellationToken);
            }

            if (pessoas.Count > 0)
                await _facialService.EnvioFacialAsync(null, pessoas.DistinctBy(p => p.PIN).ToList(), TipoOperacaoFacialEnum.Delete, context.CancellationToken);
        }
    }
}
