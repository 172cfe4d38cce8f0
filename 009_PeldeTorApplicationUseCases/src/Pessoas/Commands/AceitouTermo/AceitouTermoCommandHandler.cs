/*
 * Looks up the person by the command's PIN. When the person is found, the handler calls the
 * entity's AceitouTermo and returns success with status 200. When no person is found, it returns a
 * PessoaNaoEncontrada error that carries the PIN, with status 404.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Pessoas;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Pessoas.Commands.AceitouTermo;

internal class AceitouTermoCommandHandler : BaseHandler, ICommandHandler<AceitouTermoCommand>
{
    private readonly IPessoasRepository _pessoasRepository;

    public AceitouTermoCommandHandler(IPessoasRepository pessoasRepository)
    {
        _pessoasRepository = pessoasRepository;
    }

    public async Task<Result> Handle(AceitouTermoCommand request, CancellationToken cancellationToken)
    {
        var pessoa = await _pessoasRepository.GetByIdAsync(request.PIN, cancellationToken);
        // The early return keeps AceitouTermo from being called on a null reference.
        if(pessoa == null)
        {
            AddError(PessoasErrors.PessoaNaoEncontrada(request.PIN));
            Result.Sucesso = false;
            Result.StatusCode = 404;
            return Result;
        }

        pessoa.AceitouTermo();
        Result.Sucesso = true;
        Result.StatusCode = 200;
        return Result;
    }
}
