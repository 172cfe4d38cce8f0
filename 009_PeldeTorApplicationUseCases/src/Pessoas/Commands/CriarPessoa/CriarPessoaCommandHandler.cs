/*
 * Creates a person and then carries out the follow-up steps. Before saving, the handler attaches
 * the cards supplied with the request. If none were supplied, the handler can instead pick a card
 * at random. It also replaces the access, area and vehicle IDs with entities loaded from their
 * repositories and copies in the custom fields. It then delegates the save to the base
 * `CreateHandler`. Only when that save succeeds does it send the person to facial devices, write
 * an operation log and sync to the TVisit service if there is an email, and set `request.Event` to
 * the assigned card types.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Pessoas.Events.CriarPessoa;
using PeldeTor.Domain.DomainMessages.LogOperacao.Pessoas;
using PeldeTor.Domain.DomainMessages.Warnings;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.Settings;
using PeldeTor.Domain.Models.TVisit;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Pessoas.Commands.CriarPessoa
{
    internal class CriarPessoaCommandHandler : CreateHandler<Pessoa, CriarPessoaCommand, IPessoasRepository>
    {
        private readonly ICartoesRepository _cartoesRepository;
        private readonly IFacialService _facialService;
        private readonly IAcessosRepository _acessosRepository;
        private readonly IAreasRepository _areasRepository;
        private readonly IVeiculosRepository _veiculosRepository;
        /// <summary>
        /// Read once in the constructor, so `Handle` uses whatever `GetAppSettings` returned at
        /// that point.
        /// </summary>
        private AppSettings _appSettings;
        private readonly ITVisitService _tVisitService;

        public CriarPessoaCommandHandler(IPessoasRepository repository, ICartoesRepository cartoesRepository,
                                        IFacialService facialService, IAcessosRepository acessosRepository, IAreasRepository areasRepository,
                                        IVeiculosRepository veiculosRepository, IAppSettingsService appSettingsService, ITVisitService tVisitService)
        : base(repository)
        {
            _cartoesRepository = cartoesRepository;
            _facialService = facialService;
            _acessosRepository = acessosRepository;
            _areasRepository = areasRepository;
            _veiculosRepository = veiculosRepository;
            _appSettings = appSettingsService.GetAppSettings();
            _tVisitService = tVisitService;
        }

        public override async Task<Result<Pessoa>> Handle(CriarPessoaCommand request, CancellationToken cancellationToken)
        {
            // Supplied cards take priority, and automatic assignment is considered only when none
            // were sent.
            if (request.pessoa.Cartoes != null && request.pessoa.Cartoes.Count > 0)
            {
                // Attach all cartoes to the context
                _cartoesRepository.Update(request.pessoa.Cartoes.ToList());
            }
            else if (_appSettings.APISettings.atribuirCartaoAuto
                && request.pessoa.ind_Ativo == 1)
            {
                await AtribuirCartaoAutomaticamenteAsync(request.pessoa, cancellationToken);
            }

            // Each ID list is replaced by the entities the repository loads for it, overwriting
            // any collection already on the person.
            if (request.acessos != null && request.acessos.Count > 0)
            {
                request.pessoa.Acessos = await _acessosRepository.GetByIDsAsync(request.acessos, cancellationToken);
            }

            if (request.areas != null && request.areas.Count > 0)
            {
                request.pessoa.Areas = await _areasRepository.GetByIDsAsync(request.areas, cancellationToken);
            }

            if (request.veiculos != null && request.veiculos.Count > 0)
            {
                request.pessoa.Veiculos = await _veiculosRepository.GetByIDsAsync(request.veiculos, cancellationToken);
            }

            if (request.camposCustomizaveis != null && request.camposCustomizaveis.Count > 0)
            {
                request.pessoa.CamposConfig = request.camposCustomizaveis;
            }

            // Every relationship must be set before this call, because the base handler persists
            // the entity as it stands now.
            var response = await base.Handle(request, cancellationToken);

            if (response.Sucesso)
            {
                // Facial sync needs an active person, non-null accesses, areas and cards, and at
                // least one active card. A person created without areas, or left without a card
                // because none was available, is not sent.
                if (response.Dados.ind_Ativo == 1 && response.Dados.Acessos != null && response.Dados.Areas != null && response.Dados.Cartoes != null)
                {
                    if (response.Dados.Cartoes.Where(c => c.ind_Ativo == 1).Any())
                    {
                        var sendFacial = await _facialService.EnvioFacialAsync(null, new List<Pessoa> { response.Dados }, TipoOperacaoFacialEnum.ADD, cancellationToken);

                        // Messages from the facial result are added to this handler's messages, so
                        // a failed send does not undo the creation.
                        AddMensagens(sendFacial);
                    }
                }

                // The log lists the person's document numbers, or an empty list when `Documentos`
                // is null.
                _repository.AddLogsOperacao(
                    new List<string>(){
                        PessoasLogOperacao.PessoaCriada(
                            response.Dados.dsc_Nome,
                            response.Dados.PIN,
                            response.Dados.id_Categoria,
                            response.Dados.id_Empresa,
                            response.Dados.id_Departamento,
                            response.Dados.ind_Ativo,
                            response.Dados.dsc_Funcao,
                            response.Dados.Documentos != null
                            ? response.Dados.Documentos.Select(d => d.dsc_NumDocumento).ToList()
                            : new List<string>())
                    }, FuncoesEnum.Registrar_Pessoa, null);

                // These values come from `request.pessoa`, not `response.Dados`. A null name is
                // sent as an empty string, and `id_Condominio` is always 0.
                if (request.pessoa.dsc_Email != null)
                {
                    var pessoaTVisit = new PessoaTVisit
                    {
                        PIN = request.pessoa.PIN,
                        Nome = request.pessoa.dsc_Nome != null ? request.pessoa.dsc_Nome : "",
                        Ativo = request.pessoa.ind_Ativo == 1,
                        Email = request.pessoa.dsc_Email,
                        id_Condominio = 0
                    };

                    await _tVisitService.AdicionarOuAtualizarPessoa(pessoaTVisit);

                }

                // When the person has no cards the list is empty. With two cards of type 5, for
                // example, it holds [5, 5].
                request.Event = new CriarPessoaEvent
                {
                    tiposDeCartoesAtribuidos = response.Dados.Cartoes != null
                    ? response.Dados.Cartoes.Select(c => c.id_TipoCartao).ToList()
                    : new List<int>()
                };
            }

            return response;
        }

        /// <summary>
        /// Makes up to three attempts to obtain a random card. On success the card is linked to the
        /// person's PIN. Otherwise a warning is added and creation continues without a card.
        /// </summary>
        private async Task AtribuirCartaoAutomaticamenteAsync(Pessoa pessoa, CancellationToken cancellationToken)
        {
            Cartao? cartao = null;
            int tentativa = 0;

            // Trace when no card is found: attempt 0 waits 100 ms, attempt 1 waits 200 ms, and
            // attempt 2 ends with no wait, giving at most 300 ms of delay in total.
            while (tentativa < 3)
            {
                try
                {
                    // The visitor flag is passed, so the card is drawn from the pool that matches
                    // the person's visitor status.
                    cartao = await _cartoesRepository.GetCartaoAleatorioAsync(pessoa.ind_Visitante == 1, cancellationToken);

                    if (cartao != null)
                    {
                        cartao.Associar(pessoa.PIN);
                        // This replaces the person's card list with a single card, which is then
                        // attached for saving just like supplied cards.
                        pessoa.Cartoes = new List<Cartao> { cartao };
                        _cartoesRepository.Update(pessoa.Cartoes.ToList());
                        break;
                    }

                    // Se não encontrou cartão, aguarda um pouco antes da próxima tentativa
                    if (tentativa < 2)
                    {
                        await Task.Delay(100 * (tentativa + 1), cancellationToken);
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation propagates at once with no retry, even during a delay.
                    throw;
                }
                catch (Exception ex)
                {
                    _ = ex;
                    // Exceptions on attempts 0 and 1 are retried after 100 ms and 200 ms; on
                    // attempt 2 the exception reaches the caller and creation stops.
                    if (tentativa == 2) throw; // Re-throw na última tentativa

                    // Espera crescente entre tentativas
                    await Task.Delay(100 * (tentativa + 1), cancellationToken);
                }
                tentativa++;
            }

            if (cartao == null)
            {
                // Reached after three attempts that returned null. `pessoa.Cartoes` keeps whatever
                // it held before, which was null or empty, so the facial send after the save is
                // skipped.
                AddWarning(CartoesWarnings.NenhumCartaoDisponivel());
            }
        }
    }
}
