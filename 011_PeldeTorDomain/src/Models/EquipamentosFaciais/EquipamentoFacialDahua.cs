/*
 * Builds Dahua facial device records through one factory that copies each argument into a new
 * EquipamentoFacialDahua and fixes its type id, so callers never set that id themselves.
 */
using System.Collections.Generic;

using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.EquipamentosFaciais;

namespace PeldeTor.Domain.Models.EquipamentosFaciais
{
    public class EquipamentoFacialDahua : EquipamentoFacial
    {
        /// <summary>
        /// id_TipoFacial is not a parameter and is always set to 3 here; the area and access list
        /// default to null and, like every other argument, are stored without checks, so null or
        /// empty strings pass straight through.
        /// </summary>
        public static EquipamentoFacialDahua Create(string dsc_Facial, string dsc_URL, string dsc_Observacao, short ind_ativo, string dsc_Porta, string dsc_User, string dsc_Senha,
                                                    short ind_PassagemAutomatica, int ind_TempoRele, short ind_BaixaAutomaticaVisitante, short ind_BaixaAutomaticaProvisorio, string dsc_ServidorEventos, AreaEquipamentoFacial areaEquipamentoFacial = null, List<Acesso>? acessos = null)
            => new()
            {
                dsc_Facial = dsc_Facial,
                id_TipoFacial = 3,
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
                Acessos = acessos,
            };
    }
}
