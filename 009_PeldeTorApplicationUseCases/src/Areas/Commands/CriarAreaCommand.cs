/*
 * Input for creating an area: a description, optional active and anti-double-entry flags, and a
 * required external flag, all turned into a domain Area by ToEntity.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Areas.Commands;

public record CriarAreaCommand : ICommand<Area>
{
    public string dsc_Area { get; set; }
    public short? ind_Ativo { get; set; }
    public short? ind_AntiDuplaEntrada { get; set; }
    public short ind_Externo { get; set; }


    /// <summary>
    /// ToEntity leaves all construction to Area.Create, passing the four fields in declaration
    /// order.
    /// </summary>
    public IBaseEntity ToEntity()
    {
        return Domain.Entities.Area.Create(dsc_Area, ind_Ativo, ind_AntiDuplaEntrada, ind_Externo);
    }
}
