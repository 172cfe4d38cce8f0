/*
 * Creates an Acesso through the shared CreateHandler and then, only if that succeeds, writes an
 * operation log entry that describes the new access using the request's own values.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.LogOperacao.Acessos;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.AdicionarAcesso
{
    internal class AdicionarAcessoCommandHandler : CreateHandler<Acesso, AdicionarAcessoCommand, IAcessosRepository>
    {
        public AdicionarAcessoCommandHandler(IAcessosRepository repository) : base(repository) { }

        public async override Task<Result<Acesso>> Handle(AdicionarAcessoCommand request, CancellationToken cancellationToken)
        {
            // The base handler does the creation itself, and its Result alone decides whether
            // logging runs.
            Result<Acesso> result = await base.Handle(request, cancellationToken);
            if (result.Sucesso)
            {
                // The log text is built from the request fields rather than from the created
                // entity, and is filed under FuncoesEnum.Acessos with null as the last argument.
                _repository.AddLogsOperacao(new List<string>()
                {
                    AcessosLogOperacao.AcessoCriado(request.dsc_Acesso, request.ind_Domingo, request.ind_Segunda, request.ind_Terca, request.ind_Quarta, request.ind_Quinta, request.ind_Sexta, request.ind_Sabado, request.ind_Feriado, request.ind_DuplaEntrada, request.hr_HoraInicial, request.hr_HoraFinal),
                }, FuncoesEnum.Acessos, null);
            }
            // A failed result comes back unchanged and leaves no log entry.
            return result;
        }
    }
}
