/*
 * Builds a facial device with type id 1 from only the basic connection fields; relay time,
 * automatic flags, event server, area link and access list keep their defaults.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Models.EquipamentosFaciais;

public class EquipamentoFacialJVT : EquipamentoFacial
{
    public static EquipamentoFacialJVT Create(
        string dsc_Facial,
        string dsc_URL,
        string dsc_Observacao,
        short ind_ativo,
        string dsc_Porta,
        string dsc_User,
        string dsc_Senha
    )
    {
        return new EquipamentoFacialJVT
        {
            dsc_Facial = dsc_Facial,
            id_TipoFacial = 1,
            dsc_URL = dsc_URL,
            dsc_Observacao = dsc_Observacao,
            ind_Ativo = ind_ativo,
            dsc_Porta = dsc_Porta,
            dsc_User = dsc_User,
            dsc_Senha = dsc_Senha,
        };
    }
}
