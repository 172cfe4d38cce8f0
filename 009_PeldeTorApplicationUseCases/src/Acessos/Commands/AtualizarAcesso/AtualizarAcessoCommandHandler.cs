/*
 * Runs the shared update flow for Acesso. Only when that succeeds does it record an operation log
 * built from the request's values and store an AtualizarAcessoEvent with the same ID on the
 * request. On failure the base result is returned as is, with no log written and Event left
 * unchanged.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Acessos.Events.AtualizarAcesso;
using PeldeTor.Domain.DomainMessages.Errors.Acessos;
using PeldeTor.Domain.DomainMessages.LogOperacao.Acessos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.AtualizarAcesso
{
    internal class AtualizarAcessoCommandHandler : UpdateHandler<Acesso, AtualizarAcessoCommand, IAcessosRepository>
    {
        public AtualizarAcessoCommandHandler(IAcessosRepository repository) : base(repository, AcessosErrors.AcessoNaoEncontrado)
        {
        }

        public override async Task<Result<Acesso>> Handle(AtualizarAcessoCommand request, CancellationToken cancellationToken)
        {
            var response = await base.Handle(request, cancellationToken);
            if (response.Sucesso)
            {
                // The log text comes from the request fields rather than the stored entity, so it
                // shows the values that were sent.
                _repository.AddLogsOperacao(new List<string>() { AcessosLogOperacao.AcessoAtualizado(request.dsc_Acesso, request.ind_Domingo, request.ind_Segunda, request.ind_Terca, request.ind_Quarta, request.ind_Quinta, request.ind_Sexta, request.ind_Sabado, request.ind_Feriado, request.ind_DuplaEntrada, request.hr_HoraInicial, request.hr_HoraFinal) }, FuncoesEnum.AcessosSistema);

                request.Event = new AtualizarAcessoEvent
                {
                    ID = request.ID
                };
            }
            return response;
        }
    }
}
