/*
 * Deletes an Acesso through the shared delete flow. On success it logs the deletion, sets a
 * DeletarAcessoEvent with the ID, and asks the facial equipment repository which devices tied to
 * that Acesso were affected. Each returned name becomes a warning on the result. Nothing after the
 * base call runs when the delete fails.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Acessos.Events.DeletarAcesso;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;
using PeldeTor.Domain.DomainMessages.LogOperacao.Acessos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.DeletarAcesso
{
    internal class DeletarAcessoCommandHandler : DeleteHandler<Acesso, DeletarAcessoCommand, IAcessosRepository>
    {
        private IEquipamentoFacialRepository _equipamentoFacialRepository;

        public DeletarAcessoCommandHandler(IAcessosRepository repository, IEquipamentoFacialRepository equipamentoFacialRepository) : base(repository, AcessosErrors.AcessoNaoEncontrado)
        {
            _equipamentoFacialRepository = equipamentoFacialRepository;
        }

        public override async Task<Result> Handle(DeletarAcessoCommand request, CancellationToken cancellationToken)
        {
            Result response = await base.Handle(request, cancellationToken);
            if (response.Sucesso)
            {
                _repository.AddLogsOperacao(new List<string>() { AcessosLogOperacao.AcessoDeletado(request.ID) }, FuncoesEnum.AcessosSistema);
                request.Event = new DeletarAcessoEvent
                {
                    ID = request.ID
                };

                // Runs only after a successful delete and its log entry. A null list skips the
                // warnings, and an empty list adds none.
                var faciaisAtualizados = await _equipamentoFacialRepository.VerificarFaciaisAssociadosAoAcessoAsync(request.ID, cancellationToken);
                if (faciaisAtualizados != null)
                {
                    AddMensagensFaciaisDesabilitados(faciaisAtualizados);
                }
            }
            return response;
        }

        private void AddMensagensFaciaisDesabilitados(List<string> faciais)
        {
            foreach (var facial in faciais)
            {
                AddWarning($"O facial {facial} foi desabilitado.");
            }
            // Sets status 200 on the result after the warnings are added, even when the list was
            // empty.
            Result.StatusCode = 200;
        }
    }
}
