using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Cartoes.Commands.AtualizarCartao;

/// <summary>
/// Handles a card update and, on success, raises an event listing the affected card types and
/// writes an operation log entry.
/// </summary>
internal class AtualizarCartaoCommandHandler : UpdateHandler<Cartao, AtualizarCartaoCommand, ICartoesRepository>
{
    private List<int> _tipos = new List<int>();
    public AtualizarCartaoCommandHandler(ICartoesRepository repository) : base(repository, Domain.DomainMessages.Errors.Cartoes.CartoesErrors.NaoEncontrado) { }

    public override async Task<Result<Cartao>> Handle(AtualizarCartaoCommand request, CancellationToken cancellationToken)
    {
        _entity = await _repository.GetByIdAsync(request.ID, cancellationToken);

        // When the type changes, both old and new types are recorded, so listeners can refresh
        // each one. An unknown card is left to the base handler, which answers 404.
        if (_entity != null && _entity.id_TipoCartao != request.TipoCartao)
        {
            _tipos.AddRange(new List<int>() { _entity.id_TipoCartao, request.TipoCartao });
        }
        else
        {
            _tipos.AddRange(new List<int>() { request.TipoCartao });
        }

        var result = await base.Handle(request, cancellationToken);

        if (result.Sucesso)
        {
            // The event is attached only after a successful update, so a failed update raises
            // none.
            request.Event = new Events.AtualizarCartao.AtualizarCartaoEvent()
            {
                tipos = _tipos
            };
            // dt_Validade is read as yyyyMMdd and rewritten as dd/MM/yyyy, e.g. "20251231" becomes
            // "31/12/2025"; a card without validity is logged with an empty one, and a string of 1
            // to 7 characters throws.
            var time = string.IsNullOrEmpty(result.Dados.dt_Validade) ? string.Empty : result.Dados.dt_Validade.Substring(6, 2) + '/' + result.Dados.dt_Validade.Substring(4, 2) + '/' + result.Dados.dt_Validade.Substring(0, 4);
            _repository.AddLogsOperacao(new List<string>
            {
                Domain.DomainMessages.LogOperacao.Cartoes.CartoesLogOperacao.CartaoAlterado(request.ID, ((TipoCartaoEnum)request.TipoCartao).ToString(), result.Dados.PIN, result.Dados.dsc_Interno, result.Dados.dsc_Numero, time, result.Dados.ind_Ativo)
            }, FuncoesEnum.Cartoes);

        }

        return result;
    }
}
