/*
 * Reads and updates application settings by sending MediatR requests and returning their results
 * through the inherited ReturnResult.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Settings.Commands.AtualizarAppSettings;
using PeldeTor.Application.Use_Cases.Settings.Queries.GetAppSettings;
using PeldeTor.Domain.Models.Settings;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.Pessoas;
using PeldeTor.Presentation.Messages.Responses.Pessoas;

namespace PeldeTor.Presentation.Controllers
{
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class SettingsController : BaseController
    {
        [HttpGet()]
        [ProducesResponseType(typeof(Result<List<AppSettings>>), 200)]
        [ProducesResponseType(typeof(Result<List<AppSettings>>), 400)]
        [ProducesResponseType(typeof(Result<List<AppSettings>>), 401)]
        public async Task<IActionResult> GetAppSettings(
                ISender sender)
        {
            // The settings query carries no parameters.
            var result = await sender.Send(new GetAppSettingsQuery());
            return ReturnResult(result);
        }

        [HttpPost()]
        [ProducesResponseType(typeof(Result<List<AppSettings>>), 200)]
        [ProducesResponseType(typeof(Result<List<AppSettings>>), 400)]
        [ProducesResponseType(typeof(Result<List<AppSettings>>), 401)]
        public async Task<IActionResult> AtualizarAppSettings([FromBody] AppSettings request, ISender sender)
        {
            // The body binds straight to the AppSettings domain type, and only its APISettings and
            // FrontSettings values are copied into the command.
            var result = await sender.Send(new AtualizarAppSettingsCommand
            {
                APISettings = request.APISettings,
                FrontSettings = request.FrontSettings
            });

            // The update result is returned unchanged, without model mapping.
            return ReturnResult(result);
        }
    }
}
