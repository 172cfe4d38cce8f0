/*
 * Checks a request to create a category configuration before it is handled. The operator must hold
 * include permission for the category-configuration function, and the category, company and
 * department ids must exist. The category must not already have a configuration, and every listed
 * area and access id must exist. Each check is an async repository query, so these rules work only
 * through FluentValidation's async validation; calling Validate synchronously makes the library
 * throw. All rules report at error severity, and the id-based rules name the failing id.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Areas;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.DomainMessages.Errors.Empresa;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.CriarConfiguracaoCategoria;

public class CriarConfiguracaoCategoriaCommandValidator : AbstractValidator<CriarConfiguracaoCategoriaCommand>
{
    public CriarConfiguracaoCategoriaCommandValidator
        (
        IOperadoresRepository operadoresRepository,
        ICategoriasRepository categoriasRepository,
        IEmpresasRepository empresasRepository,
        IDepartamentosRepository departamentosRepository,
        IAreasRepository areasRepository,
        IAcessosRepository acessosRepository,
        IConfiguracaoCategoriaRepository configuracaoCategoriaRepository
        )
    {
        // The rule targets the whole command because permission depends on no field. Its message
        // string is built once from GetOperador() when the validator is constructed, not at each
        // validation.
        RuleFor(c => c)
            .MustAsync(async (categoria, _) => await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.ConfiguracaoCategoria))
            .WithMessage(CategoriasErrors.NaoPodeCriarConfiguracaoDeCategoria(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);

        RuleFor(c => c.id_Categoria)
            .MustAsync(async (id, _) => await categoriasRepository.AnyAsync(c => c.id_Categoria == id, _))
            .WithMessage(c => CategoriasErrors.CategoriaNaoEncontrada(c.id_Categoria))
            .WithSeverity(Severity.Error);

        // Inverts the existence check, so a category that already has a configuration fails.
        // Together with the rule above, a category id must exist and have none yet; for example,
        // id 5 with a stored configuration is rejected here.
        RuleFor(c => c.id_Categoria)
            .MustAsync(async (id, _) => !await configuracaoCategoriaRepository.AnyAsync(c => c.id_Categoria == id, _))
            .WithMessage(c => CategoriasErrors.JaTemConfiguracao(c.id_Categoria))
            .WithSeverity(Severity.Error);

        RuleFor(c => c.id_Empresa)
            .MustAsync(async (id, _) => await empresasRepository.AnyAsync(c => c.id_Empresa == id, _))
            .WithMessage(c => EmpresasErrors.EmpresaNaoEncontrada(c.id_Empresa))
            .WithSeverity(Severity.Error);

        RuleFor(c => c.id_Departamento)
            .MustAsync(async (id, _) => await departamentosRepository.AnyAsync(c => c.id_Departamento == id, _))
            .WithMessage(c => DepartamentosErrors.DepartamentoNaoEncontrado(c.id_Departamento))
            .WithSeverity(Severity.Error);

        // The When guard skips the per-item rules when the list is null, and an empty list passes
        // without any query. Each element, including a repeated id, is checked by its own query
        // and reports its own id on failure.
        When(c => c.areas != null, () =>
        {
            RuleForEach(c => c.areas)
                .MustAsync(async (id, _) => await areasRepository.AnyAsync(c => c.id_Area == id, _))
                .WithMessage((c, id) => AreasErrors.AreaNaoEncontrada(id))
                .WithSeverity(Severity.Error);
        });

        // Access ids get the same null, empty and per-element handling as the area ids above.
        When(c => c.acessos != null, () =>
        {
            RuleForEach(c => c.acessos)
                .MustAsync(async (id, _) => await acessosRepository.AnyAsync(c => c.id_Acesso == id, _))
                .WithMessage((c, id) => AcessosErrors.AcessoNaoEncontrado(id))
                .WithSeverity(Severity.Error);
        });
    }
}
