/*
 * Handles operator login and logout over HTTP by sending each request as a MediatR command and
 * turning the outcome into a serialized Result. Login validates its command first and dispatches
 * it only when validation passes. A failed validation becomes a 404 or a 400 through the helpers
 * inherited from BaseController.
 */
using FluentValidation;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Auth.Commands.LogOut;
using PeldeTor.Application.Use_Cases.Auth.Commands.Login;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.Auth;

namespace PeldeTor.Presentation.Controllers
{
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class AuthController : BaseController
    {
        [HttpPost]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.Auth.LoginResponse>), 200)]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.Auth.LoginResponse>), 400)]
        [ProducesResponseType(typeof(Domain.Shared.Result<Messages.Responses.Auth.LoginResponse>), 404)]
        public async Task<IActionResult> Login([FromBody] LoginRequest request, IValidator<LoginCommand> validator, ISender sender)
        {
            // The command is built before validation so that the validator checks the same object
            // that will be sent.
            var command = new LoginCommand { usuario = request.usuario, senha = request.senha };

            var validation = await validator.ValidateAsync(command);

            // Invalid input never reaches the handler. The username is passed along so the
            // not-found message can be rebuilt for comparison.
            if (!validation.IsValid) return ReturnLoginValidationError(validation, request.usuario);

            var result = await sender.Send(command);
            return Ok(result.ToLoginResponseModel().ToJson());
        }

        [HttpGet]
        [ProducesResponseType(200)]
        [ProducesResponseType(typeof(Domain.Shared.Result), 400)]
        public async Task<IActionResult> Logout(ISender sender)
        {
            var result = await sender.Send(new LogOutCommand());
            if (result.Sucesso) return Ok();

            return BadRequest(result.ToJson());
        }

        private IActionResult ReturnLoginValidationError(FluentValidation.Results.ValidationResult validation, string usuario)
        {
            // ToDictionary groups messages by property, and flattening gives one list of texts;
            // two properties with one error each give two entries.
            var messages = validation.ToDictionary().SelectMany(d => d.Value).ToList();

            // The match is on exact text. When the not-found message for this username is present,
            // only that message is returned, with 404; otherwise every message is returned with
            // 400.
            if (messages.Contains(OperadoresErrors.OperadorNaoEncontrado(usuario)))
                return ReturnNotFound(OperadoresErrors.OperadorNaoEncontrado(usuario));

            return ReturnBadRequest(messages);
        }
    }
}
