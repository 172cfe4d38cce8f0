/*
 * Completes a login. It enforces the licensed limit on simultaneous users, records the operator as
 * current in the repository, and then either stops with a password-change warning or returns the
 * operator's functions and logs the login. Errors and data build up in the Result inherited from
 * BaseHandler, and each exit returns that same object.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Auth.Commands.Login
{
    internal class LoginCommandHandler : BaseHandler<List<Funcao>>, ICommandHandler<LoginCommand, List<Funcao>>, IRequestHandler<LoginCommand, Result<List<Funcao>>>
    {
        private readonly IOperadoresRepository _operadoresRepository;
        private readonly IFuncoesOperadoresRepository _funcoesOperadoresRepository;
        private readonly ILicenciamentoRepository _licenciamentoRepository;
        private ISessionService _sessionService;


        public LoginCommandHandler(IOperadoresRepository operadoresRepository, IFuncoesOperadoresRepository funcoesOperadoresRepository, ILicenciamentoRepository licenciamentoRepository, ISessionService sessionService)
        {
            _operadoresRepository = operadoresRepository;
            _funcoesOperadoresRepository = funcoesOperadoresRepository;
            _licenciamentoRepository = licenciamentoRepository;
            _sessionService = sessionService;
        }

        public async Task<Result<List<Funcao>>> Handle(LoginCommand request, CancellationToken cancellationToken)
        {
            var maxUsuarios = await _licenciamentoRepository.GetMaximoUsuariosSimultaneosAsync(cancellationToken);
            // The text "Licença não encontrada." skips the limit entirely. Numeric text is the
            // limit, and any other text is returned as the error with status 401.
            if (maxUsuarios != "Licença não encontrada.")
            {
                bool _isNumeric = int.TryParse(maxUsuarios, out int quantidade);
                if (_isNumeric)
                {
                    // Rejects only when the online count has reached the limit and this user has
                    // no active session, so a logged-in operator can log in again. With limit 5
                    // and 5 online, a new user gets 401.
                    if (_operadoresRepository.UsuariosOnlineCount() >= quantidade && !_sessionService.OperadorLogado(request.usuario))
                    {    
                        AddError((_isNumeric == false ? maxUsuarios : PeldeTor.Domain.DomainMessages.Errors.Licenciamento.LicenciamentoErrors.MaximoUsuariosSimultaneosAtingido(quantidade)));
                        Result.Sucesso = false;
                        Result.StatusCode = 401;
                        return Result;
                    }
                }
                else
                {
                    AddError((_isNumeric == false ? maxUsuarios : PeldeTor.Domain.DomainMessages.Errors.Licenciamento.LicenciamentoErrors.MaximoUsuariosSimultaneosAtingido(quantidade)));
                    Result.Sucesso = false;
                    Result.StatusCode = 401;
                    return Result;
                }
            }
            

            // operador[0] assumes the name matched at least one operator; an empty result throws
            // here.
            var operador = await _operadoresRepository.QueryAsync(o => o.dsc_Nome == request.usuario, cancellationToken);
            // Runs before the password check, so the current operator is set even on the warning
            // path.
            _operadoresRepository.SetOperador(operador[0].dsc_Nome, operador[0].id_Operador);

            // A pending password change returns with no functions and no log entry, and Sucesso
            // stays at whatever value it already had.
            if (operador[0].ind_TrocarSenha == 1)
            {
                AddWarning(PeldeTor.Domain.DomainMessages.Warnings.OperadoresWarnings.TrocarSenha(operador[0].dsc_Nome));
                return Result;
            }
            
            Result.Dados = await _funcoesOperadoresRepository.GetFuncoesOperador(operador[0].id_Operador, cancellationToken);

            Result.Sucesso = true;
            _operadoresRepository.AddLogsOperacao(new List<string>() { PeldeTor.Domain.DomainMessages.Logs.Operadores.OperadoresLogOperacao.OperadorLogado(operador[0].dsc_Nome) }, FuncoesEnum.OPERADORES);

            return Result;
        }
    }
}
