/*
 * Checks a request to change a category's configuration. The operator must have permission to
 * alter Categorias, and the category, company and department IDs must each exist in their
 * repositories. The areas and acessos lists are optional. When one is present, each ID in it is
 * checked for existence separately, and each missing ID gives its own error naming that ID. Every
 * existence check is an AnyAsync call on its repository that passes the cancellation token on.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Areas;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.DomainMessages.Errors.Empresa;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.AtualizarConfiguracaoCategoria
{
    public class AtualizarConfiguracaoCategoriaCommandValidator : AbstractValidator<AtualizarConfiguracaoCategoriaCommand>
    {
        public AtualizarConfiguracaoCategoriaCommandValidator
            (IOperadoresRepository operadoresRepository,
            ICategoriasRepository categoriasRepository,
            IEmpresasRepository empresasRepository,
            IDepartamentosRepository departamentosRepository,
            IAreasRepository areasRepository,
            IAcessosRepository acessosRepository)
        {
            // The permission message is fixed when the validator is built, so it names the
            // operator that GetOperador returned at construction time.
            RuleFor(c => c)
                .MustAsync(async (categoria, _) =>
                {
                    return await operadoresRepository.VerificarPermissaoAlterarAsync(Domain.Enums.FuncoesEnum.Categorias);
                   
                })
                .WithMessage(CategoriasErrors.NaoPodeAlterarConfiguracaoDeCategoria(operadoresRepository.GetOperador()));        

            // FluentValidation runs all rules by default, so a missing category does not stop the
            // company and department checks.
            RuleFor(c => c.id_Categoria)
                .MustAsync(async (id, _) =>
                {
                    return await categoriasRepository.AnyAsync(c => c.id_Categoria == id, _);
                })
                .WithMessage(c => CategoriasErrors.CategoriaNaoEncontrada(c.id_Categoria));

            RuleFor(c => c.id_Empresa)
                .MustAsync(async (id, _) =>
                {
                    return await empresasRepository.AnyAsync(c => c.id_Empresa == id, _);
                })
                .WithMessage(c => EmpresasErrors.EmpresaNaoEncontrada(c.id_Empresa));

            RuleFor(c => c.id_Departamento)
                .MustAsync(async (id, _) =>
                {
                    return await departamentosRepository.AnyAsync(c => c.id_Departamento == id, _);
                })
                .WithMessage(c => DepartamentosErrors.DepartamentoNaoEncontrado(c.id_Departamento));


            // A null list skips this whole block. An empty list passes because RuleForEach has no
            // items to check.
            When(c => c.areas != null, () =>
            {
                RuleForEach(c => c.areas)
                  .MustAsync(async (id, _) =>
                  {
                      return await areasRepository.AnyAsync(c => c.id_Area == id, _);
                  })
                  .WithMessage((c, id) => AreasErrors.AreaNaoEncontrada(id));
            });

            // Works like the areas check: a null list skips it, and otherwise each acesso ID costs
            // one repository call.
            When(c => c.acessos != null, () =>
            {
                RuleForEach(c => c.acessos)
                  .MustAsync(async (id, _) =>
                  {
                      return await acessosRepository.AnyAsync(c => c.id_Acesso == id, _);
                  })
                  .WithMessage((c, id) => AcessosErrors.AcessoNaoEncontrado(id));
            });
        }

      
    }
}
