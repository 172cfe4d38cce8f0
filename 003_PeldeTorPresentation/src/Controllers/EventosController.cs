/*
 * Receives events pushed by facial devices and hands them either to MediatR command handlers or to
 * the IWebSocketService that holds browser sockets. TratarEventosDahua, TratarEventosHikvision and
 * EventoExterno each call SetOperador before their work and LogOutOperador before responding, so
 * the work runs under a fixed operator session. Listener registers a socket with the service and
 * keeps the request open until it is cancelled, while EventoExterno pushes events through the
 * service. Device on/off and people-count updates become commands whose Result goes back through
 * BaseController.ReturnResult.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using PeldeTor.Application.Use_Cases.Acessos.Commands.TratarAcessoDahua;
using PeldeTor.Application.Use_Cases.Acessos.Commands.TratarEventosHikvision;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.AtualizarQuantidadePessoas;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.EquipamentoOnOff;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.Acessos;
using PeldeTor.Domain.Models.EventoFacial.Dahua;
using PeldeTor.Domain.Models.EventoFacial.Hikvision;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Requests.Eventos;

namespace PeldeTor.Presentation.Controllers
{
    /// <summary>
    /// IgnoreApi keeps these endpoints out of the API description, such as Swagger, while routing
    /// still serves them.
    /// </summary>
    [ApiExplorerSettings(IgnoreApi = true)]
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class EventosController : BaseController
    {
        /// <summary>
        /// Only EventoExterno uses this field; Listener takes its IWebSocketService as an action
        /// parameter instead.
        /// </summary>
        private readonly IWebSocketService _websocketService;
        public EventosController(IWebSocketService websocketService)
        {
            _websocketService = websocketService;
        }

        /// <summary>
        /// Does nothing and always answers 200 with an empty body.
        /// </summary>
        [HttpGet()]
        public async Task<IActionResult> KeepAliveDahua()
        {
            return Ok();
        }


        [HttpPost]
        public async Task<IActionResult> TratarEventosDahua(ISessionService sessionService, ISender sender)
        {
            sessionService.SetOperador("tConnect", 3, true);
            // GetEvent reads the multipart body before the command is built, and the handler's
            // Dados are serialized with Newtonsoft and returned in a 200 whatever the Result says.
            Result<EventoResponseDahua> result = await sender.Send(new TratarEventosDahuaCommand()
            {
                Eventos = await GetEvent(),
            });

            sessionService.LogOutOperador();
            return Ok(JsonConvert.SerializeObject(result.Dados));
        }

        [HttpPost]
        public async Task<IActionResult> TratarEventosHikvision(ISessionService sessionService, ISender sender)
        {
            sessionService.SetOperador("tConnect", 3, true);
            await sender.Send(new TratarEventosHikvisionCommand()
            {
                Eventos = Request.Form.FirstOrDefault().Value
            });


            sessionService.LogOutOperador();
            return Ok();
        }

        [HttpPost]
        public async Task<IActionResult> EventoExterno([FromBody] PessoaEvento evento, ISessionService sessionService, CancellationToken cancellationToken)
        {
            sessionService.SetOperador("tConnect", 3, true);

            // The request's cancellation token is passed on, so an aborted request can stop the
            // broadcast.
            await _websocketService.EnviarEvento(evento, cancellationToken);

            sessionService.LogOutOperador();
            return Ok();
        }

        [Route("/Eventos/Listener")]
        public async Task Listener(IWebSocketService webSocketService, CancellationToken cancellationToken)
        {
            // A request that is not a WebSocket upgrade just gets 400.
            if (HttpContext.WebSockets.IsWebSocketRequest)
            {
                using var ws = await HttpContext.WebSockets.AcceptWebSocketAsync();
                // The socket is registered before the wait loop, so it can receive events while
                // this request stays open.
                webSocketService.AddSocket(ws);

                // The action must not return early, because the using declaration disposes the
                // socket when the method exits. Cancellation is checked only every 5 seconds, so
                // it can take up to that long to be noticed.
                while (!cancellationToken.IsCancellationRequested)
                {
                    Thread.Sleep(5000);
                }

                // The socket is unregistered before the close handshake starts.
                webSocketService.RemoveSocket(ws);

                await ws.CloseAsync(System.Net.WebSockets.WebSocketCloseStatus.NormalClosure,
                                string.Empty, cancellationToken);
            }
            else
            {
                HttpContext.Response.StatusCode = StatusCodes.Status400BadRequest;
            }
        }

        [HttpPost]
        public async Task<IActionResult> EquipamentoOnOff([FromBody] EquipamentoOnOff request, ISender sender)
        {
            var result = await sender.Send(new EquipamentoOnOffCommand() { IP = request.IP, ON = request.ON });

            return ReturnResult(result);
        }

        [HttpPost]
        public async Task<IActionResult> AtualizarQuantidadePessoas([FromBody] AtualizarQuantidadePessoas request, ISender sender)
        {
            var result = await sender.Send(new AtualizarQuantidadePessoasCommand() { IP = request.IP, Quantidade = request.Quantidade });

            return ReturnResult(result);
        }

        /// <summary>
        /// Takes the boundary from the Content-Type header and walks every multipart section. It
        /// keeps the text of the last section whose type is exactly text/plain, so with two such
        /// parts the second one wins. It returns an empty string if there is none.
        /// </summary>
        private async Task<string> GetEvent()
        {
            string json = "";
            var boundary = HeaderUtilities.RemoveQuotes(
            MediaTypeHeaderValue.Parse(Request.ContentType).Boundary).Value;
            var reader = new Microsoft.AspNetCore.WebUtilities.MultipartReader(boundary, Request.Body);
            var section = await reader.ReadNextSectionAsync();

            while (section != null)
            {
                if (section.ContentType == "text/plain")
                {
                    // leaveOpen: true means disposing the StreamReader does not close
                    // section.Body, which the MultipartReader still owns.
                    using (var streamReader = new StreamReader(section.Body, leaveOpen: true))
                    {
                        json = await streamReader.ReadToEndAsync();
                    }
                }

                section = await reader.ReadNextSectionAsync();
            }
            return json;
        }
        private string HikvisionFakeAccess()
        {
            return JsonConvert.SerializeObject(new EventoHikvision()
            {
                AccessControllerEvent = new AccessControlEventHikvision()
                {
                    employeeNoString = "PIN5",
                    majorEventType = 5,
                    subEventType = 75
                }
            });
        }
    }
}
