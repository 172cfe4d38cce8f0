/*
 * Shared response helpers for the API controllers. Each one wraps either messages or an existing
 * Result as JSON and picks the HTTP status, so actions return a uniform Result body.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Presentation.Controllers
{
    public abstract class BaseController : ControllerBase
    {
        /// <summary>
        /// Wraps one text as a failed Result holding a single Error-level message and answers 404.
        /// </summary>
        protected IActionResult ReturnNotFound(string mensagem)
        {
            var response = new Result
            {
                Mensagens = new List<Mensagens> {
                    new Mensagens
                    {
                        Level = Domain.Enums.MensagemLevelEnum.Error, Mensagem = mensagem
                    }
                },
                Sucesso = false
            };

            return NotFound(response.ToJson());
        }

        protected IActionResult ReturnNotFound(List<string> mensagens)
        {
            var response = new Result
            {
                Mensagens = mensagens.Select(m => new Mensagens { Mensagem = m, Level = Domain.Enums.MensagemLevelEnum.Error }).ToList(),
                Sucesso = false
            };

            return NotFound(response.ToJson());
        }
        
        /// <summary>
        /// Each text becomes its own Error-level message. An empty list still produces a failed
        /// Result, with no messages, under 400.
        /// </summary>
        protected IActionResult ReturnBadRequest(List<string> mensagens)
        {
            var response = new Result
            {
                Mensagens = mensagens.Select(m => new Mensagens { Mensagem = m, Level = Domain.Enums.MensagemLevelEnum.Error }).ToList(),
                Sucesso = false
            };

            return BadRequest(response.ToJson());
        }

        /// <summary>
        /// The status comes from result.StatusCode, not from Sucesso. The uri is used only for 201,
        /// as the created location.
        /// </summary>
        protected IActionResult ReturnResult(Domain.Shared.Result result, string? uri = null)
        {
            switch (result.StatusCode)
            {
                case StatusCodes.Status200OK: return Ok(result.ToJson());

                case StatusCodes.Status201Created: return Created(uri, result.ToJson());

                case StatusCodes.Status400BadRequest: return BadRequest(result.ToJson());

                case StatusCodes.Status401Unauthorized: return Unauthorized(result.ToJson());

                case StatusCodes.Status404NotFound: return NotFound(result.ToJson());

                // Any other code, 204 or 500 for example, returns an empty 204 NoContent and drops
                // the result body.
                default: return NoContent();
            }
        }
    }
}
