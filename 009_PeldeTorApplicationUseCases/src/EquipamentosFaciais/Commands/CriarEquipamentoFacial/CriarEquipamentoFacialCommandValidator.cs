/*
 * Validates a request to create facial equipment by chaining repository-backed rules. The rules
 * check operator permission, equipment type, unique URL, unique description, that the listed
 * access ids exist, the licensed maximum per type, and that the type is licensed. The licence
 * rules leave their failure details in instance fields, and the message lambdas read those fields
 * once the rule fails. The cast of id_TipoFacial to TipoEquipamentoFacialEnum gives the member
 * name, or the bare number when no member matches, and that text is the key for the licence
 * lookups.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.DomainMessages.Errors.Licenciamento;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.CriarEquipamentoFacial
{
    public class CriarEquipamentoFacialCommandValidator : AbstractValidator<CriarEquipamentoFacialCommand>
    {
        /// <summary>
        /// Holds raw error text from the licence repository, and is used in place of the standard
        /// message when it is not empty.
        /// </summary>
        private string _licenciamentoError = string.Empty;
        private int _maxFaciais;
        private string _tipoInformado = string.Empty;
        public CriarEquipamentoFacialCommandValidator(IOperadoresRepository operadoresRepository,
            IAcessosRepository acessosRepository,
            IEquipamentoFacialRepository equipamentoFacialRepository,
            ILicenciamentoRepository licenciamentoRepository)
        {
            // The message is a plain string, so GetOperador runs once when the validator is built,
            // not once per request.
            RuleFor(f => f)
                .MustAsync(async (facial, _) =>
                {
                    return await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.Facial);
                }).WithMessage(FacialErrors.NaoPodeCriarFaciais(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);
            RuleFor(f => f.equipamentoFacial)
                .MustAsync(async (facial, _) =>
                {
                    return await equipamentoFacialRepository.ValidarTipoEquipamentpAsync(facial.id_TipoFacial, _);
                }).WithMessage(f => FacialErrors.TipoInvalido(f.equipamentoFacial.id_TipoFacial))
                .WithSeverity(Severity.Error);
            RuleFor(f => f.equipamentoFacial.dsc_URL)
                .MustAsync(async (url, _) =>
                {
                    return await equipamentoFacialRepository.ValidarURLAsync(url, null, _);
                }).WithMessage(f => FacialErrors.URLJaExiste(f.equipamentoFacial.dsc_URL))
                .WithSeverity(Severity.Error);
            RuleFor(f => f.equipamentoFacial.dsc_Facial)
                .MustAsync(async (facial, _) =>
                {
                    return await equipamentoFacialRepository.ValidarDescricaoAsync(facial, null, _);
                }).WithMessage(f => FacialErrors.DescricaoJaExiste(f.equipamentoFacial.dsc_Facial))
                .WithSeverity(Severity.Error);
            // When acessos is null, the access checks are skipped. An empty list passes because
            // there is nothing to check.
            When(f => f.acessos != null, () =>
             {
                 RuleForEach(f => f.acessos)
                 .MustAsync(async (acesso, _) =>
                 {
                     return await acessosRepository.AnyAsync(a => a.id_Acesso == acesso, _);
                 }).WithMessage((f, id) => AcessosErrors.AcessoNaoEncontrado(id))
                 .WithSeverity(Severity.Error);
             });
            RuleFor(f => f)
               .MustAsync(async (facial, _) =>
               {
                   var tipoEquipamento = ((TipoEquipamentoFacialEnum)facial.equipamentoFacial.id_TipoFacial).ToString();

                   // Returns a string that is either the maximum count as a number or an error
                   // message.
                   var QtdMaximaOrError = licenciamentoRepository.GetMaximoFaciaisPermitidos(tipoEquipamento);

                   var facialsCount = await equipamentoFacialRepository.TotalEquipamentosPorTipoAsync(facial.equipamentoFacial.id_TipoFacial, _);

                   // Text that does not parse as a number is treated as the licence error itself.
                   if (!int.TryParse(QtdMaximaOrError, out _maxFaciais))
                   {
                       _licenciamentoError = QtdMaximaOrError;
                       return false;
                   }

                   // Counts the new device too. With a maximum of 3, 2 existing devices pass (3 <=
                   // 3), while 3 existing devices fail (4 > 3).
                   return (facialsCount + 1) <= _maxFaciais;

               }).WithMessage(f => _licenciamentoError != string.Empty ? _licenciamentoError : LicenciamentoErrors.MaximoFaciaisSeraExcedido(_maxFaciais))
               .WithSeverity(Severity.Error);
            RuleFor(f => f)
                .Must((facial, a) =>
                {
                    var tipoEquipamento = ((TipoEquipamentoFacialEnum)facial.equipamentoFacial.id_TipoFacial).ToString();

                    var tipoMsgOrError = licenciamentoRepository.TemLicencaFacial(tipoEquipamento);

                    try
                    {
                        // A licensed type is signalled by the repository returning the type name
                        // unchanged. Any other value rejects the request and records the type for
                        // the message.
                        if (tipoMsgOrError != tipoEquipamento)
                        {
                            _tipoInformado = tipoEquipamento;
                            return false;
                        }

                        return true;
                    }
                    catch
                    {
                        _licenciamentoError = tipoMsgOrError;

                        return false;
                    }
                }).WithMessage(f => _licenciamentoError != string.Empty ? _licenciamentoError : LicenciamentoErrors.NaoPermiteTipoDeFacialInformado(_tipoInformado))
                .WithSeverity(Severity.Error);
        }
    }
}
