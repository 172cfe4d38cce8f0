/*
 * Updates a facial-recognition device record through the shared UpdateHandler base, then logs the
 * change and pushes configuration to the physical reader. Before delegating, Handle turns the
 * command's access IDs into Acesso entities and reads the stored record to capture its URL, so the
 * event carries the address from before the update. After a successful base update it writes an
 * operation log, sets the command's event and sends configuration according to the device type,
 * turning the results into warnings.
 */
using System.Diagnostics.CodeAnalysis;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Events.AtualizarEquipamentoFacial;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.DomainMessages.LogOperacao.Facial;
using PeldeTor.Domain.DomainMessages.Warnings;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.AtualizarEquipamentoFacial
{
    internal class AtualizarEquipamentoFacialCommandHandler
            : UpdateHandler<
                EquipamentoFacial,
                AtualizarEquipamentoFacialCommand,
                IEquipamentoFacialRepository>
    {
        private readonly IAcessosRepository _acessosRepository;
        /// <summary>
        /// Set inside Handle from the stored record, so the event reports the pre-update address.
        /// </summary>
        private string _ipFacial;
        private readonly IFacialService _facialService;

        public AtualizarEquipamentoFacialCommandHandler(IEquipamentoFacialRepository repository, IAcessosRepository acessosRepository, IFacialService facialService) : base(repository, FacialErrors.FacialNaoEncontrado)
        {
            _acessosRepository = acessosRepository;
            _facialService = facialService;
        }

        public override async Task<Result<EquipamentoFacial>> Handle(
            AtualizarEquipamentoFacialCommand request,
            CancellationToken cancellationToken)
        {
            // A null list leaves the entity's accesses as they are, while an empty list clears
            // them: an empty acessos list yields a new empty List<Acesso>.
            if (request.acessos != null)
            {
                var entidade = request.equipamentoFacial;

                entidade.Acessos = request.acessos.Count > 0
                    ? await _acessosRepository.GetByIDsAsync(request.acessos, cancellationToken)
                    : new List<Acesso>();
            }
            // Loaded before base.Handle runs, so dsc_URL is still the persisted value; the ID is
            // read from the command through dynamic dispatch.
            _entity = await _repository.GetByIdAsync(((dynamic)request).ID, cancellationToken);

            if(_entity != null)
            {
                _ipFacial = _entity.dsc_URL;
            }
            
            var retorno = await base.Handle(request, cancellationToken);

            if (retorno.Sucesso)
            {
                _repository.AddLogsOperacao(
                        new List<string> { FacialLogOperacao.FacialAtualizado(retorno.Dados.dsc_Facial, retorno.Dados.id_TipoFacial,retorno.Dados.dsc_URL, retorno.Dados.ind_Ativo) },
                        FuncoesEnum.EquipamentosFaciaisAtualizar);

                request.Event = new AtualizarEquipamentoFacialEvent
                {
                    IP = _ipFacial
                };


                switch (retorno.Dados.id_TipoFacial)
                {
                    case (int)TipoEquipamentoFacialEnum.HikVision:
                        // Each message returned by the HikVision push is added to the result as a
                        // warning.
                        List<string> avisosRetorno = _facialService.EnviarConfiguracoesHikvision(retorno.Dados);
                        if (avisosRetorno.Count() > 0)
                        {
                            foreach (var aviso in avisosRetorno)
                            {
                                AddWarning(aviso);
                            }
                        }
                        break;
                    case (int)TipoEquipamentoFacialEnum.Dahua:
                    case (int)TipoEquipamentoFacialEnum.UniwellDahua:

                        // For Dahua-family devices, an empty result is treated as the reader being
                        // offline and adds one warning; any other type ID sends no configuration.
                        var resultadoEnvio = _facialService.EnviarConfiguracoesDahua(retorno.Dados);
                        if (resultadoEnvio.Count() == 0)
                        {
                            AddWarning(FacialWarnings.LeitorOfflineInformacoesNaoEnviadas());
                        }

                        break;
                        
                }
            }
            return retorno;
        }
    }
}
