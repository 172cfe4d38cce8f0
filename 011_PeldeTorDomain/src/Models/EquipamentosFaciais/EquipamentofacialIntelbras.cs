/*
 * Builds a facial device of type id 4 from connection fields, relay time, automatic passage and
 * release flags and an event server, with an optional area link and access list that default to
 * null. It takes no series or online validation settings, so those keep their defaults.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Models.EquipamentosFaciais;

public class EquipamentofacialIntelbras : EquipamentoFacial
{
    public static EquipamentofacialIntelbras Create(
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
        AreaEquipamentoFacial? areaEquipamentoFacial = null,
        List<Acesso>? acessos = null
    )
    {
        // The access list and area link are stored by reference, not copied, and no argument is
        // checked here.
        return new EquipamentofacialIntelbras
        {
            dsc_Facial = dsc_Facial,
            id_TipoFacial = 4,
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
            dsc_ServidorEventos = dsc_ServidorEventos,
            Acessos = acessos
        };
    }
}
