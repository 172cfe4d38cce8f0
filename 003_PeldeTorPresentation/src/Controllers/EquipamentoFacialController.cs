/*
 * Manages EquipamentoFacial records over HTTP, with create, update, delete and list actions plus
 * area links, schedule dispatch, relay switching, person import, single frames and a live stream.
 * Every action builds a MediatR command or query from its route, query or body values and sends it
 * through the ISender taken as an action parameter. The outcome is returned through ReturnResult
 * from BaseController. Create, Update and GetAll pass the result through
 * EquipamentoFacialMap.ToModel first, while the other actions return the handler's result as it
 * is. StartStream is the only action that hands the response body itself to its handler.
 */
using MediatR;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.AssociarArea;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.AtualizarEquipamentoFacial;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.CriarEquipamentoFacial;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.DeletarEquipamentoFacial;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.DesassociarArea;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.EnviarHorariosDeAcesso;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.ImportarPessoas;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.LigarDesligarRele;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.StartStream;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Queries.GetAllEquipamentosFaciais;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Queries.GetFrame;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.EquipamentosFaciais;
using PeldeTor.Presentation.Messages.Responses.EquipamentosFaciais;

namespace PeldeTor.Presentation.Controllers
{
    /// <summary>
    /// Paths take the form /EquipamentoFacial/{method name}, with {id} appended where the verb
    /// attribute asks for it, as in DELETE /EquipamentoFacial/Delete/9.
    /// </summary>
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class EquipamentoFacialController : BaseController
    {
        [HttpPost]
        [ProducesResponseType(typeof(Result<EquipamentoFacialModel>), StatusCodes.Status201Created)]
        [ProducesResponseType(typeof(Result<EquipamentoFacialModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<EquipamentoFacialModel>), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> Create([FromBody] CriarEquipamentoFacialRequest request, 
                                                ISender sender)
        {
            var EquipamentoFacial = await sender.Send(new CriarEquipamentoFacialCommand()
            {
                equipamentoFacial = EquipamentoFacialMap.ToDomain(request),
                acessos = request.Acessos
            });
            var EquipamentoFacialModel = EquipamentoFacialMap.ToModel(EquipamentoFacial);
            // The location path is built only on 201, since Dados is read for id_Facial. It starts
            // with "/EquipamentoFacial/", this controller's route.
            return ReturnResult(EquipamentoFacialModel, EquipamentoFacial.StatusCode == 201 ? $"/EquipamentoFacial/{EquipamentoFacial.Dados.id_Facial.ToString()}" : null);
        }

        [HttpPut("{id}")]
        [ProducesResponseType(typeof(Result<EquipamentoFacialModel>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<EquipamentoFacialModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<EquipamentoFacialModel>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<EquipamentoFacialModel>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> Update(int id, [FromBody] AtualizarEquipamentoFacialRequest request,
                                                ISender sender)
        {
            var EquipamentoFacial = await sender.Send(new AtualizarEquipamentoFacialCommand()
            {
                ID = id,
                equipamentoFacial = EquipamentoFacialMap.ToDomain(request),
                acessos = request.Acessos
            });
            var EquipamentoFacialModel = EquipamentoFacialMap.ToModel(EquipamentoFacial);
            return ReturnResult(EquipamentoFacialModel);
        }

        [HttpDelete("{id}")]
        [ProducesResponseType(StatusCodes.Status204NoContent)]
        [ProducesResponseType(typeof(Result<EquipamentoFacialModel>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<EquipamentoFacialModel>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<EquipamentoFacialModel>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> Delete(int id, 
                                                ISender sender)
        {
            // Unlike company deletion, no replacement id is taken, so only the route id reaches
            // the command.
            var Result = await sender.Send(new DeletarEquipamentofacialCommand { ID = id });
            return ReturnResult(Result);
        }

        [HttpGet]
        [ProducesResponseType(typeof(Result<List<EquipamentoFacialModel>>), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result<List<EquipamentoFacialModel>>), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result<List<EquipamentoFacialModel>>), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result<List<EquipamentoFacialModel>>), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> GetAll(ISender sender)
        {
            // The query carries no filters, so any selection or ordering is up to its handler.
            var EquipamentoFacial = await sender.Send(new GetAllEquipamentosFaciaisQuery());
            var ListaEquipamentoFacialModel = EquipamentoFacialMap.ToModel(EquipamentoFacial);
            return ReturnResult(ListaEquipamentoFacialModel);
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status204NoContent)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> AssociarArea([FromBody] AssociarAreaRequest request, 
                                                ISender sender)
        {
            // Area and Facial from the body become ID_Area and ID_Facial, and the result is
            // returned without mapping. DesassociarArea below sends the same pair in a different
            // command.
            var AreaEquipamentoFacial = await sender.Send(new AssociarAreaCommand()
            {
                ID_Area = request.Area,
                ID_Facial = request.Facial,
            });
            return ReturnResult(AreaEquipamentoFacial);
        }

        [HttpPost]
        [ProducesResponseType(StatusCodes.Status204NoContent)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> DesassociarArea([FromBody] DesassociarAreaRequest request,
                                                ISender sender)
        {
            var Result = await sender.Send(new DesassociarAreaCommand()
            {
                ID_Area = request.Area,
                ID_Facial = request.Facial
            });
            return ReturnResult(Result);
        }

        [HttpPost]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [ProducesResponseType(StatusCodes.Status204NoContent)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> EnvioHorarios([FromBody] EnviarHorariosRequest request,
                                                ISender sender)
        {
            // Both lists are forwarded unchanged, so the handler receives the equipamentos and
            // acessos lists together in one command.
            return ReturnResult(await sender.Send(new EnviarHorariosDeAcessoCommand 
            { 
                equipamentos = request.equipamentos,
                acessos = request.acessos
            }));
        }

        [HttpGet]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> StartStream([FromQuery] int ID, [FromQuery] int? altura, [FromQuery] int? largura , ISender sender, CancellationToken cancellationToken)
        {
            // Headers, content type and status are set before the handler runs. Once bytes reach
            // Response.Body the response start is sent, and after that these values can no longer
            // change.
            Response.Headers.Add("Cache-Control", "no-cache");
            Response.Headers.Add("Connection", "keep-alive");
            // multipart/x-mixed-replace tells the client that each part replaces the previous one,
            // which lets successive images show as a moving picture. Parts are separated by the
            // declared boundary.
            Response.ContentType = "multipart/x-mixed-replace; boundary=--boundary";
            Response.StatusCode = 200;
            // The handler gets the raw response body as outputStream so it can write to the client
            // directly. The request's cancellation token is passed to Send so the handler can
            // observe a client disconnect. altura and largura are nullable here, so a missing
            // value reaches the handler as null.
            return ReturnResult(await sender.Send(new StartStreamCommand
            {
                idFacial = ID,
                alturaVideo = altura,
                larguraVideo = largura,
                outputStream = HttpContext.Response.Body
            }, cancellationToken));
        }

        [HttpGet]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status401Unauthorized)]
        public async Task<IActionResult> GetFrame([FromQuery] int ID,[FromQuery] int altura, [FromQuery] int largura, ISender sender)
        {
            // Here altura and largura are plain ints, so when they are left out of the query they
            // bind as 0 rather than null, unlike in StartStream.
            var frame = await sender.Send(new GetFrameQuery { idFacial = ID, altura = altura, largura = largura });
            return ReturnResult(frame);
        }

        [HttpGet]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> Rele([FromQuery] int ID,
                                              [FromQuery] bool ligar,
                                              ISender sender)
        {
            // Relay control is a GET driven by query values: ?ID=4&ligar=true sends id_Facial 4
            // with Ligar true, and an absent ligar binds as false.
            var result = await sender.Send(new LigarDesligarReleCommand
            {
                id_Facial = ID,
                Ligar = ligar,
            });
            return ReturnResult(result);
        }

        [HttpPost]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status400BadRequest)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status401Unauthorized)]
        [ProducesResponseType(typeof(Result), StatusCodes.Status404NotFound)]
        public async Task<IActionResult> ImportarPessoas([FromBody] ImportarPessoasRequest request, 
                                                         ISender sender)
        {
            // Each request field is copied one-to-one into the command, so a field added to the
            // request is ignored until it is also set here.
            var result = await sender.Send(new ImportarPessoasCommand
            {
                id_Facial = request.id_Facial,
                atribuirCartao = request.atribuirCartao,
                id_Acessos = request.id_Acessos,
                id_Area = request.id_Area,
                id_Categoria = request.id_Categoria,
                id_Departamento = request.id_Departamento,
                id_Empresa = request.id_Empresa,
                id_TipoCartao = request.id_TipoCartao
            });
            return ReturnResult(result);
        }
    }
}
