/*
 * Validates the import request with error-severity rules on the whole request. The current
 * operator must have read permission on the facial function. Visitors may not carry a company or
 * department, while every other category needs both. The card type must suit the category.
 */
using FluentValidation;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.ImportarPessoas
{
    public class ImportarPessoasCommandValidator : AbstractValidator<ImportarPessoasCommand>
    {
        public ImportarPessoasCommandValidator(IOperadoresRepository operadoresRepository)
        {
            RuleFor(r => r)
                .MustAsync(async (request, _) =>
                   await operadoresRepository.VerificarPermissaoLerAsync(Domain.Enums.FuncoesEnum.Facial)
                )
                .WithSeverity(Severity.Error)
                .WithMessage(p => Domain.DomainMessages.Errors.Facial.FacialErrors.NaoPodeImportarPessoasfacial(operadoresRepository.GetOperador()));

            // HasValue is true even for 0, so a visitor sent with id_Empresa = 0 still fails this
            // rule.
            When(r => r.id_Empresa.HasValue, () =>
                {
                    RuleFor(r => r)
                    .Must((request, _) =>
                            request.id_Categoria != (int)Domain.Enums.TipoPessoaEnum.Visitante
                        )
                        .WithSeverity(Severity.Error)
                        .WithMessage(p => Domain.DomainMessages.Errors.Pessoas.VisitantesErrors.NaoPodeTerEmpresa());
                });

            When(r => r.id_Departamento.HasValue, () =>
                {
                    RuleFor(r => r)
                    .Must((request, _) =>
                            request.id_Categoria != (int)Domain.Enums.TipoPessoaEnum.Visitante
                        )
                        .WithSeverity(Severity.Error)
                        .WithMessage(p => Domain.DomainMessages.Errors.Pessoas.VisitantesErrors.NaoPodeTerDepartamento());
                });

            // Null ids count as 0 here, so a non-visitor with id_Empresa 5 and no department
            // fails. Visitors always pass this rule.
            RuleFor(r => r)
                .Must((request, _) =>
                    request.id_Categoria == (int)Domain.Enums.TipoPessoaEnum.Visitante
                    || (request.id_Empresa.GetValueOrDefault() != 0 && request.id_Departamento.GetValueOrDefault() != 0)
                )
                .WithSeverity(Severity.Error)
                .WithMessage(p => Domain.DomainMessages.Errors.Pessoas.PessoasErrors.PrecisaTerEmpresaDepartamento());

            // A null card type is compared as 0. Visitors are rejected only for the vehicle card
            // type, and other categories only for the visitor card type.
            RuleFor(r => r)
                .Must((request, _) =>
                    request.id_Categoria == (int)Domain.Enums.TipoPessoaEnum.Visitante ?
                        request.id_TipoCartao.GetValueOrDefault() != (int)Domain.Enums.TipoCartaoEnum.Veiculo
                        : request.id_TipoCartao.GetValueOrDefault() != (int)Domain.Enums.TipoCartaoEnum.Visitante
                    )
                .WithSeverity(Severity.Error)
                .WithMessage(p => Domain.DomainMessages.Errors.Cartoes.CartoesErrors.CategoriaInvalida());
        }
    }
}
