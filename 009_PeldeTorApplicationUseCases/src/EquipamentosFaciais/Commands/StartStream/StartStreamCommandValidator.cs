/*
 * Validates a StartStreamCommand with two rules. The operator must hold include or alter
 * permission on Monitor_FacialCadastro or FacialControlador. The idFacial must also name an
 * existing device whose id_TipoFacial is Dahua or Intelbras. The second rule stores the device
 * type name in _tipoFacial, so its message lambda can tell a missing device apart from an
 * unsupported one.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.StartStream
{
    public class StartStreamCommandValidator : AbstractValidator<StartStreamCommand>
    {
        private List<int> _tiposEquipamentosValidos = new List<int>() { (int)TipoEquipamentoFacialEnum.Dahua, (int)TipoEquipamentoFacialEnum.Intelbras };
        /// <summary>
        /// An empty value makes the message report FacialNaoEncontrado. It is written only by the
        /// idFacial rule, which runs before that rule's message is built.
        /// </summary>
        private string _tipoFacial = "";
        public StartStreamCommandValidator(IOperadoresRepository operadoresRepository, IEquipamentoFacialRepository equipamentoFacialRepository)
        {
            RuleFor(f => f).MustAsync(async (StartStreamCommand facial, CancellationToken _) =>
            {
                // The four checks are joined by ||, so they are awaited in order and stop at the
                // first one that grants permission.
                return (await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.Monitor_FacialCadastro)
                        || await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Monitor_FacialCadastro)
                        || await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.FacialControlador)
                        || await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.FacialControlador));
            }).WithSeverity(Severity.Error).WithMessage(FacialErrors.NaoPodeVerStream(operadoresRepository.GetOperador()));

            RuleFor(s => s.idFacial).MustAsync(async (int tipo, CancellationToken _) =>
            {
                EquipamentoFacial equipamentoEncontrado = await equipamentoFacialRepository.GetByIdAsync(tipo, _);
                if (equipamentoEncontrado == null)
                    return false;
                // ToString on the cast gives the enum member name, or the number as text when
                // id_TipoFacial matches no member.
                _tipoFacial = ((TipoEquipamentoFacialEnum)equipamentoEncontrado.id_TipoFacial).ToString();
                // Example: a found device whose type is not Dahua or Intelbras fails with
                // FuncaoNaoImplementada naming that type, while a missing device returns before
                // _tipoFacial is written.
                return _tiposEquipamentosValidos.Contains(equipamentoEncontrado.id_TipoFacial);
            }).WithSeverity(Severity.Error).WithMessage((StartStreamCommand s) => _tipoFacial == "" ? FacialErrors.FacialNaoEncontrado(s.idFacial) : FacialErrors.FuncaoNaoImplementada(_tipoFacial));
        }


    }
}
