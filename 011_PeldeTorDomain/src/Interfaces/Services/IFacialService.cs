using System.Collections.Concurrent;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;

namespace PeldeTor.Domain.Interfaces.Services
{
    public interface IFacialService
    {
        /// <summary>
        /// Realiza o envio das fotos, logins, senhas e cartões para os equipamentos
        /// </summary>
        /// <param name="pessoas">Lista de pessoas para o envio, caso null será enviado para todos os equipamentos/pessoas</param>
        /// <param name="equipamentos">Lista de equipamentos para o envio, caso null será enviado para todos os que precisam atualizar</param>
        /// <param name="operacao">Se esse parametro for definido "Deletar" será realizado a remoção da foto do equipamento</param>
        Task<ConcurrentDictionary<string, List<PeldeTor.Domain.Shared.Mensagens>>> EnvioFacialAsync(List<EquipamentoFacial> equipamentos, List<Pessoa> pessoas, TipoOperacaoFacialEnum operacao, CancellationToken cancellationToken);
        /// <summary>
        /// Sends access schedules and holidays; the result maps each terminal to its error
        /// messages.
        /// </summary>
        Task<ConcurrentDictionary<string, List<string>>> EnvioHorariosAsync(List<EquipamentoFacial> equipamentos, List<Acesso> acessos, List<Feriado> feriados, CancellationToken cancellationToken);
        /// <summary>
        /// Sets the clock on a Dahua terminal.
        /// </summary>
        dynamic SetDahuaTime(EquipamentoFacial equipamento);
        bool CheckIfEquipmentIsOff(EquipamentoFacial equipamento);
        /// <summary>
        /// Dates go in as strings, so their format must match what the terminal expects.
        /// </summary>
        dynamic RecuperarLogsAcesso(EquipamentoFacial equipamento, string dataInicio, string dataFim);
        long PessoasCount(EquipamentoFacial equipamento);
        /// <summary>
        /// Dahua and Hikvision terminals are configured through separate methods with different
        /// return types.
        /// </summary>
        IEnumerable<dynamic> EnviarConfiguracoesDahua(EquipamentoFacial equipamento);
        dynamic DesligarRele(EquipamentoFacial equipamento);
        /// <summary>
        /// LigarRele and DesligarRele switch the terminal's relay that drives the door or gate.
        /// </summary>
        dynamic LigarRele(EquipamentoFacial equipamento);
        dynamic ImportarPessoasFacial(EquipamentoFacial equipamento);
        List<string> EnviarConfiguracoesHikvision(EquipamentoFacial equipamento);
        /// <summary>
        /// serialNo identifies the Hikvision event or door for this release.
        /// </summary>
        dynamic LiberarAcessoHikvision(EquipamentoFacial equipamentoFacial, int serialNo);
        /// <summary>
        /// Clears anti-passback for the person with this PIN at the given url so they can pass
        /// again.
        /// </summary>
        Task<dynamic> LiberarAntiPassBackHikvision(string url, string PIN, CancellationToken cancellationToken);
    }
}
