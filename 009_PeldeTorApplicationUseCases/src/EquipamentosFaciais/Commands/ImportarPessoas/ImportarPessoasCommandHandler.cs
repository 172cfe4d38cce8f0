/*
 * Imports the people stored on a facial device into the people repository. The device is loaded by
 * id, and a missing device gives a 404 with an error. The facial service then reads the device's
 * people, and id_TipoFacial picks the typed model that the returned payload is mapped onto. The
 * repository import then runs with the request's category, company, department, access, area and
 * card options. A null payload, or a type code other than 2, 3 or 4, skips the import.
 */
using Newtonsoft.Json;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.EquipamentosFaciais;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.ImportarPessoas
{
    internal class ImportarPessoasCommandHandler : BaseHandler, ICommandHandler<ImportarPessoasCommand>
    {
        private readonly IFacialService _facialService;
        private readonly IEquipamentoFacialRepository _equipamentoFacialRepository;
        private readonly IPessoasRepository _pessoasRepository;

        public ImportarPessoasCommandHandler(
            IFacialService facialService,
            IEquipamentoFacialRepository equipamentoFacialRepository,
            IPessoasRepository pessoasRepository
        )
        {
            _facialService = facialService;
            _equipamentoFacialRepository = equipamentoFacialRepository;
            _pessoasRepository = pessoasRepository;
        }

        public async Task<Result> Handle(
            ImportarPessoasCommand request,
            CancellationToken cancellationToken
        )
        {
            var equipamento = await _equipamentoFacialRepository.GetByIdAsync(
                request.id_Facial,
                cancellationToken
            );
            if (equipamento == null)
            {
                AddError(Domain.DomainMessages.Errors.Facial.FacialErrors.FacialNaoEncontrado(request.id_Facial));
                Result.Sucesso = false;
                Result.StatusCode = 404;
                return Result;
            }

            // pessoasJson comes back as an untyped object, and the cases below map it onto a
            // vendor-specific model.
            var pessoasJson = _facialService.ImportarPessoasFacial(equipamento);

            if (pessoasJson != null)
            {
                switch (equipamento.id_TipoFacial)
                {
                    case 2: //hiki
                        // A round trip through JSON turns the returned object into
                        // ImportarPessoasHikvision; a null result skips the import.
                        var resultHiki = JsonConvert.DeserializeObject<ImportarPessoasHikvision>(
                            JsonConvert.SerializeObject(pessoasJson)
                        );
                        if (resultHiki != null)
                        {
                            // The literal 2 passed after the card type is the same as this case's
                            // type code.
                            await _pessoasRepository.ImportarPessoasFacialAsync(
                                resultHiki,
                                request.id_Categoria,
                                request.id_Empresa,
                                request.id_Departamento,
                                request.id_Acessos,
                                request.id_Area,
                                request.atribuirCartao,
                                request.id_TipoCartao,
                                2,
                                cancellationToken
                            );
                        }
                        break;
                    case 3: //dahua
                    case 4: //dahuaFace2
                        // Types 3 and 4 share the Dahua model and both pass 3 as the type
                        // argument. A type 4 device therefore imports exactly like a type 3 one.
                        var resultDahua = JsonConvert.DeserializeObject<ImportarPessoasDahua>(
                            JsonConvert.SerializeObject(pessoasJson)
                        );
                        if (resultDahua != null)
                        {
                            await _pessoasRepository.ImportarPessoasFacialAsync(
                                resultDahua,
                                request.id_Categoria,
                                request.id_Empresa,
                                request.id_Departamento,
                                request.id_Acessos,
                                request.id_Area,
                                request.atribuirCartao,
                                request.id_TipoCartao,
                                3,
                                cancellationToken
                            );
                        }
                        break;
                    // Any other device type does nothing, and Result is returned as it stands.
                    default:
                        break;
                }
            }

            // Returns the shared Result from BaseHandler, whether the import ran or was skipped.
            return Result;
        }
    }
}
