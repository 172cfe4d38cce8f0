/*
 * Handles the server ID and license management. One endpoint returns the server ID, one uploads a
 * license file and one returns the stored license. The upload turns the file name and the file
 * text into a MediatR command, and each action returns through BaseController.ReturnResult.
 */
using System.Diagnostics.CodeAnalysis;
using MediatR;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Licenca.Commands;
using PeldeTor.Application.Use_Cases.Licenca.Queries.GetLicenca;
using PeldeTor.Application.Use_Cases.Licenca.Queries.GetServerID;
using PeldeTor.Domain.Models.Licenca;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Presentation.Controllers
{
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class LicencaController: BaseController
    {        
        [HttpGet]
        [ProducesResponseType(typeof(Result<IdServidor>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<IdServidor>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<IdServidor>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> GetIdServidor(ISender sender)
        {            
            Result<IdServidor> result = await sender.Send(new GetServerIDQuery());
            return ReturnResult(result); 
        }
        
        [HttpPost]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> AdicionarOuAtualizar([NotNull] IFormFile file, ISender sender)
        {
            string licenca = string.Empty;
            // Every ".lic" in the file name is removed, not just a trailing one: "1234.lic"
            // becomes "1234" and "a.lic.lic" becomes "a".
            string numero = file.FileName.Replace(".lic", "");

            // The whole upload is read as text; StreamReader defaults to UTF-8 unless a byte order
            // mark says otherwise.
            using (var stream = file.OpenReadStream())
            using (var reader = new StreamReader(stream))
            {
                licenca = await reader.ReadToEndAsync();
            }

            Result result = await sender.Send(new AdicionarOuAtualizarLicencaCommand
            {
                Numero = numero,
                Licenca = licenca
            });
            
            return ReturnResult(result); 
        }

        [HttpGet]
        [ProducesResponseType(typeof(Result<object>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<object>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<object>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> GetLicenca(ISender sender)
        {
            // The license is typed as object, so its shape is decided entirely by the query
            // handler.
            Result<object> result = await sender.Send(new GetLicencaQuery());
            return ReturnResult(result);
        }
    }
}
