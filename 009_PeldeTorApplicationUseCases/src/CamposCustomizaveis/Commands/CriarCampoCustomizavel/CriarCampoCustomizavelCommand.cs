/*
 * Carries the values for a new custom field (a Configuracao). There is no ID, since the row does
 * not exist yet. ToEntity passes every field to Configuracao.Create to build the entity the create
 * handler stores.
 */
using PeldeTor.Domain.DomainMessages.Errors.CamposCustomizaveis;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.CamposCustomizaveis.Commands.CriarCampoCustomizavel;

public record CriarCampoCustomizavelCommand : Interfaces.ICommand<Configuracao>
{
    public string dsc_Parametro { get; set; } = null!;
    public int dsc_TamanhoCampo { get; set; }
    public short? dsc_Habilitado { get; set; }
    public short? dsc_Obrigatorio { get; set; }
    public short? ind_Pessoa { get; set; }
    public short? ind_Visitante { get; set; }

    /// <summary>
    /// The entity's identity comes from Create or from the store. The command has no ID to supply.
    /// </summary>
    public IBaseEntity ToEntity()
    {
        return Configuracao.Create(dsc_Parametro,
                                   dsc_TamanhoCampo,
                                   dsc_Habilitado,
                                   dsc_Obrigatorio,
                                   ind_Pessoa,
                                   ind_Visitante);
    }
}
