using FluentValidation;
using System.ComponentModel.DataAnnotations;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;
using PeldeTor.Domain.DomainMessages.Errors.Cartoes;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.DomainMessages.Errors.CamposCustomizaveis;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.DomainMessages.Errors.Empresa;
using PeldeTor.Domain.DomainMessages.Errors.Fotos;
using PeldeTor.Domain.DomainMessages.Errors.Pessoas;
using PeldeTor.Domain.DomainMessages.Errors.Veiculos;
using PeldeTor.Domain.DomainErrors.Errors.Areas;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Pessoas.Commands.CriarPessoa
{
    public class CriarPessoaCommandValidator : AbstractValidator<CriarPessoaCommand>
    {
        /// <summary>
        /// Instance state that a rule fills and its message reads later; the validator instance
        /// must run the rule before the message is built, and the lists carry over if the instance
        /// is reused.
        /// </summary>
        private List<string> _camposObrigatoriosNaoPreenchidos = new List<string>();
        
        /// <summary>
        /// Set by the custom-field existence check; the message uses it to choose between the
        /// not-found error and the length error.
        /// </summary>
        private List<int> _camposNaoEncontrados = new List<int>();
        
        /// <summary>
        /// Entries are only ever added, never cleared, so on a reused instance earlier failures
        /// stay and make later requests fail too.
        /// </summary>
        private List<string> _camposTamanhoInvalido = new List<string>();

        public CriarPessoaCommandValidator(
            IOperadoresRepository operadoresRepository,
            IPessoasRepository pessoasRepository,
            ICategoriasRepository categoriasRepository,
            IEmpresasRepository empresasRepository,
            IDepartamentosRepository departamentosRepository,
            IAreasRepository areasRepository,
            ICartoesRepository cartoesRepository,
            IAcessosRepository acessosRepository,
            IVeiculosRepository veiculosRepository,
            IConfiguracoesRepository configuracoesRepository)
        {
            // Verifica se o usuário possui permissão para incluir pessoas ou visitantes
            RuleFor(p => p)
                .MustAsync(async (pessoa, _) =>
                {
                    // The flag is compared with 1 only, so any value other than 1 is checked
                    // against the people permission.
                    return pessoa.pessoa.ind_Visitante == 1
                        ? await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.VISITANTES)
                        : await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.PESSOAS);
                })
                .WithMessage(p =>
                {
                    // Here the flag is compared with 0 instead, so a value that is neither 0 nor 1
                    // is checked against the people permission but reports the visitor error.
                    if (p.pessoa.ind_Visitante == 0)
                    {
                        return PessoasErrors.NaoPodeCriarPessoas(operadoresRepository.GetOperador());
                    }

                    return VisitantesErrors.NaoPodeCriarVisitantes(operadoresRepository.GetOperador());
                })
                .WithSeverity(Severity.Error);

            // Verifica se o usuário possui permissão para a categoria especificada
            RuleFor(p => p.pessoa.id_Categoria)
                .MustAsync(async (categoria, _) =>
                {
                    return await operadoresRepository.VerificarPermissaoIncluirCategoriaAsync(categoria);
                })
                .WithMessage(p => CategoriasErrors.NaoPodeCriarPessoasNaCategoria(operadoresRepository.GetOperador(),
                    p.pessoa.id_Categoria))
                .WithSeverity(Severity.Error);

            // Verifica se o PIN inserido já existe no sistema
            RuleFor(p => p.pessoa.PIN)
                .MustAsync(async (PIN, _) =>
                {
                    // The PIN must be unique across all existing people; this is a create command,
                    // so there is no record of its own to leave out.
                    return !await pessoasRepository.AnyAsync(c => c.PIN == PIN, _);
                })
                .WithMessage(p => PessoasErrors.PINJaExiste(p.pessoa.PIN))
                .WithSeverity(Severity.Error);

            // Verifica se a categoria existe
            RuleFor(p => p.pessoa.id_Categoria)
                .MustAsync(async (categoria, _) => { return await categoriasRepository.AnyAsync(c => c.id_Categoria == categoria, _); })
                .WithMessage(p => CategoriasErrors.CategoriaNaoEncontrada(p.pessoa.id_Categoria))
                .WithSeverity(Severity.Error);

            // Verifica se é possível atribuir visitante a categoria
            RuleFor(p => p.pessoa)
                .MustAsync(async (request, pessoa, _) =>
                {
                    // The category kind has to match the flag both ways: a visitor needs a visitor
                    // category, and anyone else must not use one.
                    return pessoa.ind_Visitante == 1
                        ? await categoriasRepository.CategoriaVisitanteAsync(pessoa.id_Categoria, _)
                        : !await categoriasRepository.CategoriaVisitanteAsync(pessoa.id_Categoria, _);
                })
                .WithMessage(p => p.pessoa.ind_Visitante == 1 ? 
                    CategoriasErrors.CategoriaNaoEVisitante(p.pessoa.id_Categoria) :
                    CategoriasErrors.CategoriaNaoPodeSerVisitante())
                .WithSeverity(Severity.Error);

            // Empresa só é obrigatória se em configurações sobre campos obrigatórios esteja definida como obrigatória
            When(r => r.pessoa.id_Empresa is not null, () =>
            {
                // Verifica se a empresa existe
                RuleFor(p => p.pessoa.id_Empresa)
                    .MustAsync(async (empresa, _) =>
                    {
                        return await empresasRepository.AnyAsync(e => e.id_Empresa == empresa, _);
                    })
                    .WithMessage(p => EmpresasErrors.EmpresaNaoEncontrada(p.pessoa.id_Empresa))
                    .WithSeverity(Severity.Error);
            });

            // Departamento só é obrigatório se em configurações sobre campos obrigatórios esteja definido como obrigatório
            When(r => r.pessoa.id_Departamento is not null, () =>
            {
                // Verifica se o departamento existe
                RuleFor(p => p.pessoa.id_Departamento)
                    .MustAsync(async (departamento, _) =>
                    {
                        return await departamentosRepository.AnyAsync(d => d.id_Departamento == departamento, _);
                    })
                    .WithMessage(p => DepartamentosErrors.DepartamentoNaoEncontrado(p.pessoa.id_Departamento))
                    .WithSeverity(Severity.Error);
            });

            // Caso a pessoa possua uma área atual, verifica se essa área existe
            When(p => p.pessoa.id_AreaAtual is not null, () =>
            {
                RuleFor(p => p.pessoa.id_AreaAtual)
                    .MustAsync(async (area, _) =>
                    {
                        return await areasRepository.AnyAsync(a => a.id_Area == area, _);
                    })
                    .WithMessage(p => AreasErrors.AreaNaoEncontrada(p.pessoa.id_AreaAtual!.Value))
                    .WithSeverity(Severity.Error);
            });

            // Caso a lista de acessos da pessoa não seja nula, verifica se os acessos existem
            When(p => p.acessos is not null, () =>
            {
                RuleForEach(p => p.acessos)
                .MustAsync(async (acesso, _) =>
                {
                    return await acessosRepository.AnyAsync(a => a.id_Acesso == acesso, _);
                })
                .WithMessage((p, id) => AcessosErrors.AcessoNaoEncontrado(id))
                .WithSeverity(Severity.Error);
            });

            // Caso as fotos não sejam nulas, verifica se o índice de cada foto é válido e se a foto é vazia
            When(p => p.pessoa.Fotos is not null, () =>
            {
                RuleForEach(p => p.pessoa.Fotos)
                    // ATENÇÃO: O valor máximo deve ser MAX_FOTOS_PESSOA-1 pois o índice começa em 0
                    .Must((pessoa, foto) => foto.dsc_Sequencia >= 0 && foto.dsc_Sequencia <= 2)
                    .WithMessage((p, f) => FotosErros.IndiceInvalido(f.dsc_Sequencia))
                    .WithSeverity(Severity.Error);

                RuleForEach(p => p.pessoa.Fotos)
                    .Must((pessoa, foto) => foto.dsc_HashFoto != null && foto.dsc_HashFoto.Any())
                    .WithMessage((p, f) => FotosErros.FotoVazia(f.dsc_Sequencia))
                    .WithSeverity(Severity.Error);
            });

            // Caso a lista de cartões não seja nula, verifica se o cartão está disponível para uso
            When(p => p.pessoa.Cartoes is not null, () =>
            {
                RuleForEach(p => p.pessoa.Cartoes)
                    .MustAsync(async (cartao, _) =>
                    {
                        // A card must be available, meaning not assigned elsewhere; the repository
                        // decides what available means.
                        return await cartoesRepository.CartaoDisponivelAsync(cartao.id_Cartao, _);
                    })
                    .WithMessage((p, c) => CartoesErrors.CartaoEmUso(c.id_Cartao))
                    .WithSeverity(Severity.Error);
            });

            When(p => p.pessoa.Documentos is not null, () =>
            {
                // Valida os documentos da pessoa, verifica se já existe num DOC igual para uma pessoa diferente
                RuleForEach(p => p.pessoa.Documentos)
                    .MustAsync(async (pessoa, documento, _) =>
                    {
                        // Passing null as the person means no existing record is excluded, so any
                        // existing use of the number fails.
                        return !await pessoasRepository.DocumentoEmUsoAsync(documento.dsc_NumDocumento, null);
                    })
                    .WithMessage((p, d) => PessoasErrors.DocumentoJaExiste(d.dsc_NumDocumento))
                    .WithSeverity(Severity.Error);
            });

            // Valida o telefone, caso não seja nulo, verifica se telefone já existe no mesmo transporte
            When(p => !string.IsNullOrEmpty(p.pessoa.dsc_Telefone), () =>
            {
                RuleFor(p => p.pessoa.dsc_Telefone)
                    .MustAsync(async (pessoa, telefone, _) =>
                    {
                        // The repository result is used directly as validity, so true means the
                        // phone number may be used.
                        return await pessoasRepository.ValidarTelefoneAsync(telefone: telefone, PIN: null, _);
                    })
                    .WithMessage(p => PessoasErrors.TelefoneJaExiste(p.pessoa.dsc_Telefone))
                    .WithSeverity(Severity.Error);
            });

            // Valida o e-mail, caso não seja nulo, verifica se o e-mail já existe no mesmo transporte e se o formato é válido
            When(p => !string.IsNullOrEmpty(p.pessoa.dsc_Email) && !p.pessoa.dsc_Email.Contains("teste"), () =>
            {
                RuleFor(p => p.pessoa.dsc_Email)
                    .MustAsync(async (pessoa, email, _) =>
                    {
                        return await pessoasRepository.ValidarEmailAsync(email: email, PIN: null, _);
                    })
                    .WithMessage(p => PessoasErrors.EmailJaExiste(p.pessoa.dsc_Email))
                    .WithSeverity(Severity.Error);

                // This uses the DataAnnotations email check, which only tests the basic address
                // shape, not whether the address exists.
                RuleFor(p => p.pessoa.dsc_Email)
                    .Must((pessoa, email) => new EmailAddressAttribute().IsValid(email))
                    .WithMessage(p => PessoasErrors.EmailInvalido(p.pessoa.dsc_Email))
                    .WithSeverity(Severity.Error);
            });

            // Valida a lista de veículos, caso não seja nula, verifica se o veículo existe
            When(p => p.veiculos is not null, () =>
            {
                RuleForEach(p => p.veiculos)
                    .MustAsync(async (veiculo, _) =>
                    {
                        // A vehicle exists when the lookup returns a non-null entity.
                        return await veiculosRepository.GetByIdAsync(veiculo, _) is not null;
                    })
                    .WithMessage((p, id) => VeiculosErrors.VeiculoNaoEncontrado(id))
                    .WithSeverity(Severity.Error);
            });

            // Verifica se os campos obrigatórios da configuração foram preenchidos (Funcionário/Visitante)
            RuleFor(p => p)
                .MustAsync(async (request, _) =>
                {
                    // The required-field set depends on the visitor flag, and so does the
                    // permission check at the top.
                    IEnumerable<Configuracao> camposObrigatorios;

                    // Funcionário ou Visitante?

                    if (request.pessoa.ind_Visitante == 1)
                    {
                        camposObrigatorios = await configuracoesRepository.GetVisitantesCamposObrigatoriosAsync(_);
                    }
                    else
                    {
                        camposObrigatorios = await configuracoesRepository.GetFuncionariosCamposObrigatoriosAsync(_);
                    }

                    // Se não houver campos obrigatórios, retorna que é válido

                    if (!camposObrigatorios.Any())
                    {
                        return true;
                    }

                    // Sem campos informados, todos os campos obrigatórios ficam como não preenchidos

                    if (request.camposCustomizaveis is null || !request.camposCustomizaveis.Any())
                    {
                        _camposObrigatoriosNaoPreenchidos = camposObrigatorios.Select(c => c.dsc_Parametro)
                            .ToList();

                        return false;
                    }

                    // Verifica se os campos obrigatórios foram preenchidos, listando aqueles que faltaram para exibir

                    var idsCamposInformados = request.camposCustomizaveis
                        .Where(c => !string.IsNullOrWhiteSpace(c.dsc_Campo))
                        .Select(c => c.id_Configuracao)
                        .ToList();

                    // Required ids minus the ids that have non-blank values; for example, required
                    // {1, 2, 3} and filled {2, 9} leaves {1, 3}, and the extra id 9 has no effect
                    // here.
                    var camposNaoPreenchidos =
                        camposObrigatorios.Select(c => c.id_Configuracao)
                            .Except(idsCamposInformados)
                            .ToList();

                    if (camposNaoPreenchidos.Any())
                    {
                        _camposObrigatoriosNaoPreenchidos = camposObrigatorios.Where(c => camposNaoPreenchidos.Contains(c.id_Configuracao))
                            .Select(c => c.dsc_Parametro)
                            .ToList();

                        return false;
                    }

                    return true;
                })
                .WithMessage((p, id) => CamposCustomizaveisErrors.CamposObrigatorios(
                    _camposObrigatoriosNaoPreenchidos))
                .WithSeverity(Severity.Error);

            // Valida se os campos informados são válidos e se o tamanho do campo é válido
            When(p => p.camposCustomizaveis != null && p.camposCustomizaveis.Count > 0, () =>
            {
                RuleFor(p => p)
                    .MustAsync(async (request, _) =>
                    {
                        // Válida se os campos informados existem
                        
                        var camposInformados = request.camposCustomizaveis.Select(c => c.id_Configuracao).ToList();

                        // Unknown ids are found by comparing counts, so duplicate ids in the
                        // request also make the counts differ; then Except drops the duplicates
                        // and can leave the not-found list empty.
                        var camposEncontrados = await configuracoesRepository.GetByIDsAsync(camposInformados, _);

                        if (camposInformados.Count != camposEncontrados.Count)
                        {
                            _camposNaoEncontrados = camposInformados.Except(camposEncontrados.Select(c => c.id_Configuracao).ToList()).ToList();
            
                            return false;
                        }

                        // Valida se o tamanho do campo é válido
                        
                        foreach (var campo in request.camposCustomizaveis)
                        {
                            // First() relies on the count check above: every informed id has a
                            // matching configuration here, otherwise it would throw.
                            var campoCorrespondente = camposEncontrados.Where(c => c.id_Configuracao == campo.id_Configuracao).First();
                            
                            // A null value is skipped and an empty value always passes, so this
                            // only enforces the maximum length, never a minimum.
                            if (campo.dsc_Campo is not null && campo.dsc_Campo.Length > campoCorrespondente.dsc_TamanhoCampo)
                            {
                                _camposTamanhoInvalido.Add($"O tamanho máximo do campo {campoCorrespondente.dsc_Parametro} é {campoCorrespondente.dsc_TamanhoCampo}");
                            }
                        }
                        
                        // Passes only when no field exceeded its length; every oversized field is
                        // listed, not just the first one.
                        return _camposTamanhoInvalido.Count <= 0;
                    })
                    .WithMessage((p, id) => _camposNaoEncontrados.Count > 0 
                        ? CamposCustomizaveisErrors.CamposNaoEncontrados(_camposNaoEncontrados) 
                        : CamposCustomizaveisErrors.CamposTamanhoInvalido(_camposTamanhoInvalido))
                    .WithSeverity(Severity.Error);
            });
        }
    }
}
