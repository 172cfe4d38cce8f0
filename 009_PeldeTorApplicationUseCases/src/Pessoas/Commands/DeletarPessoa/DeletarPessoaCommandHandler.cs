/*
 * Deletes a person, first checking that the operator may delete in the person's category, then
 * preparing related data before the base delete runs. Handle loads the entity into _entity, copies
 * it if the person still has active cards, records the card types, detaches every card and removes
 * visitor links on either side. It then calls base.Handle. Only on success does it log the
 * deletion and attach an event carrying the copy and card types.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.DomainMessages.Errors.Pessoas;
using PeldeTor.Domain.DomainMessages.LogOperacao.Pessoas;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;
using PeldeTor.Application.Use_Cases.Pessoas.Events.DeletarPessoa;

namespace PeldeTor.Application.Use_Cases.Pessoas.Commands.DeletarPessoa;

internal class DeletarPessoaCommandHandler
    : DeleteHandler<Pessoa, DeletarPessoaCommand, IPessoasRepository>
{
    private readonly IOperadoresRepository _operadoresRepository;
    private readonly IVisitanteVisitadoRepository _visitanteVisitadoRepository;
    /// <summary>
    /// Stays null unless the active-person-with-active-card check passes, so the event can carry
    /// null.
    /// </summary>
    private Pessoa _pessoaDeletarDoFacial = null!;
    private List<int> _tiposDeCartoesDesassociados = [];

    public DeletarPessoaCommandHandler(
        IPessoasRepository repository,
        IOperadoresRepository operadoresRepository,
        IVisitanteVisitadoRepository visitanteVisitadoRepository
        ) : base(repository, PessoasErrors.PessoaNaoEncontrada)
    {
        _operadoresRepository = operadoresRepository;
        _visitanteVisitadoRepository = visitanteVisitadoRepository;
    }

    public override async Task<Result> Handle(DeletarPessoaCommand request, CancellationToken cancellationToken)
    {
        _entity = (Pessoa)await _repository.GetByIdAsync(request.ID, cancellationToken);

        if (_entity != null)
        {
            var podeDeletar = await _operadoresRepository.VerificarPermissaoDeletarCategoriaAsync(_entity.id_Categoria);

            if (!podeDeletar)
                return NaoTemPermissaoParaDeletarNaCategoria();

            // The copy is taken before cards are detached, so it still shows the person's card
            // state as it was.
            if (_entity.ind_Ativo == 1 && _entity.Acessos != null && _entity.Cartoes != null)
            {
                var tempCartoes = _entity.Cartoes.Where(c => c.ind_Ativo == 1).Any();

                if (tempCartoes)
                    _pessoaDeletarDoFacial = _entity.ShallowCopy() as Pessoa;
            }

            // Types are read before Desassociar runs, and every card is listed, inactive ones and
            // repeated types included.
            _tiposDeCartoesDesassociados =
                _entity.Cartoes != null
                    ? _entity.Cartoes.Select(c => c.id_TipoCartao).ToList()
                    : [];

            if (_entity.Cartoes != null)
                foreach (var cartao in _entity.Cartoes)
                    cartao.Desassociar();

            // Matches on both fields, so links where the person was the visitor and where they
            // were visited are both removed.
            var visitadosDeletar = await _visitanteVisitadoRepository.QueryAsync(v => v.dsc_PINVisitado == request.ID || v.dsc_PINVisitante == request.ID, cancellationToken);

            if (visitadosDeletar != null && visitadosDeletar.Count > 0)
                _visitanteVisitadoRepository.Delete(visitadosDeletar);
        }

        // Runs even when the lookup found nothing; the base handler was built with the not-found
        // error.
        var resultado = await base.Handle(request, cancellationToken);

        if (resultado.Sucesso)
        {
            _repository.AddLogsOperacao([PessoasLogOperacao.PessoaDeletada(request.ID)], FuncoesEnum.PessoasDeletar);

            request.Event = new DeletarPessoaEvent()
            {
                PessoaDeletarDoFacial = _pessoaDeletarDoFacial,
                TiposCartoesDesassociados = _tiposDeCartoesDesassociados
            };
        }

        return resultado;
    }

    private Result NaoTemPermissaoParaDeletarNaCategoria()
    {
        // Only reached after _entity was found non-null, so reading its category here is valid.
        AddError(CategoriasErrors.NaoPodeDeletarPessoasNaCategoria(_operadoresRepository.GetOperador(), _entity.id_Categoria));
        Result.Sucesso = false;
        Result.StatusCode = 400;

        return Result;
    }
}
