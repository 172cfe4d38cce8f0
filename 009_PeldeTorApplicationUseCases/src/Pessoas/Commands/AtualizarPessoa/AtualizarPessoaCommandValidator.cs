/*
 * Checks a request to update a person or visitor before it is applied, using FluentValidation
 * rules that mostly query repositories asynchronously, so the validator has to be run through
 * ValidateAsync. The rules cover the operator's permissions, that the category, company,
 * department, area, access, card and vehicle ids exist, photo slots and content, uniqueness of
 * documents, phone and email, and the customizable fields. Every rule reports at Error severity
 * with its own message. The two custom-field rules keep their details in instance lists that the
 * predicate fills and the message builder then reads, so each predicate must run before its
 * message is built.
 */
using System.ComponentModel.DataAnnotations;
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Areas;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;
using PeldeTor.Domain.DomainMessages.Errors.Cartoes;
using PeldeTor.Domain.DomainMessages.Errors.CamposCustomizaveis;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.DomainMessages.Errors.Empresa;
using PeldeTor.Domain.DomainMessages.Errors.Fotos;
using PeldeTor.Domain.DomainMessages.Errors.Pessoas;
using PeldeTor.Domain.DomainMessages.Errors.Veiculos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Pessoas.Commands.AtualizarPessoa;

public class AtualizarPessoaCommandValidator : AbstractValidator<AtualizarPessoaCommand>
{

    #region Validar Permissoes de Alterar Pessoa ou Visitante

    /// <summary>
    /// Names (dsc_Parametro) of mandatory custom fields left unfilled. The mandatory-fields rule
    /// writes this list and its message reads it.
    /// </summary>
    private List<string> _camposObrigatoriosNaoPreenchidos = new();
    /// <summary>
    /// Configuration ids sent by the client that have no matching row. A non-empty list makes the
    /// field-update rule report not-found errors instead of size errors.
    /// </summary>
    private List<int> _camposNaoEncontrados = new ();
    /// <summary>
    /// Ready-to-show messages, one for each field whose text is longer than its configured
    /// dsc_TamanhoCampo.
    /// </summary>
    private List<string> _camposTamanhoInvalido = new ();

    /// <summary>
    /// Each repository is used only inside rule lambdas, so queries happen when validation runs,
    /// not when the validator is built.
    /// </summary>
    public AtualizarPessoaCommandValidator(IOperadoresRepository operadoresRepository, IPessoasRepository pessoasRepository,
        ICategoriasRepository categoriasRepository, IEmpresasRepository empresasRepository, 
        IDepartamentosRepository departamentosRepository, IAreasRepository areasRepository, 
        ICartoesRepository cartoesRepository, IAcessosRepository acessosRepository, 
        IVeiculosRepository veiculosRepository, IConfiguracoesRepository configuracoesRepository)
    {
        RuleFor(p => p)
            .MustAsync(async (pessoa, _) =>
            {
                // A flag of 1 selects the visitor permission. Any other value is checked against
                // the person permission.
                if (pessoa.pessoa.ind_Visitante == 1)
                {
                    return await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.AlterarVisitante);
                }
                else
                {
                    return await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.AlterarPessoa);
                }
            })
            .WithMessage(p => p.pessoa.ind_Visitante == 0 ? PessoasErrors.NaoPodeAlterarPessoas(operadoresRepository.GetOperador()) 
                : VisitantesErrors.NaoPodeAlterarVisitantes(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);

        // Besides permission on the record type, the operator needs permission on the target
        // category, checked by its id.
        RuleFor(p => p.pessoa.id_Categoria)
            .MustAsync(async (categoria, _) =>
            {
                return await operadoresRepository.VerificarPermissaoAlterarCategoriaAsync(categoria);
            })
            .WithMessage(p => CategoriasErrors.NaoPodeAlterarPessoasNaCategoria(operadoresRepository.GetOperador(), p.pessoa.id_Categoria))
            .WithSeverity(Severity.Error);

        #endregion Validar Permissoes de Alterar Pessoa ou Visitante

        #region Regras de Foreign Keys

        RuleFor(p => p.pessoa.id_Categoria)
            .MustAsync(async (categoria, _) =>
            {
                // This only checks that the category exists. The next rule checks whether the
                // category's kind matches the record.
                return await categoriasRepository.AnyAsync(c => c.id_Categoria == categoria, _);
            })
            .WithMessage(p => CategoriasErrors.CategoriaNaoEncontrada(p.pessoa.id_Categoria))
            .WithSeverity(Severity.Error);

        // The category kind must match the record: a visitor needs a visitor category and a
        // non-visitor must not have one. For example, ind_Visitante 0 with a visitor category
        // fails with CategoriaNaoPodeSerVisitante.
        RuleFor(p => p.pessoa)
            .MustAsync(async (request, pessoa, _) =>
            {
                if (pessoa.ind_Visitante == 1)
                {
                    return await categoriasRepository.CategoriaVisitanteAsync(pessoa.id_Categoria, _);
                }
                else
                {
                    return !await categoriasRepository.CategoriaVisitanteAsync(pessoa.id_Categoria, _);
                }
            })
            .WithMessage(p => p.pessoa.ind_Visitante == 1
                ? CategoriasErrors.CategoriaNaoEVisitante(p.pessoa.id_Categoria)
                : CategoriasErrors.CategoriaNaoPodeSerVisitante())
            .WithSeverity(Severity.Error);

        // Company, department and area are optional. Each existence check runs only when an id is
        // given.
        When(r => r.pessoa.id_Empresa != null, () =>
        {
            RuleFor(p => p.pessoa.id_Empresa)
                .MustAsync(async (empresa, _) =>
                {
                    return await empresasRepository.AnyAsync(e => e.id_Empresa == empresa, _);
                })
                .WithMessage(p => EmpresasErrors.EmpresaNaoEncontrada(p.pessoa.id_Empresa))
                .WithSeverity(Severity.Error);
        });

        When(r => r.pessoa.id_Departamento != null, () =>
        {
            RuleFor(p => p.pessoa.id_Departamento)
                .MustAsync(async (departamento, _) =>
                {
                    return await departamentosRepository.AnyAsync(d => d.id_Departamento == departamento, _);
                })
                .WithMessage(p => DepartamentosErrors.DepartamentoNaoEncontrado(p.pessoa.id_Departamento))
                .WithSeverity(Severity.Error);
        });

        When(p => p.pessoa.id_AreaAtual != null, () =>
        {
            RuleFor(p => p.pessoa.id_AreaAtual)
                .MustAsync(async (area, _) =>
                {
                    return await areasRepository.AnyAsync(a => a.id_Area == area, _);
                })
                .WithMessage(p => AreasErrors.AreaNaoEncontrada((int)p.pessoa.id_AreaAtual!))
                .WithSeverity(Severity.Error);
        });

        When(p => p.acessos != null, () =>
        {
            // Each access id in the request list must exist, and the message receives the failing
            // id.
            RuleForEach(p => p.acessos)
                .MustAsync(async (acesso, _) =>
                {
                    return await acessosRepository.AnyAsync(a => a.id_Acesso == acesso, _);
                })
                .WithMessage((p, id) => AcessosErrors.AcessoNaoEncontrado(id))
                .WithSeverity(Severity.Error);
        });

        #endregion Regras de Foreign Keys

        #region Validar fotos

        // Validar se o índice é inválido
        When(p => p.pessoa.Fotos != null, () =>
        {
            RuleForEach(p => p.pessoa.Fotos)
            .Must((pessoa, foto) =>
            {
                // Only sequence values 0, 1 and 2 are accepted. For example, 3 or -1 fails with
                // IndiceInvalido for that photo.
                return foto.dsc_Sequencia >= 0 && foto.dsc_Sequencia <= 2;
            })
            .WithMessage((p, f) => FotosErros.IndiceInvalido(f.dsc_Sequencia))
            .WithSeverity(Severity.Error);
        });

        // Validar se a foto está vazia
        When(p => p.pessoa.Fotos != null, () =>
        {
            RuleForEach(p => p.pessoa.Fotos)
            .Must((pessoa, foto) =>
            {
                // A photo passes only when its hash is non-null and has at least one element.
                return foto.dsc_HashFoto != null && foto.dsc_HashFoto.Any(); ;
            })
            .WithMessage((p, f) => FotosErros.FotoVazia(f.dsc_Sequencia))
            .WithSeverity(Severity.Error);
        });

        #endregion Validar fotos

        #region Validar se cartão existe

        When(p => p.pessoa.Cartoes != null, () =>
        {
            RuleForEach(p => p.pessoa.Cartoes)
                .MustAsync(async (cartao, _) =>
                {
                    // The card is loaded without change tracking, so this read does not attach the
                    // entity to the tracker.
                    Cartao c = await cartoesRepository.GetByIdAsNoTrackingAsync(cartao.id_Cartao, _);

                    // A card id that is not found in the store fails the rule.
                    if (c == null)
                    {
                        return false;
                    }

                    // A stored card with no PIN passes. A card with a PIN passes only when that
                    // PIN equals the PIN sent with the card; otherwise the card is reported as in
                    // use.
                    if (c.PIN == null)
                    {
                        return true;
                    }
                    else
                    {
                        return c.PIN == cartao.PIN;
                    }
                })
                .WithMessage((p, c) => CartoesErrors.CartaoEmUso(c.id_Cartao))
                .WithSeverity(Severity.Error);
        });

        #endregion Validar se cartão existe

        #region Validar documentos

        When(p => p.pessoa.Documentos != null, () =>
        {
            RuleForEach(p => p.pessoa.Documentos)
                .MustAsync(async (request, documento, a) =>
                {
                    // DocumentoEmUsoAsync reports true for a document that is already in use, so
                    // its result is negated. The person's PIN is passed along with the number.
                    return !await pessoasRepository.DocumentoEmUsoAsync(documento.dsc_NumDocumento, request.pessoa.PIN);
                })
                .WithMessage((p, d) => PessoasErrors.DocumentoJaExiste(d.dsc_NumDocumento))
                .WithSeverity(Severity.Error);
        });

        #endregion Validar documentos

        #region Validar telefone

        When(p => !string.IsNullOrEmpty(p.pessoa.dsc_Telefone), () =>
        {
            RuleFor(p => p.pessoa.dsc_Telefone)
                .MustAsync(async (pessoa, telefone, _) =>
                {
                    // Here true from ValidarTelefoneAsync means the phone is acceptable, so it is
                    // returned unchanged. The request ID is passed with the number.
                    return await pessoasRepository.ValidarTelefoneAsync(telefone, pessoa.ID, _);
                })
                .WithMessage(p => PessoasErrors.TelefoneJaExiste(p.pessoa.dsc_Telefone))
                .WithSeverity(Severity.Error);
        });

        #endregion Validar telefone

        #region Validar email

        // Both email rules run only for a non-empty address that does not contain "teste". Such
        // addresses skip both the uniqueness and the format checks.
        When(p => !string.IsNullOrEmpty(p.pessoa.dsc_Email) && !p.pessoa.dsc_Email.Contains("teste"), () =>
        {
            RuleFor(p => p.pessoa.dsc_Email)
                .MustAsync(async (pessoa, email, _) =>
                {
                    return await pessoasRepository.ValidarEmailAsync(email, pessoa.ID, _);
                })
                .WithMessage(p => PessoasErrors.EmailJaExiste(p.pessoa.dsc_Email))
                .WithSeverity(Severity.Error);

            RuleFor(p => p.pessoa.dsc_Email)
            .Must((pessoa, email) =>
            {
                // The format check uses the DataAnnotations EmailAddressAttribute. The uniqueness
                // rule above still queries the repository even when the address is badly formed.
                var valida = new EmailAddressAttribute();
                return valida.IsValid(email);
            })
                .WithMessage(p => PessoasErrors.EmailInvalido(p.pessoa.dsc_Email))
                .WithSeverity(Severity.Error);
        });

        #endregion Validar email

        #region Validar se veículo existe

        When(p => p.veiculos != null, () =>
        {
            // Each id checked comes from the request's veiculos list.
            RuleForEach(p => p.veiculos)
                .MustAsync(async (veiculo, _) =>
                {
                    // A vehicle id passes only when the repository returns a row for it.
                    var v = await veiculosRepository.GetByIdAsync(veiculo, _);
                    return v != null;

                })
                .WithMessage((p, id) => VeiculosErrors.VeiculoNaoEncontrado(id))
                .WithSeverity(Severity.Error);
        });

        #endregion
        #region Validar campos Customizaveis não preenchidos   

        // This rule runs on every request. It loads the mandatory custom fields for the record
        // type and compares them with what the client filled in.
        RuleFor(p => p)
            .MustAsync(async (request, _) =>
            {
                List<Configuracao> camposBanco;
                if (request.pessoa.ind_Visitante == 1)
                {
                    camposBanco = await configuracoesRepository.GetVisitantesCamposObrigatoriosAsync(_);
                }
                else
                {
                    camposBanco = await configuracoesRepository.GetFuncionariosCamposObrigatoriosAsync(_);
                }

                // If no mandatory fields are configured, there is nothing to check.
                if (camposBanco.Count == 0)
                {
                    return true;
                }

                // When no custom fields were sent, every mandatory field is reported by name.
                if (request.camposCustomizaveis == null || request.camposCustomizaveis.Count == 0)
                {
                    _camposObrigatoriosNaoPreenchidos = camposBanco.Select(c => c.dsc_Parametro).ToList();
                    return false;
                }

                // Fields sent with blank or whitespace text count as unfilled. For example, with
                // mandatory ids 1, 2 and 4, and a request that sends 1 with text and 2 blank, the
                // filled set is {1}, so 2 and 4 remain and their names go to the message.
                var idsObrigatoriosNaoPreenchidos = camposBanco
                    .Select(c => c.id_Configuracao)
                    .Except(request.camposCustomizaveis
                        .Where(c => !string.IsNullOrWhiteSpace(c.dsc_Campo))
                        .Select(c => c.id_Configuracao))
                    .ToList();

                if (idsObrigatoriosNaoPreenchidos.Count > 0)
                {
                    _camposObrigatoriosNaoPreenchidos = camposBanco
                        .Where(c => idsObrigatoriosNaoPreenchidos.Contains(c.id_Configuracao))
                        .Select(c => c.dsc_Parametro)
                        .ToList();
                    return false;
                }
 
                return true;

            })
            .WithMessage((p, id) => CamposCustomizaveisErrors.CamposObrigatorios(_camposObrigatoriosNaoPreenchidos))
            .WithSeverity(Severity.Error);

        #endregion

        #region Validar atualização dos campos Customizaveis   
        // This rule runs only for a non-empty custom-field list. Every sent id must exist in
        // configuration and each value must fit its size.
        When(p => p.camposCustomizaveis != null && p.camposCustomizaveis.Count > 0, () =>
        {
            RuleFor(p => p)
            .MustAsync(async (request, _) =>
            {
                // Pega os ids que o cliente mandou 
                var camposInformados = request.camposCustomizaveis.Select(c => c.id_Configuracao).ToList();

                // Pega os campos no banco que batem com o que o cliente informou
                var camposBanco = await configuracoesRepository.GetByIDsAsync(camposInformados, _);

                // Valida se algum dos campos enviados pelo cliente não bate com os do banco
                if (camposInformados.Count != camposBanco.Count)
                {
                    // For example, the client sends ids 3, 5 and 9 and only 3 and 9 exist. The
                    // counts 3 and 2 differ, so [5] is recorded and the size checks are skipped.
                    _camposNaoEncontrados = camposInformados.Except(camposBanco.Select(c => c.id_Configuracao).ToList()).ToList();
                    return false;
                }

                // Valida o tamanho de cada campo
                foreach (var campo in request.camposCustomizaveis)
                {
                    // Because the counts are equal, each sent id is expected to have a row here.
                    var campoBanco = camposBanco.Where(c => c.id_Configuracao == campo.id_Configuracao).First();

                    // A null value skips the size check. Text longer than dsc_TamanhoCampo adds a
                    // message naming the field and its limit.
                    if (campo.dsc_Campo != null && campo.dsc_Campo.Length > campoBanco.dsc_TamanhoCampo)
                    {
                        _camposTamanhoInvalido.Add($"O tamanho máximo do campo {campoBanco.dsc_Parametro} é {campoBanco.dsc_TamanhoCampo}");
                    }
                }

                // Valida se foi encontrado campos fora do comprimento
                if (_camposTamanhoInvalido.Count > 0)
                {
                    // A failure from here reaches the message as size errors while
                    // _camposNaoEncontrados is empty.
                    return false;
                }

                return true;
            })
        .WithMessage((p, id) => _camposNaoEncontrados.Count > 0 ? CamposCustomizaveisErrors.CamposNaoEncontrados(_camposNaoEncontrados) 
                                        : CamposCustomizaveisErrors.CamposTamanhoInvalido(_camposTamanhoInvalido))
        .WithSeverity(Severity.Error);
        });

        #endregion
    }

}
