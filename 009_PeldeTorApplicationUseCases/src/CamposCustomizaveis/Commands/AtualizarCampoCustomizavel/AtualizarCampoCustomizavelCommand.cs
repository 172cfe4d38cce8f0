/*
 * Carries the edited fields of one custom field (a Configuracao) together with the ID of the row
 * being changed. ToEntity turns the editable values into an entity through Configuracao.Create.
 */
using PeldeTor.Domain.DomainMessages.Errors.CamposCustomizaveis;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.CamposCustomizaveis.Commands.AtualizarCampoCustomizavel;

public record AtualizarCampoCustomizavelCommand : Interfaces.ICommand<Configuracao>
{
    public int ID { get; set; }
    public string dsc_Parametro { get; set; } = null!;
    public int dsc_TamanhoCampo { get; set; }
    public short? dsc_Habilitado { get; set; }
    public short? dsc_Obrigatorio { get; set; }
    public short? ind_Pessoa { get; set; }
    public short? ind_Visitante { get; set; }

    /// <summary>
    /// ID is not passed to Create. It is read separately, for example by the validator to skip the
    /// edited row in its duplicate-name check.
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
