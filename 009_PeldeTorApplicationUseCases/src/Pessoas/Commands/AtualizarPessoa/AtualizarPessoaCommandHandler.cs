/*
 * Updates a stored person (Pessoa) from a command. It first checks that the operator may edit the
 * person's category, then turns the ID lists for accesses, areas and vehicles into entities. It
 * then either auto-assigns a free card or diffs the requested cards against the stored ones.
 * Before the base update runs, it decides whether the facial service needs the person removed
 * and/or posted again, and keeps a snapshot of the stored person for the removal. After a
 * successful update it sends those facial operations, writes an operation log, syncs people who
 * have an email to the TVisit service and attaches an event listing the changed card types.
 */
using System.Collections.Concurrent;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.Comparers;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.DomainMessages.Errors.Pessoas;
using PeldeTor.Domain.DomainMessages.LogOperacao.Pessoas;
using PeldeTor.Domain.DomainMessages.Warnings;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.Settings;
using PeldeTor.Domain.Models.TVisit;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Pessoas.Commands.AtualizarPessoa
{
    /// <summary>
    /// Every helper below reads _entity, the stored person loaded in Handle, and is only called
    /// after Handle has found it; per-call results pass between the steps through the instance
    /// fields.
    /// </summary>
    internal class AtualizarPessoaCommandHandler : UpdateHandler<Pessoa, AtualizarPessoaCommand, IPessoasRepository>
    {
        private readonly ICartoesRepository _cartoesRepository;
        private readonly IOperadoresRepository _operadoresRepository;
        private readonly IFacialService _facialService;
        private readonly IAcessosRepository _acessosRepository;
        private readonly IAreasRepository _areasRepository;
        private readonly IVeiculosRepository _veiculosRepository;
        /// <summary>
        /// Set by PrecisaAtualizarCadastroFacial or by auto-assignment; when true, Handle posts the
        /// updated person to the facial service after a successful update.
        /// </summary>
        private bool _atualizarCadastroFacial;
        /// <summary>
        /// Snapshot of the stored person taken before the update, used for a facial delete; stays
        /// null when no removal is needed.
        /// </summary>
        private Pessoa _pessoaDeletarDoFacial;
        /// <summary>
        /// Distinct card type IDs touched by this update, handed on to the event.
        /// </summary>
        private List<int> _tiposModificados = [];
        private AppSettings _appSettings;
        private readonly ITVisitService _tVisitService;

        public AtualizarPessoaCommandHandler(IPessoasRepository repository,
                                             ICartoesRepository cartoesRepository,
                                             IOperadoresRepository operadoresRepository,
                                             IFacialService facialService,
                                             IAcessosRepository acessosRepository,
                                             IAreasRepository areasRepository,
                                             IVeiculosRepository veiculosRepository,
                                             IAppSettingsService appSettingsService,
                                             ITVisitService tVisitService) : base(repository, (id) => PessoasErrors.PessoaNaoEncontrada(id))
        {
            _cartoesRepository = cartoesRepository;
            _operadoresRepository = operadoresRepository;
            _facialService = facialService;
            _acessosRepository = acessosRepository;
            _areasRepository = areasRepository;
            _veiculosRepository = veiculosRepository;
            // Settings are read once here, so later changes aren't seen by this handler instance.
            _appSettings = appSettingsService.GetAppSettings();
            _tVisitService = tVisitService;
        }

        public override async Task<Result<Pessoa>> Handle(AtualizarPessoaCommand request, CancellationToken cancellationToken)
        {
            _entity = await _repository.GetByIdAsync(request.ID, cancellationToken);
            // When no person is found, all preparation is skipped and base.Handle still runs with
            // the bare request.
            if (_entity != null)
            {
                if (!await _operadoresRepository.VerificarPermissaoAlterarCategoriaAsync(_entity.id_Categoria))
                {
                    return NaoTemPermissaoParaAlterarNaCategoria();
                }
                // A null ID list leaves the person's accesses as sent, an empty list clears them,
                // and otherwise the IDs are loaded; areas and vehicles below follow the same rule.
                if (request.acessos != null)
                {
                    request.pessoa.Acessos = request.acessos.Count > 0 ? await _acessosRepository.GetByIDsAsync(request.acessos, cancellationToken) : [];
                }
                if (request.areas != null)
                {
                    request.pessoa.Areas = request.areas.Count > 0 ? await _areasRepository.GetByIDsAsync(request.areas, cancellationToken) : [];
                }
                if (request.veiculos != null)
                {
                    request.pessoa.Veiculos = request.veiculos.Count > 0 ? await _veiculosRepository.GetByIDsAsync(request.veiculos, cancellationToken) : [];
                }
                // An empty custom-field list is ignored rather than clearing the configuration.
                if (request.camposCustomizaveis != null && request.camposCustomizaveis.Count > 0)
                {
                    request.pessoa.CamposConfig = request.camposCustomizaveis;
                }
				// APISettings is bound at runtime, so atribuirCartaoAuto is looked up only when
				// this line executes.
				dynamic aux = _appSettings.APISettings;
				// Example: stored Cartoes empty, request Cartoes null and ind_Ativo 1 takes this
				// branch, which also skips the card diff and the facial checks.
				if (aux.atribuirCartaoAuto && (_entity.Cartoes == null || _entity.Cartoes.Count == 0) && (request.pessoa.Cartoes == null || request.pessoa.Cartoes.Count == 0) && request.pessoa.ind_Ativo == 1)
                {
					await AtribuirCartaoAutomaticamenteAsync(request.pessoa, cancellationToken);
				}
                else
                {
					VerificarCartoesDirty(request.pessoa);
					// Must run before base.Handle and before VerificarAlteraçõesCartoes, because
					// it compares the request with the still-unchanged stored person and snapshots
					// its cards before they are disassociated or updated.
					_atualizarCadastroFacial = PrecisaAtualizarCadastroFacial(request.pessoa);
					if (request.pessoa.Cartoes != null)
					{
						VerificarAlteraçõesCartoes(request.pessoa);
					}
				}
            }
			Result<Pessoa> response = await base.Handle(request, cancellationToken);
            if (response.Sucesso)
            {
                if (_atualizarCadastroFacial)
                {
                    // The old registration is removed first and the updated person is posted
                    // afterwards.
                    if(_pessoaDeletarDoFacial != null)
                    {
						ConcurrentDictionary<string, List<Mensagens>> mensagensDeletar = await _facialService.EnvioFacialAsync(null, [_pessoaDeletarDoFacial], TipoOperacaoFacialEnum.Delete, cancellationToken);
						AddMensagens(mensagensDeletar);
                    }
					ConcurrentDictionary<string, List<Mensagens>> mensagens = await _facialService.EnvioFacialAsync(null, [response.Dados], TipoOperacaoFacialEnum.Post, cancellationToken);
                    AddMensagens(mensagens);
                }
                // A person without documents is logged with an empty document list.
                _repository.AddLogsOperacao([PessoasLogOperacao.PessoaAtualizada(response.Dados.PIN, response.Dados.dsc_Nome, response.Dados.id_Categoria, response.Dados.id_Empresa, response.Dados.id_Departamento, response.Dados.ind_Ativo, response.Dados.dsc_Funcao, response.Dados.Documentos != null ? response.Dados.Documentos.Select(d => d.dsc_NumDocumento).ToList() : [])], FuncoesEnum.Pessoas);

                // Only people with an email are sent to TVisit; a null name is sent as an empty
                // string.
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

                // If the delete was already sent above, the event gets null so the removal isn't
                // repeated; otherwise it carries the snapshot (for example, of a deactivated
                // person) or null.
                request.Event = new Events.AtualizarPessoa.AtualizarPessoaEvent
                {
                    TiposDeCartoesModificados = _tiposModificados,
                    PessoaDeletarDoFacial = _atualizarCadastroFacial && _pessoaDeletarDoFacial != null ? null : _pessoaDeletarDoFacial
                };
            }

            return response;

        }

        /// <summary>
        /// Collects the card types whose cards were added or removed. Example: stored cards of
        /// types 1 and 2; the request drops the type-2 card and adds one of type 3, which gives [3,
        /// 2], with created cards first.
        /// </summary>
        private void VerificarCartoesDirty(Pessoa pessoa)
        {
            if (pessoa.Cartoes == null)
            {
                _tiposModificados = [];
            }
            else
            {
                IList<Cartao> cartoesEntity = _entity.Cartoes == null ? new List<Cartao>() : _entity.Cartoes;
                IList<Cartao> cartoesRequest = pessoa.Cartoes;
                if (cartoesEntity.Count == 0)
                {
                    _tiposModificados = cartoesRequest.Select(c => c.id_TipoCartao).Distinct().ToList();
                }
                else
                {
                    // This diff uses CartaoDonoComparer, while VerificarAlteraçõesCartoes uses
                    // CartaoComparer, so the two can disagree on what changed.
                    List<Cartao> cartoesDeletdados = cartoesEntity.Except(cartoesRequest, new CartaoDonoComparer()).ToList();
                    List<Cartao> cartoesCriados = cartoesRequest.Except(cartoesEntity, new CartaoDonoComparer()).ToList();
                    _tiposModificados = cartoesCriados.Concat(cartoesDeletdados).Select(c => c.id_TipoCartao).Distinct().ToList();
                }
            }

        }

        /// <summary>
        /// Returns whether the updated person must be posted to the facial service, and may set
        /// _pessoaDeletarDoFacial as a side effect. The accesses and areas branches return before
        /// cards and photos are examined.
        /// </summary>
        private bool PrecisaAtualizarCadastroFacial(Pessoa pessoa)
        {
            int? ind_AtivoRequest = (int?)pessoa.ind_Ativo;
            int? ind_AtivoEntity = (int?)_entity.ind_Ativo;
            if (ind_AtivoRequest != ind_AtivoEntity)
            {
                // Deactivation only removes the person and never posts again.
                if ((int?)pessoa.ind_Ativo == 0)
                {
                    _pessoaDeletarDoFacial = GetShallowCopy();
                    return false;
                }
                // Reads as (accesses omitted while some are stored) OR (non-empty accesses sent),
                // AND an active card remains.
                return (pessoa.Acessos == null && _entity.Acessos != null || (pessoa.Acessos != null && pessoa.Acessos.Count > 0)) && TemCartao(pessoa);
            }
            else
            {
                // Sending an access list replaces the stored one, so the old registration is
                // queued for deletion if there was one.
                if (pessoa.Acessos != null)
                {
                    if (_entity.Acessos != null)
                    {
                        _pessoaDeletarDoFacial = GetShallowCopy();
                    }
                    return (TemCartao(pessoa) && ((_entity.Areas != null && pessoa.Areas == null) || (pessoa.Areas != null && pessoa.Areas.Count > 0)));
                }
                else if (pessoa.Areas != null)
                {
                    if (_entity.Areas != null)
                    {
                        _pessoaDeletarDoFacial = GetShallowCopy();
                    }
                    return TemCartao(pessoa);
                }

                // With accesses, areas and cards all omitted, nothing relevant changed.
                if (pessoa.Cartoes == null)
                {
                    return false;
                }

                // After a card change the old registration is always queued for removal; it is
                // posted again only if an active card remains and photos are kept or sent.
                if (pessoa.Cartoes != null && CartaoMudou(pessoa))
                {

                    _pessoaDeletarDoFacial = GetShallowCopy();
                    if (!pessoa.Cartoes.Where(c => (int?)c.ind_Ativo == 1).Any())
                    {
                        return false;
                    }

                    if (pessoa.Fotos == null && _entity.Fotos != null || (pessoa.Fotos != null && pessoa.Fotos.Count > 0))
                    {
                        return true;
                    }
                }

                // If the card check didn't return, photos decide; an empty photo list also queues
                // removal without posting again.
                bool fotosMudaram = FotoMudou(pessoa);
                if (pessoa.Fotos?.Count == 0 || fotosMudaram)
                {
                    _pessoaDeletarDoFacial = GetShallowCopy();
                }

                return fotosMudaram;
            }


        }

        /// <summary>
        /// Compares only the first active card on each side; gaining or losing an active card
        /// counts as a change.
        /// </summary>
        private bool CartaoMudou(Pessoa pessoa)
        {
            Cartao cartaoAnterior = _entity.Cartoes != null ? _entity.Cartoes.Where(c => (int?)c.ind_Ativo == 1).FirstOrDefault() : null;
            Cartao cartaoNovo = pessoa.Cartoes.Where(c => (int?)c.ind_Ativo == 1).FirstOrDefault();
            if ((cartaoAnterior == null && cartaoNovo != null) || (cartaoAnterior != null && cartaoNovo == null))
            {
                return true;
            }
            CartaoComparer cartaoComparer = new();
            if (cartaoAnterior != null && cartaoNovo != null && !cartaoComparer.Equals(cartaoAnterior, cartaoNovo))
            {
                return true;
            }
            return false;
        }

        private bool FotoMudou(Pessoa pessoa)
        {
            IList<Foto> fotosAnteriores = _entity.Fotos == null ? new List<Foto>() : _entity.Fotos;
            // A null photo list keeps the stored photos (Pessoa.Update).
            IList<Foto> fotosNovas = pessoa.Fotos ?? fotosAnteriores;
            // With no stored photos, any request counts as a change, even an empty list.
            if (fotosAnteriores == null || fotosAnteriores.Count == 0)
            {
                return true;
            }
            if (fotosNovas.Count == 0)
            {
                return false;
            }

            // Only the first photo of each list is compared.
            if (!new FotoComparer().Equals(fotosAnteriores.First(), fotosNovas.First()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stored cards missing from the request are disassociated, and requested cards not stored
        /// are sent to the repository. Cards present on both sides get their stored copy updated
        /// from the request.
        /// </summary>
        private void VerificarAlteraçõesCartoes(Pessoa request)
        {
            List<Cartao> cartoesParaAssociar = [];

            if (_entity.Cartoes != null)
            {
                List<Cartao> cartoesParaDesassociar = _entity.Cartoes
                    .Except(request.Cartoes, new CartaoComparer())
                    .ToList();

                foreach (var cartaoAtual in cartoesParaDesassociar)
                {
                    cartaoAtual.Desassociar();
                }

                cartoesParaAssociar = request.Cartoes
                    .Except(_entity.Cartoes, new CartaoComparer())
                    .ToList();

                var idsDesassociar = cartoesParaDesassociar.Select(c => c.id_Cartao);
                var idsAssociar = cartoesParaAssociar.Select(c => c.id_Cartao);

                // A card the comparer judges unequal lands in both lists and is left out here; the
                // remaining request cards are matched by id_Cartao.
                var idsAtualizar = request.Cartoes
                    .Where(c => !idsDesassociar.Contains(c.id_Cartao) && !idsAssociar.Contains(c.id_Cartao))
                    .Select(c => c.id_Cartao);

                var cartoesParaAtualizar = request.Cartoes
                    .Where(c => idsAtualizar.Contains(c.id_Cartao))
                    .ToList();

                if (cartoesParaAtualizar.Count > 0)
                {
                    AtualizarCartoes(cartoesParaAtualizar);
                }
            }
            else
            {
                // With no stored cards, every requested card is treated as new.
                cartoesParaAssociar.AddRange(request.Cartoes);
            }

            if (cartoesParaAssociar.Count > 0)
            {
                _cartoesRepository.Update(cartoesParaAssociar);
            }
        }

        /// <summary>
        /// Copies request values onto the stored card objects with the same id_Cartao; request
        /// cards with no stored match are ignored.
        /// </summary>
        private void AtualizarCartoes(List<Cartao> cartoes)
        {
            foreach (var cartao in _entity.Cartoes)
            {
                Cartao cartaoRequest = cartoes.Where(c => c.id_Cartao == cartao.id_Cartao).FirstOrDefault();
                if (cartaoRequest != null)
                {
                    cartao.Update(cartaoRequest);
                }
            }
        }

        /// <summary>
        /// Reuses the handler's shared Result, marks it failed with status 400 and names the
        /// operator and category in the error.
        /// </summary>
        private Result<Pessoa> NaoTemPermissaoParaAlterarNaCategoria()
        {
            AddError(CategoriasErrors.NaoPodeAlterarPessoasNaCategoria(_operadoresRepository.GetOperador(), _entity.id_Categoria));
            Result.Sucesso = false;
            Result.StatusCode = 400;
            return Result;
        }

        private bool TemFotoECartao(Pessoa pessoa)
        {
            bool temFoto = (pessoa.Fotos == null && _entity.Fotos != null || (pessoa.Fotos != null && pessoa.Fotos.Count > 0));
            bool temCartao = (_entity.Cartoes == null || !_entity.Cartoes.Where(c => (int?)c.ind_Ativo == 1).Any()) || pessoa.Cartoes != null ? (pessoa.Cartoes != null && pessoa.Cartoes.Where(c => (int?)c.ind_Ativo == 1).Any()) : true;
            return temFoto && temCartao;
        }

        /// <summary>
        /// Because ?: binds looser than ||, this reads: if the stored person has no active card, or
        /// cards were sent, the request must contain an active card; otherwise (stored active card
        /// kept by omission) it is true.
        /// </summary>
        private bool TemCartao(Pessoa pessoa)
        {
			bool temCartao = (_entity.Cartoes == null || !_entity.Cartoes.Where(c => (int?)c.ind_Ativo == 1).Any()) || pessoa.Cartoes != null ? (pessoa.Cartoes != null && pessoa.Cartoes.Where(c => (int?)c.ind_Ativo == 1).Any()) : true;
			return temCartao;
		}

        /// <summary>
        /// Picks a random available card, filtered by whether the person is a visitor. It becomes
        /// the person's only card and forces a facial post. When no card is available, only a
        /// warning is added and the facial flag stays false.
        /// </summary>
        private async Task AtribuirCartaoAutomaticamenteAsync(Pessoa pessoa, CancellationToken cancellationToken)
        {
			Cartao cartao = await _cartoesRepository.GetCartaoAleatorioAsync((pessoa.ind_Visitante == 1), cancellationToken);
            if (cartao != null)
            {
                cartao.Associar(pessoa.PIN);
                pessoa.Cartoes = new List<Cartao>() { cartao };
                _cartoesRepository.Update([cartao]);
                _tiposModificados = [cartao.id_TipoCartao];
                _atualizarCadastroFacial = true;
            }
            else
            {
                AddWarning(CartoesWarnings.NenhumCartaoDisponivel());
            }
		}

        /// <summary>
        /// Cards are copied one by one, so later Desassociar or Update calls on the stored cards
        /// don't show in the snapshot; a person with no cards gets an empty list.
        /// </summary>
        private Pessoa GetShallowCopy()
        {
            Pessoa pessoaRequestCopy = _entity.ShallowCopy() as Pessoa;
            List<Cartao> cartoesCopy = [];
            if (_entity.Cartoes != null && _entity.Cartoes.Count > 0)
            {
                foreach (Cartao cartao in _entity.Cartoes)
                {
                    cartoesCopy.Add(cartao.ShallowCopy() as Cartao);
                }
            }
            pessoaRequestCopy.Cartoes = cartoesCopy;
            return pessoaRequestCopy;
        }
    }
}
