/*
 * Builds a facial device entity of type id 2 from its full settings: connection fields, relay
 * time, automatic passage and automatic release flags, event server, series and online validation.
 * The area link and access list are optional and default to null; the new instance is returned
 * without validation or further setup.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Models.EquipamentosFaciais;

public class EquipamentoFacialHikivision : EquipamentoFacial
{
    public static EquipamentoFacialHikivision Create(
        string dsc_Facial,
        string dsc_URL, 
        string dsc_Observacao, 
        short ind_ativo,
        string dsc_Porta,
        string dsc_User,
        string dsc_Senha,    
        short ind_PassagemAutomatica, 
        int ind_TempoRele,
        short ind_BaixaAutomaticaVisitante,
        short ind_BaixaAutomaticaProvisorio,
        string dsc_ServidorEventos,
        string dsc_Series,
        short? ind_ValidacaoOnline,
        AreaEquipamentoFacial? areaEquipamentoFacial = null,
        List<Acesso>? acessos = null
    )
    {
        // The acessos list and area link are assigned by reference, so later changes the caller
        // makes to them show on the device.
        return new EquipamentoFacialHikivision
        {
            dsc_Facial = dsc_Facial,
            id_TipoFacial = 2,
            dsc_URL = dsc_URL,
            dsc_Observacao = dsc_Observacao,
            ind_Ativo = ind_ativo,
            dsc_Porta = dsc_Porta,
            dsc_User = dsc_User,
            dsc_Senha = dsc_Senha,
            ind_PassagemAutomatica = ind_PassagemAutomatica,
            ind_TempoRele = ind_TempoRele,
            ind_BaixaAutomaticaVisitante = ind_BaixaAutomaticaVisitante,
            ind_BaixaAutomaticaProvisorio = ind_BaixaAutomaticaProvisorio,
            AreaEquipamentoFacial = areaEquipamentoFacial,
            Acessos = acessos,
            dsc_ServidorEventos = dsc_ServidorEventos,
            dsc_Series = dsc_Series,
            ind_ValidacaoOnline = ind_ValidacaoOnline
        };
    }
}
