using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Models.EquipamentosFaciais;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.EquipamentosFaciais;

namespace PeldeTor.Presentation.Mappers
{
    /// <summary>
    /// Holds extension methods only, and is internal, so they can be called only within this
    /// assembly.
    /// </summary>
    internal static class EquipamentoFacialMap
    {
        /// <summary>
        /// When Dados is null, the payload stays null but the envelope is still copied, so a failed
        /// lookup keeps its status code and messages. Area comes through the AreaEquipamentoFacial
        /// link's Area property. Acessos is materialized with ToList before its own ToModel. If
        /// either source is missing, the matching model property is set to null.
        /// </summary>
        internal static Result<EquipamentoFacialModel> ToModel(this Result<Domain.Entities.EquipamentoFacial> facial) =>
            new()
            {
                StatusCode = facial.StatusCode,
                Sucesso = facial.Sucesso,
                Mensagens = facial.Mensagens,
                Quantidade = facial.Quantidade,
                Dados = facial.Dados is not null ? new EquipamentoFacialModel
                {
                    ID = facial.Dados.id_Facial,
                    Descricao = facial.Dados.dsc_Facial,
                    Tipo = facial.Dados.id_TipoFacial,
                    Ativo = facial.Dados.ind_Ativo,
                    Observacao = facial.Dados.dsc_Observacao,
                    Porta = facial.Dados.dsc_Porta,
                    Senha = facial.Dados.dsc_Senha,
                    URL = facial.Dados.dsc_URL,
                    User = facial.Dados.dsc_User,
                    Area = facial.Dados.AreaEquipamentoFacial is not null ? facial.Dados.AreaEquipamentoFacial.Area.ToModel() : null!,
                    Acessos = facial.Dados.Acessos is not null ? facial.Dados.Acessos.ToList().ToModel() : null!,
                    Online = facial.Dados.ind_Online,
                    TotalPessoas = facial.Dados.dsc_TotalPessoas,
                    PassagemAutomatica = facial.Dados.ind_PassagemAutomatica,
                    TempoRele = facial.Dados.ind_TempoRele,
                    BaixaAutomaticaProvisorio = facial.Dados.ind_BaixaAutomaticaProvisorio,
                    BaixaAutomaticaVisitante = facial.Dados.ind_BaixaAutomaticaVisitante,
                    ServidorEventos = facial.Dados.dsc_ServidorEventos,
                    Series = facial.Dados.dsc_Series,
                    ValidacaoOnline = facial.Dados.ind_ValidacaoOnline
                } : null

            };

        /// <summary>
        /// Applies the same per-field mapping as the single-entity overload to each element, and
        /// Select keeps the source order. A field added to one overload must also be added to the
        /// other. Quantidade is copied from the source Result, not recounted from the mapped list.
        /// </summary>
        internal static Result<List<EquipamentoFacialModel>> ToModel(this Result<List<Domain.Entities.EquipamentoFacial>> faciais) =>
            new()
            {
                StatusCode = faciais.StatusCode,
                Sucesso = faciais.Sucesso,
                Mensagens = faciais.Mensagens,
                Quantidade = faciais.Quantidade,
                Dados = faciais.Dados == null ? null : faciais.Dados.Select(f => new EquipamentoFacialModel
                {
                    ID = f.id_Facial,
                    Descricao = f.dsc_Facial,
                    Tipo = f.id_TipoFacial,
                    Ativo = f.ind_Ativo,
                    Observacao = f.dsc_Observacao,
                    Porta = f.dsc_Porta,
                    Senha = f.dsc_Senha,
                    URL = f.dsc_URL,
                    User = f.dsc_User,
                    Area = f.AreaEquipamentoFacial is not null ? f.AreaEquipamentoFacial.Area.ToModel() : null!,
                    Acessos = f.Acessos is not null? f.Acessos.ToList().ToModel() : null!,
                    Online = f.ind_Online,
                    TotalPessoas = f.dsc_TotalPessoas,
                    PassagemAutomatica = f.ind_PassagemAutomatica,
                    TempoRele = f.ind_TempoRele,
                    BaixaAutomaticaProvisorio = f.ind_BaixaAutomaticaProvisorio,
                    BaixaAutomaticaVisitante = f.ind_BaixaAutomaticaVisitante,
                    ServidorEventos = f.dsc_ServidorEventos,
                    Series = f.dsc_Series,
                    ValidacaoOnline = f.ind_ValidacaoOnline
                }).ToList()

            };


        /// <summary>
        /// All arguments are positional, so their order must match each Create signature. JVT
        /// receives only the seven shared connection fields: description, URL, note, active flag,
        /// port, user and password. Hikivision also receives automatic passage, relay time,
        /// automatic release for visitors and provisional entries, event server, series and online
        /// validation. Dahua and RPD725 receive the same set minus series and online validation.
        /// Any other Tipo, including numbers not defined in the enum, falls to
        /// EquipamentoFacialInvalido, which gets the raw type as an int.
        /// </summary>
        internal static Domain.Entities.EquipamentoFacial ToDomain(this Messages.Requests.EquipamentosFaciais.CriarEquipamentoFacialRequest request) =>
            request.Tipo switch
            {
                TipoEquipamentoFacialEnum.JVT => EquipamentoFacialJVT.Create(request.Descricao, request.URL, request.Observacao, request.Ativo, request.Porta, request.User, request.Senha),
                TipoEquipamentoFacialEnum.Hikivision => EquipamentoFacialHikivision.Create(request.Descricao, request.URL, request.Observacao, request.Ativo, request.Porta, request.User, request.Senha,
                                                                                           request.PassagemAutomatica, request.TempoRele, request.BaixaAutomaticaVisitante, request.BaixaAutomaticaProvisorio,
                                                                                           request.ServidorEventos, request.Series, request.ValidacaoOnline),
                TipoEquipamentoFacialEnum.Dahua => EquipamentoFacialDahua.Create(request.Descricao, request.URL, request.Observacao, request.Ativo, request.Porta, request.User, request.Senha,
                                                                                           request.PassagemAutomatica, request.TempoRele, request.BaixaAutomaticaVisitante, request.BaixaAutomaticaProvisorio,
                                                                                           request.ServidorEventos),
                TipoEquipamentoFacialEnum.RPD725 => EquipamentofacialIntelbras.Create(request.Descricao, request.URL, request.Observacao, request.Ativo, request.Porta, request.User, request.Senha,
                                                                                           request.PassagemAutomatica, request.TempoRele, request.BaixaAutomaticaVisitante, request.BaixaAutomaticaProvisorio,
                                                                                           request.ServidorEventos),
                _ => EquipamentoFacialInvalido.Create((int)request.Tipo, request.Descricao, request.URL, request.Observacao, request.Ativo, request.Porta, request.User, request.Senha),
            };
    }
}
