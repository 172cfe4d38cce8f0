/*
 * Creates a facial equipment and then sends its configuration to the device. Access IDs from the
 * command are loaded onto the entity first, so they are saved with it. The base create handler
 * then persists the entity. Only if that succeeds is an operation log queued and the
 * device-specific send run. Send outcomes are added as warnings or information messages and do not
 * change the returned result, so an unreachable reader still leaves the record created.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.LogOperacao.Facial;
using PeldeTor.Domain.DomainMessages.Warnings;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.CriarEquipamentoFacial;

internal class CriarEquipamentoFacialCommandHandler : CreateHandler<EquipamentoFacial, CriarEquipamentoFacialCommand, IEquipamentoFacialRepository>
{
    private readonly IAcessosRepository _acessosRepository;
    private readonly IFacialService _facialService;

    public CriarEquipamentoFacialCommandHandler(IEquipamentoFacialRepository repository, IAcessosRepository acessosRepository, IFacialService facialService) : base(repository)
    {
        _acessosRepository = acessosRepository;
        _facialService = facialService;
    }

    public override async Task<Result<EquipamentoFacial>> Handle(CriarEquipamentoFacialCommand request, CancellationToken cancellationToken)
    {
        // No lookup happens when there are no IDs, so the entity keeps whatever Acessos it already
        // had.
        if (request.acessos is not null && request.acessos.Count > 0)
            request.equipamentoFacial.Acessos = await _acessosRepository.GetByIDsAsync(request.acessos, cancellationToken);

        Result<EquipamentoFacial> resultado = await base.Handle(request, cancellationToken);

        if (resultado.Sucesso)
        {
            // The log holds the saved record's name, type ID, URL and active flag.
            _repository.AddLogsOperacao(new() { FacialLogOperacao.FacialCriado(resultado.Dados.dsc_Facial, resultado.Dados.id_TipoFacial, resultado.Dados.dsc_URL, resultado.Dados.ind_Ativo) }, FuncoesEnum.Facial);

            // Type 2 goes to the Hikvision sender and types 3 and 4 go to the Dahua sender. Any
            // other type is saved without sending anything.
            switch (resultado.Dados.id_TipoFacial)
            {
                case 2:
                    List<string> resultadosHikvision = _facialService.EnviarConfiguracoesHikvision(resultado.Dados);

                    // If any result is the cancellation text, the reader is treated as offline and
                    // only the warning is added. The other messages are then dropped. Otherwise
                    // each message is passed on as information.
                    if (resultadosHikvision.Contains("A task was canceled"))
                        AddWarning(FacialWarnings.LeitorOfflineInformacoesNaoEnviadas());
                    else
                        foreach (string informacao in resultadosHikvision)
                            AddInformation(informacao);
                    break;
                case 3:
                case 4:
                    // An empty Dahua result is read as the reader being offline. A non-empty
                    // result is not reported at all.
                    if (_facialService.EnviarConfiguracoesDahua(resultado.Dados).Count() == 0)
                        AddWarning(FacialWarnings.LeitorOfflineInformacoesNaoEnviadas());

                    break;
                default:
                    break;
            }
        }

        return resultado;
    }
}
