/*
 * Builds a facial device whose type id comes from the caller rather than a fixed value, filling
 * only name, URL, note, active flag, port, user and password; relay, automatic, event and access
 * settings keep their defaults.
 */
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Models.EquipamentosFaciais;

public class EquipamentoFacialInvalido : EquipamentoFacial
{
    public static EquipamentoFacialInvalido Create(
      int tipo,
      string dsc_Facial,
      string dsc_URL,
      string dsc_Observacao,
      short ind_ativo,
      string dsc_Porta,
      string dsc_User,
      string dsc_Senha
  )
    {
        return new EquipamentoFacialInvalido
        {
            dsc_Facial = dsc_Facial,
            id_TipoFacial = tipo,
            dsc_URL = dsc_URL,
            dsc_Observacao = dsc_Observacao,
            ind_Ativo = ind_ativo,
            dsc_Porta = dsc_Porta,
            dsc_User = dsc_User,
            dsc_Senha = dsc_Senha,
        };
    }
}
