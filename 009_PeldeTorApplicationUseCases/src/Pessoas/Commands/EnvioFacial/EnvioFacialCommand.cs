/*
 * Sends people's facial data to facial devices for a requested operation, after filtering both
 * lists and collecting warnings. The handler first resolves the devices: all active devices when
 * none are requested, otherwise the given IDs with inactive ones dropped. It then resolves the
 * people: all active people when no PINs are given, otherwise those matching the PINs. Each person
 * is validated into the _pessoas field, and the devices and accepted people go to IFacialService.
 * The returned messages decide success and the status code. The validator checks operator
 * permission, that each requested device ID exists, and that Excluir comes with PINs.
 */
using System.Data;
using FluentValidation;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.DomainMessages.Warnings;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Pessoas.Commands.EnvioFacial
{
    public record EnvioFacialCommand : ICommand
    {
        public List<int> equipamentos { get; set; }
        public List<string> PINs { get; set; }
        public TipoOperacaoFacialEnum operacao { get; set; }
    }

    internal class EnvioFacialCommandHandler : Abstractions.BaseHandler, ICommandHandler<EnvioFacialCommand>
    {
        private IPessoasRepository _pessoasRepository;
        private IEquipamentoFacialRepository _equipamentoFacialRepository;
        private readonly IFacialService _facialService;
        /// <summary>
        /// Holds only the people who pass ValidarPessoa; this list, not the fetched one, is what
        /// reaches the facial service.
        /// </summary>
        List<Pessoa> _pessoas = new();

        public EnvioFacialCommandHandler(IPessoasRepository pessoasRepository, IEquipamentoFacialRepository equipamentoFacialRepository, IFacialService facialService)
        {
            _pessoasRepository = pessoasRepository;
            _equipamentoFacialRepository = equipamentoFacialRepository;
            _facialService = facialService;
        }

        public async Task<Result> Handle(EnvioFacialCommand request, CancellationToken cancellationToken)
        {
            List<Pessoa> pessoas;

            // An empty device list means every active device; otherwise the given IDs are fetched,
            // and these may include inactive devices.
            List<EquipamentoFacial> equipamentos = request.equipamentos.Count == 0 ?
                await _equipamentoFacialRepository.GetAllAtivosAsync(cancellationToken) :
                await _equipamentoFacialRepository.GetByIDsAsync(request.equipamentos, cancellationToken);

            // Only explicitly requested devices are checked for ind_Ativo; inactive ones are
            // removed from the list in place, each with a warning.
            if (request.equipamentos.Count > 0)
                ValidarEquipamentosAtivos(equipamentos);

            // Checked after filtering, so a request naming only inactive devices ends here with a
            // 400.
            if (equipamentos.Count == 0)
                return NenhumEquipamentoEncontrado();

            // Same pattern as devices: no PINs means all active people, otherwise a lookup by PIN.
            pessoas = request.PINs.Count == 0 ? await _pessoasRepository.GetAllAtivosAsync(cancellationToken) : await _pessoasRepository.GetByPINsAsync(request.PINs, cancellationToken);

            if (pessoas.Count == 0)
                return NenhumaPessoaEncontrada();

            if (request.operacao != TipoOperacaoFacialEnum.ExcluirTodos)
            {
                // Each requested PIN with no matching person gives a warning; when no PINs were
                // requested, Except yields nothing.
                VerificarPessoasNaoEncontrada(request.PINs, pessoas.Select(p => p.PIN).ToList());

                foreach (var pessoa in pessoas)
                {
                    ValidarPessoa(pessoa);
                }
            }

            // ExcluirTodos skips validation and may go on with _pessoas unfilled; every other
            // operation needs at least one accepted person.
            if (_pessoas.Count == 0 && request.operacao != TipoOperacaoFacialEnum.ExcluirTodos)
                return NenhumPessoaAtendeOsRequisitos();

            var mensagens = await _facialService.EnvioFacialAsync(equipamentos, _pessoas, request.operacao, cancellationToken);

            AddMensagens(mensagens);

            // Warnings alone do not fail the request; any Error-level message does.
            Result.Sucesso = !Result.Mensagens.Where(m => m.Level == MensagemLevelEnum.Error).Any();

            // Gives 400 on any error, 204 when Result.Mensagens is empty, and 200 otherwise. For
            // example, one PessoaNaoEncontrada warning and no errors gives 200.
            Result.StatusCode = (!Result.Sucesso) ? 400 : (Result.Mensagens.Count == 0) ? 204 : 200;

            return Result;
        }

        private Result NenhumEquipamentoEncontrado()
        {
            AddError(FacialErrors.NenhumFacialAtivo());
            Result.Sucesso = false;
            Result.StatusCode = 400;
            return Result;
        }

        private Result NenhumaPessoaEncontrada()
        {
            AddError(FacialErrors.NenhumaPessoaHabilitada());
            Result.Sucesso = false;
            Result.StatusCode = 400;
            return Result;
        }

        private Result NenhumPessoaAtendeOsRequisitos()
        {
            AddError(FacialErrors.NenhumPessoaAtendeOsRequisitos());
            Result.Sucesso = false;
            Result.StatusCode = 400;
            return Result;
        }

        /// <summary>
        /// Set difference of requested PINs minus found PINs, compared by exact string; Except
        /// returns distinct values, so a PIN repeated in the request warns once.
        /// </summary>
        private void VerificarPessoasNaoEncontrada(List<string> request, List<string> pessoas)
        {
            foreach (var pin in request.Except(pessoas).ToList())
            {
                AddWarning(FacialWarnings.PessoaNaoEncontrada(pin));
            }
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, so a rejected person gets exactly
        /// one warning. Only a person passing all of them joins _pessoas. A person whose cards are
        /// all inactive or all have id_TipoCartao 4 fails the last check.
        /// </summary>
        private void ValidarPessoa(Pessoa pessoa)
        {
            if (pessoa.ind_Ativo == 0)
                AddWarning(FacialWarnings.PessoaNaoDesabilitada(pessoa.PIN));
            else if (pessoa.Acessos == null)
                AddWarning(FacialWarnings.PessoaNaoTemAcessoConfigurado(pessoa.PIN));
            else if (pessoa.Areas == null)
                AddWarning(FacialWarnings.PessoaTemNenhumaAreaAssociada(pessoa.PIN));
            else if (pessoa.Cartoes == null || pessoa.Cartoes.Count == 0)
                AddWarning(FacialWarnings.PessoaNaoTemCartao(pessoa.PIN));
            else if (pessoa.Cartoes != null && pessoa.Cartoes.Count > 0 && !pessoa.Cartoes.Where(c => c.ind_Ativo == 1 && c.id_TipoCartao != 4).Any())
                AddWarning(FacialWarnings.PessoaNaoTemCartaoHabilitado(pessoa.PIN));
            else
                _pessoas.Add(pessoa);
        }

        /// <summary>
        /// Changes the caller's list in place, so Handle continues with the filtered devices.
        /// Removal matches by id_Facial, so every entry sharing an inactive device's ID is removed.
        /// </summary>
        private void ValidarEquipamentosAtivos(List<EquipamentoFacial> equipamentos)
        {
            List<EquipamentoFacial> equipamentosToRemove = new();

            foreach (var equipamento in equipamentos)
            {
                if (equipamento.ind_Ativo == 0)
                {
                    equipamentosToRemove.Add(equipamento);
                    AddWarning(FacialWarnings.LeitorDesabilitado(equipamento.dsc_Facial));
                }
            }
            if (equipamentosToRemove.Count > 0)
            {
                equipamentos.RemoveAll(e => equipamentosToRemove.Select(r => r.id_Facial).Contains(e.id_Facial));
            }
        }
    }

    public class EnvioFacialCommandValidator : AbstractValidator<EnvioFacialCommand>
    {
        public EnvioFacialCommandValidator(
            IOperadoresRepository operadoresRepository, 
            IEquipamentoFacialRepository equipamentoFacialRepository
            )
        {
            // Whole-request rule: the operator must have include permission for
            // FuncoesEnum.VirtualNumpad; the error message names the current operator.
            RuleFor(e => e)
                .MustAsync(async (envio, _) =>
                {
                    return await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.VirtualNumpad);
                })
                .WithMessage(p => OperadoresErrors.OperadorNaoPodeEnviarPessoasfacial(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);

            // Each requested device ID must exist, active or not; inactivity is handled later by
            // the handler as a warning.
            When(e => e.equipamentos.Count > 0, () =>
            {
                RuleForEach(e => e.equipamentos)
                .MustAsync(async (equipamento, _) =>
                    await equipamentoFacialRepository.AnyAsync(e => e.id_Facial == equipamento, _)
                )
                 .WithMessage((request, id) => FacialErrors.FacialNaoEncontrado(id))
                 .WithSeverity(Severity.Error);
            });
            

            // Excluir needs at least one PIN, since an empty PIN list makes the handler load all
            // active people; other operations, including ExcluirTodos, may omit PINs.
            RuleFor(e => e)
                .Must(request => request.operacao != TipoOperacaoFacialEnum.Excluir || request.PINs.Count > 0)
                .WithMessage((request, id) =>
                {
                    return FacialErrors.ListaPINsNaoPodeSerVazia();
                })
                .WithSeverity(Severity.Error);
        }

    }
}
