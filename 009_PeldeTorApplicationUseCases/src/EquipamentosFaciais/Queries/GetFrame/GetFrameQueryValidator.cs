/*
 * Validates a frame request with two rules. First, the operator must hold any one of four
 * permissions. Second, the requested facial device must exist and its type must be in
 * _tiposEquipamentosValidos. While checking the device, the second rule stores the device's type
 * name in a field, so its error message can tell a missing device from an unsupported type.
 */
using FluentValidation;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Queries.GetFrame
{
    public class GetFrameQueryValidator : AbstractValidator<GetFrameQuery>
    {
        /// <summary>
        /// Accepted device types are stored as the enum's integer values so they compare directly
        /// with id_TipoFacial.
        /// </summary>
        List<int> _tiposEquipamentosValidos = new List<int> { (int)Domain.Enums.TipoEquipamentoFacialEnum.Dahua, (int)Domain.Enums.TipoEquipamentoFacialEnum.Intelbras };
        /// <summary>
        /// Stays empty unless the idFacial rule finds a device. The message selector reads empty as
        /// "device not found".
        /// </summary>
        string _tipoFacial = "";

        public GetFrameQueryValidator(IOperadoresRepository operadoresRepository, IEquipamentoFacialRepository equipamentoFacialRepository)
        {

            // Permission passes if the operator may include or alter Facial_Alterar, or include or
            // alter Facial_Consultar. The checks are tried in that order.
            RuleFor(f => f)
                .MustAsync(async (GetFrameQuery facial, CancellationToken _) =>
                {
                    var resultado =
                        await operadoresRepository
                            .VerificarPermissaoIncluirAsync(Domain.Enums.FuncoesEnum.Facial_Alterar);

                    if (!resultado)
                        resultado =
                        await operadoresRepository
                            .VerificarPermissaoAlterarAsync(Domain.Enums.FuncoesEnum.Facial_Alterar);

                    var resultado2 = resultado;

                    // Each later check runs only while every earlier one returned false. The first
                    // granted permission therefore skips the remaining repository calls, and that
                    // true value is carried through to resultado3.
                    if (!resultado2)
                        resultado2 =
                        await operadoresRepository
                            .VerificarPermissaoIncluirAsync(Domain.Enums.FuncoesEnum.Facial_Consultar);

                    var resultado3 = resultado2;

                    if (!resultado3)
                        resultado3 =
                        await operadoresRepository
                            .VerificarPermissaoAlterarAsync(Domain.Enums.FuncoesEnum.Facial_Consultar);


                    return resultado3;
                })
            .WithSeverity(Severity.Error)
            .WithMessage(FacialErrors.NaoPodeVerStream(operadoresRepository.GetOperador()));

            // Looks up the device by idFacial, passing on the rule's cancellation token.
            RuleFor(s => s.idFacial)
                .MustAsync(async (tipo, _) =>
                {
                    var equipamentoEncontrado = await equipamentoFacialRepository.GetByIdAsync(tipo, _);

                    // A null lookup fails the rule and leaves _tipoFacial empty, so the message
                    // reports FacialNaoEncontrado with the requested id.
                    if (equipamentoEncontrado is null)
                        return false;

                    // The enum name is captured before the type check, so it is available even
                    // when the check fails.
                    _tipoFacial = ((Domain.Enums.TipoEquipamentoFacialEnum)equipamentoEncontrado.id_TipoFacial).ToString();

                    // The rule fails here for an existing device whose type is outside the list.
                    // Because _tipoFacial is already set, the message becomes
                    // FuncaoNaoImplementada with that type name instead of the not-found error.
                    return _tiposEquipamentosValidos
                        .Contains(equipamentoEncontrado.id_TipoFacial);
                })
            .WithSeverity(Severity.Error)
            .WithMessage(s => _tipoFacial == "" ?
                FacialErrors.FacialNaoEncontrado(s.idFacial) : FacialErrors.FuncaoNaoImplementada(_tipoFacial));




        }
    }

}
