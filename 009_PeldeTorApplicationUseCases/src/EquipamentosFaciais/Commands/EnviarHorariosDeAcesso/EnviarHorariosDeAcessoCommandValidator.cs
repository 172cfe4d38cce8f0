/*
 * Validates EnviarHorariosDeAcessoCommand. The current operator must hold include permission for
 * facial equipment, and every given equipment ID and access ID must exist. Empty lists skip the
 * existence checks, matching the handler's use of an empty list to select all.
 */
using FluentValidation;
using System;
using System.Linq;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.EnviarHorariosDeAcesso
{
    public class EnviarHorariosDeAcessoCommandValidator : AbstractValidator<EnviarHorariosDeAcessoCommand>
    {
        public EnviarHorariosDeAcessoCommandValidator(IOperadoresRepository operadoresRepository,
            IEquipamentoFacialRepository equipamentoFacialRepository, IAcessosRepository acessosRepository)
        {
            // The message is a lambda, so GetOperador is called when a failure is reported, not at
            // construction.
            RuleFor(e => e).MustAsync(async (envio, _) =>
               {
                   return await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.MANTER_EQUIPAMENTO_FACIAL);

               }).WithMessage(p => OperadoresErrors.OperadorNaoPodeEnviarPessoasfacial(operadoresRepository.GetOperador()))
                .WithSeverity(FluentValidation.Severity.Error);

            When(e => e.equipamentos.Count > 0, () =>
                {
                    // RuleForEach reports each missing ID separately and passes the failing ID
                    // into its message.
                    RuleForEach(e => e.equipamentos).MustAsync(async (equipamento, _) =>
                    {
                        // Existence is checked with AnyAsync on id_Facial, one repository call per
                        // listed ID.
                        return await equipamentoFacialRepository.AnyAsync(e => e.id_Facial == equipamento, _);
                    }).WithMessage((EnviarHorariosDeAcessoCommand request, int id) => FacialErrors.FacialNaoEncontrado(id))
                    .WithSeverity(FluentValidation.Severity.Error);
                });

            When(e => e.acessos.Count > 0, () =>
                {
                    // Same per-element pattern for accesses, matching on id_Acesso and reporting
                    // AcessoNaoEncontrado for each missing ID.
                    RuleForEach(e => e.acessos).MustAsync(async (acesso, _) =>
                                        {
                                            return await acessosRepository.AnyAsync(e => e.id_Acesso == acesso, _);
                                        }).WithMessage((EnviarHorariosDeAcessoCommand request, int id) => AcessosErrors.AcessoNaoEncontrado(id))
                                        .WithSeverity(FluentValidation.Severity.Error);
                });
        }
    }
}
